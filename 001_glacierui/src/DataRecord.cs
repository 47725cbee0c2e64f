/*
 * Holds one record of public fields and converts it between three forms: a string-keyed dictionary
 * read by FromDictionary, a JSON object written by ToJson, and an XML element written by ToXml and
 * read back by FromXml. Each reader starts from the field defaults and overwrites only the fields
 * whose keys or elements it finds. In ToXml most fields are written only when they differ from
 * their defaults, and FromXml leaves an absent element at its default, so those fields survive a
 * round trip. The range is kept as a start and a length with -1 meaning none, and the two category
 * helpers translate between the enum and its text.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Security;
using System.Text;
using System.Web.Script.Serialization;

public class DataRecord
{
    public TransferState Category = TransferState.Active;
    public string TypeName;
    public string Title;
    public long TotalCount = 0;
    public SyncMessage Payload = new SyncMessage((string)null, new StoredValue((string)null));
    public string Code;
    public bool IsActive = false;
    public DateTime Timestamp = DateTime.MinValue;
    public long Revision = 0;
    public string Host;
    /// <summary>
    /// Cancelled is the default and is treated as unset: neither writer emits it.
    /// </summary>
    public ResultCode Status = ResultCode.Cancelled;
    /// <summary>
    /// -1 here and in RangeLength means no range; see HasRange.
    /// </summary>
    public long RangeStart = -1;
    public long RangeLength = -1;
    /// <summary>
    /// Raw header text as read by FromDictionary, in start-end form with an inclusive end; ToJson
    /// builds its own text from RangeStart and RangeLength instead.
    /// </summary>
    public string RangeHeader;
    public string Url;
    public string Etag;
    public string Mime;
    public string Checksum;

    // ********************************************************
    public bool HasRange
    {
        // A range needs a start of zero or more and a positive length, so the -1 defaults and a
        // zero length both count as none.
        get { return (RangeStart >= 0) && (RangeLength > 0); }
    }

    // ********************************************************
    public static DataRecord FromDictionary(object source)
    {
        // source must be a Dictionary<string, Object>; any other object makes values null and the
        // first ContainsKey call throws.
        Dictionary<string, Object> values = source as Dictionary<string, Object>;
        DataRecord record = new DataRecord();
        // Every key below is read only when present and non-null, otherwise the field keeps its
        // default; the Parse calls throw on malformed text, and only the payload read catches its
        // failure.
        if (values.ContainsKey(StringTable.a(5277)) && (values[StringTable.a(5277)] != null))
        {
            record.TypeName = values[StringTable.a(5277)].ToString();
            // A type name matching neither text is logged and leaves Category at its default
            // Active.
            if (StringTable.a(8988) == record.TypeName)
            {
                record.Category = TransferState.Queued;
            }
            else if (StringTable.a(9069) == record.TypeName)
            {
                record.Category = TransferState.Active;
            }
            else
            {
                Logger.Instance.Warning(String.Format(StringTable.a(9024), record.TypeName));
            }
        }

        if (values.ContainsKey(StringTable.a(8873)) && (values[StringTable.a(8873)] != null))
        {
            record.Title = values[StringTable.a(8873)].ToString();
        }

        if (values.ContainsKey(StringTable.a(8887)) && (values[StringTable.a(8887)] != null))
        {
            // TotalCount is read before the range header because the whole-item check below
            // compares against it.
            record.TotalCount = long.Parse(values[StringTable.a(8887)].ToString());
        }

        if (values.ContainsKey(StringTable.a(8842)) && (values[StringTable.a(8842)] != null))
        {
            record.Code = values[StringTable.a(8842)].ToString();
        }

        if (values.ContainsKey(StringTable.a(8860)) && (values[StringTable.a(8860)] != null))
        {
            record.IsActive = bool.Parse(values[StringTable.a(8860)].ToString());
        }

        if (values.ContainsKey(StringTable.a(9165)) && (values[StringTable.a(9165)] != null))
        {
            record.Timestamp = DateTime.Parse(values[StringTable.a(9165)].ToString());
        }

        if (values.ContainsKey(StringTable.a(8938)) && (values[StringTable.a(8938)] != null))
        {
            record.Revision = long.Parse(values[StringTable.a(8938)].ToString());
        }

        if (values.ContainsKey(StringTable.a(8959)) && (values[StringTable.a(8959)] != null))
        {
            string text = values[StringTable.a(8959)].ToString();
            // A payload that fails to deserialize is logged with its text and the exception, and
            // Payload keeps its default instance.
            try
            {
                record.Payload = SyncMessage.Deserialize(text);
            }
            catch (Exception ex)
            {
                Logger.Instance.Warning(String.Format(StringTable.a(8910), text, ex.ToString()));
            }
        }

        if (values.ContainsKey(StringTable.a(8720)) && ((values[StringTable.a(8720)] != null)))
        {
            record.Host = values[StringTable.a(8720)].ToString();
        }

        if (values.ContainsKey(StringTable.a(8730)) && (values[StringTable.a(8730)] != null))
        {
            record.RangeHeader = values[StringTable.a(8730)].ToString();

            // The header is expected as start-end with an inclusive end; text without a hyphen
            // gives parts one element and parts[1] throws. For 100-199 the start is 100 and the
            // length 199 - 100 + 1 = 100.
            string[] parts = record.RangeHeader.Split(new char[] { '-' });
            record.RangeStart = long.Parse(parts[0]);
            record.RangeLength = long.Parse(parts[1]) - record.RangeStart + 1;

            // A range that covers the whole item is no range at all.
            if ((record.RangeStart == 0) && (record.RangeLength == record.TotalCount))
            {
                // With TotalCount 100, header 0-99 gives start 0 and length 100, so both reset to
                // -1 and HasRange turns false.
                record.RangeStart = record.RangeLength = -1;
            }
        }

        if (values.ContainsKey(StringTable.a(8809)) && (values[StringTable.a(8809)] != null))
        {
            record.Url = values[StringTable.a(8809)].ToString();
        }

        if (values.ContainsKey(StringTable.a(8824)) && (values[StringTable.a(8824)] != null))
        {
            record.Etag = values[StringTable.a(8824)].ToString();
        }

        if (values.ContainsKey(StringTable.a(8775)) && (values[StringTable.a(8775)] != null))
        {
            record.Mime = values[StringTable.a(8775)].ToString();
        }

        if (values.ContainsKey(StringTable.a(8969)) && (values[StringTable.a(8969)] != null))
        {
            record.Checksum = values[StringTable.a(8969)].ToString();
        }

        if (values.ContainsKey(StringTable.a(8785)) && (values[StringTable.a(8785)] != null))
        {
            record.Status = FormatNames.FromName(values[StringTable.a(8785)].ToString());
        }

        return record;
    }

    // ********************************************************
    public String ToJson()
    {
        // Only Category, Title, Payload, the range and Status go into the JSON; the other fields
        // are left out.
        Dictionary<string, Object> values = new Dictionary<string, Object>();

        // Category is always written, even when CategoryToText returns null for an unmapped state.
        values.Add(StringTable.a(24075), CategoryToText(Category));

        if (!String.IsNullOrEmpty(Title))
        {
            values.Add(StringTable.a(8873), Title);
        }

        if (Payload != null)
        {
            values.Add(StringTable.a(8794), Payload.Serialize());
        }

        if (HasRange)
        {
            // The inclusive end is rebuilt as start + length - 1, so start 100 and length 100 are
            // passed as 100 and 199.
            values.Add(StringTable.a(8730), String.Format(StringTable.a(8614), this.RangeStart, this.RangeStart + this.RangeLength - 1));
        }

        if (ResultCode.Cancelled != Status)
        {
            // Status is omitted while it is still the default Cancelled.
            values.Add(StringTable.a(8785), FormatNames.ToName(Status));
        }

        return new JavaScriptSerializer().Serialize(values);
    }

    // ********************************************************
    public static string CategoryToText(TransferState state)
    {
        // Only Queued and Active have text; any other state is logged and yields null.
        switch (state)
        {
            case TransferState.Queued:
                return StringTable.a(8622);

            case TransferState.Active:
                return StringTable.a(8636);
        }

        Logger.Instance.Warning(StringTable.a(8592));
        return null;
    }

    // ********************************************************
    public static TransferState TextToCategory(string text)
    {
        // Inverse of CategoryToText; any text that matches neither, null included, is logged and
        // mapped to Finished.
        if (StringTable.a(8622) == text)
        {
            return TransferState.Queued;
        }

        if (StringTable.a(8636) == text)
        {
            return TransferState.Active;
        }

        Logger.Instance.Warning(StringTable.a(8694));
        return TransferState.Finished;
    }

    // ********************************************************
    public string ToXml()
    {
        // The element is assembled by hand: one format opens the root, one two-argument format
        // emits each child as name then value, and one closes the root.
        StringBuilder builder = new StringBuilder();

        builder.AppendFormat(StringTable.a(22544), StringTable.a(22636));
        builder.AppendFormat(StringTable.a(22554), StringTable.a(22642), CategoryToText(Category));
        // The payload's own serialized XML is appended unescaped as a child; FromXml finds it
        // again by SyncMessage.RootName.
        builder.Append(Payload.Serialize());

        if (!String.IsNullOrEmpty(Title))
        {
            // Free text such as Title, Host and Url is escaped with SecurityElement.Escape; the
            // numbers and Code are written as they are.
            builder.AppendFormat(StringTable.a(22554), StringTable.a(22640), SecurityElement.Escape(Title));
        }

        if (TotalCount != 0)
        {
            builder.AppendFormat(StringTable.a(22554), StringTable.a(19827), TotalCount.ToString());
        }

        if (!String.IsNullOrEmpty(Code))
        {
            builder.AppendFormat(StringTable.a(22554), StringTable.a(19825), Code);
        }

        if (!String.IsNullOrEmpty(Host))
        {
            builder.AppendFormat(StringTable.a(22554), StringTable.a(19831), SecurityElement.Escape(Host));
        }

        if (!String.IsNullOrEmpty(Url))
        {
            builder.AppendFormat(StringTable.a(22554), StringTable.a(19829), SecurityElement.Escape(Url));
        }

        if (HasRange)
        {
            // The range is written as start and length rather than start and end, so FromXml reads
            // both back without conversion.
            builder.AppendFormat(StringTable.a(22554), StringTable.a(8660), RangeStart);
            builder.AppendFormat(StringTable.a(22554), StringTable.a(29515), RangeLength);
        }

        if (ResultCode.Cancelled != Status)
        {
            // Status is written as its integer value and FromXml casts it back.
            builder.AppendFormat(StringTable.a(22554), StringTable.a(8666), (int)Status);
        }

        if (Revision != 0)
        {
            builder.AppendFormat(StringTable.a(22554), StringTable.a(8664), Revision);
        }

        builder.AppendFormat(StringTable.a(22629), StringTable.a(22636));

        return builder.ToString();
    }

    // ********************************************************
    public static DataRecord FromXml(string xml)
    {
        DataRecord record = null;

        XmlDocument document = new XmlDocument();
        // With no resolver the document does not fetch external DTDs or entities while loading.
        document.XmlResolver = null;
        document.LoadXml(xml);
        record = new DataRecord();

        // The category element is required: if it is missing the indexer returns null and
        // InnerText throws. Each indexer returns the first child element of that name.
        record.Category = TextToCategory(document.DocumentElement[StringTable.a(22642)].InnerText);

        // TypeName, IsActive, Etag, Mime and Checksum have no elements in ToXml and are not read
        // here, so they stay at their defaults.
        if (document.DocumentElement[SyncMessage.RootName] != null)
        {
            record.Payload = SyncMessage.Deserialize(document.DocumentElement[SyncMessage.RootName].OuterXml);
        }

        if (document.DocumentElement[StringTable.a(22640)] != null)
        {
            record.Title = document.DocumentElement[StringTable.a(22640)].InnerText;
        }

        if (document.DocumentElement[StringTable.a(19827)] != null)
        {
            record.TotalCount = long.Parse(document.DocumentElement[StringTable.a(19827)].InnerText);
        }

        if (document.DocumentElement[StringTable.a(19825)] != null)
        {
            record.Code = document.DocumentElement[StringTable.a(19825)].InnerText;
        }

        if (document.DocumentElement[StringTable.a(19831)] != null)
        {
            record.Host = document.DocumentElement[StringTable.a(19831)].InnerText;
        }

        if (document.DocumentElement[StringTable.a(19829)] != null)
        {
            record.Url = document.DocumentElement[StringTable.a(19829)].InnerText;
        }

        // Start.
        if (document.DocumentElement[StringTable.a(8660)] != null)
        {
            // Start and length are read independently; HasRange reports a range only when both are
            // valid.
            record.RangeStart = long.Parse(document.DocumentElement[StringTable.a(8660)].InnerText);
        }

        if (document.DocumentElement[StringTable.a(29515)] != null)
        {
            record.RangeLength = long.Parse(document.DocumentElement[StringTable.a(29515)].InnerText);
        }

        if (document.DocumentElement[StringTable.a(8666)] != null)
        {
            // An integer with no matching ResultCode member is still cast without error.
            record.Status = (ResultCode)int.Parse(document.DocumentElement[StringTable.a(8666)].InnerText);
        }

        if (document.DocumentElement[StringTable.a(8664)] != null)
        {
            record.Revision = long.Parse(document.DocumentElement[StringTable.a(8664)].InnerText);
        }

        return record;
    }
}
