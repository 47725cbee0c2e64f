/*
 * Models an item with a two-valued mode, a payload, a size, a digest and an optional range, and
 * moves it between JSON objects, JSON text and an XML element. FromJson reads the most fields,
 * ToJson writes only mode, label, payload and range, and ToXml and FromXml carry mode, payload,
 * label, count, digest, note, source and range. ModeToText and TextToMode translate the integer
 * mode for the writers and for FromXml.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using Jayrock.Json;

public class ItemRecord
{
    /// <summary>
    /// Only 0 and 1 are known modes; 1 is the default, kept when FromJson meets no kind or an
    /// unknown one.
    /// </summary>
    public int Mode = 1;

    /// <summary>
    /// Starts non-null so the writers can call into Payload even when none was parsed; a failed
    /// parse in FromJson leaves this default in place.
    /// </summary>
    public ContentInfo Payload = new ContentInfo(null, null, null);

    public string Kind;

    public string Label;

    public long Count;

    public string Digest;

    public bool IsLocked;

    public DateTime Timestamp = DateTime.MinValue;

    public long Revision;

    public string Note;

    public string RangeText;

    public string Source;

    public string Target;

    public string Extra;

    public string Comment;

    public long RangeStart = -1L;

    public long RangeLength = -1L;

    /// <summary>
    /// True only for a non-negative start and a positive length, so the -1 defaults and a zero
    /// length both count as no range.
    /// </summary>
    public bool HasRange
    {
        get
        {
            return this.RangeStart >= 0L && this.RangeLength > 0L;
        }
    }

    /// <summary>
    /// Each field is read only if its key is present, so absent keys keep the defaults. Numeric,
    /// boolean and date values use unguarded Parse calls and throw on malformed text; only the
    /// payload parse is caught and logged.
    /// </summary>
    public static ItemRecord FromJson(JsonObject jo)
    {
        ItemRecord record = new ItemRecord();
        if (jo[StringTable2.a(30438)] != null)
        {
            record.Kind = jo[StringTable2.a(30438)].ToString();
            // An unrecognized kind is logged, and Mode keeps its default of 1 while Kind still
            // holds the raw text.
            bool flag = StringTable2.a(9349) == record.Kind;
            if (flag)
            {
                record.Mode = 0;
            }
            else if (StringTable2.a(9398) == record.Kind)
            {
                record.Mode = 1;
            }
            else
            {
                Diagnostics2.Instance.Error(string.Format(StringTable2.a(9433), record.Kind));
            }
        }
        if (jo[StringTable2.a(9458)] != null)
        {
            record.Label = jo[StringTable2.a(9458)].ToString();
        }
        // Count is read before the range below, which compares against it to detect a full range.
        if (jo[StringTable2.a(9452)] != null)
        {
            record.Count = long.Parse(jo[StringTable2.a(9452)].ToString());
        }
        if (jo[StringTable2.a(9503)] != null)
        {
            record.Digest = jo[StringTable2.a(9503)].ToString();
        }
        if (jo[StringTable2.a(30848)] != null)
        {
            record.IsLocked = bool.Parse(jo[StringTable2.a(30848)].ToString());
        }
        if (jo[StringTable2.a(9302)] != null)
        {
            record.Timestamp = DateTime.Parse(jo[StringTable2.a(9302)].ToString());
        }
        if (jo[StringTable2.a(9477)] != null)
        {
            record.Revision = long.Parse(jo[StringTable2.a(9477)].ToString());
        }
        if (jo[StringTable2.a(9514)] != null)
        {
            string text = jo[StringTable2.a(9514)].ToString();
            try
            {
                record.Payload = ContentInfo.b(text);
            }
            catch (Exception ex)
            {
                Diagnostics2.Instance.Error(string.Format(StringTable2.a(9561), text, ex.ToString()));
            }
        }
        if (jo[StringTable2.a(9631)] != null)
        {
            record.Note = jo[StringTable2.a(9631)].ToString();
        }
        // The text is an inclusive start-end pair split on '-', so it needs a dash or array[1]
        // throws. For "100-199" the start is 100 and the length 199 - 100 + 1 = 100.
        if (jo[StringTable2.a(9621)] != null)
        {
            record.RangeText = jo[StringTable2.a(9621)].ToString();
            char[] separator = new char[] { '-' };
            string[] array = record.RangeText.Split(separator);
            record.RangeStart = long.Parse(array[0]);
            record.RangeLength = long.Parse(array[1]) - record.RangeStart + 1L;
            // A range starting at 0 and spanning Count covers the whole item: with Count 1024,
            // "0-1023" gives length 1024, and both values reset to -1 so HasRange turns false.
            if (0L == record.RangeStart && record.RangeLength == record.Count)
            {
                long num = record.RangeLength = -1L;
                record.RangeStart = num;
            }
        }
        if (jo[StringTable2.a(9656)] != null)
        {
            record.Source = jo[StringTable2.a(9656)].ToString();
        }
        if (jo[StringTable2.a(9655)] != null)
        {
            record.Target = jo[StringTable2.a(9655)].ToString();
        }
        if (jo[StringTable2.a(9634)] != null)
        {
            record.Extra = jo[StringTable2.a(9634)].ToString();
        }
        if (jo[StringTable2.a(9362)] != null)
        {
            record.Comment = jo[StringTable2.a(9362)].ToString();
        }
        return record;
    }

    /// <summary>
    /// The mode goes under a different table key, with ModeToText's spelling, than the kind
    /// FromJson reads.
    /// </summary>
    public string ToJson()
    {
        JsonObject json = new JsonObject();
        json.Add(StringTable2.a(19822), ItemRecord.ModeToText(this.Mode));
        if (!string.IsNullOrEmpty(this.Label))
        {
            json.Add(StringTable2.a(9458), this.Label);
        }
        if (this.Payload != null)
        {
            json.Add(StringTable2.a(9680), this.Payload.a());
        }
        // The length is turned back into an inclusive end: start 100 and length 100 give 100 + 100
        // - 1 = 199.
        if (this.HasRange)
        {
            json.Add(StringTable2.a(9621), string.Format(StringTable2.a(9676), this.RangeStart, this.RangeStart + this.RangeLength - 1L));
        }
        return json.ToString();
    }

    /// <summary>
    /// Returns text only for modes 0 and 1; any other value is logged and yields null.
    /// </summary>
    public static string ModeToText(int mode)
    {
        if (0 == mode)
        {
            return StringTable2.a(9668);
        }
        if (1 == mode)
        {
            return StringTable2.a(9718);
        }
        Diagnostics2.Instance.Error(StringTable2.a(8730));
        return null;
    }

    /// <summary>
    /// Unknown text is logged and mapped to 2, outside the two modes ModeToText accepts, so passing
    /// it back there logs again and returns null.
    /// </summary>
    public static int TextToMode(string text)
    {
        bool flag = StringTable2.a(9668) == text;
        if (flag)
        {
            return 0;
        }
        if (StringTable2.a(9718) == text)
        {
            return 1;
        }
        Diagnostics2.Instance.Error(StringTable2.a(8764));
        return 2;
    }

    /// <summary>
    /// Payload is appended with no null check; label, note and source are escaped. The range is
    /// written as start and length, not as the inclusive pair JSON uses, and a zero Count is left
    /// out.
    /// </summary>
    public string ToXml()
    {
        System.Text.StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendFormat(StringTable2.a(20280), StringTable2.a(20263));
        stringBuilder.AppendFormat(StringTable2.a(20286), StringTable2.a(20307), ItemRecord.ModeToText(this.Mode));
        stringBuilder.Append(this.Payload.a());
        bool flag = string.IsNullOrEmpty(this.Label);
        if (!flag)
        {
            stringBuilder.AppendFormat(StringTable2.a(20286), StringTable2.a(20305), System.Security.SecurityElement.Escape(this.Label));
        }
        if (0L != this.Count)
        {
            stringBuilder.AppendFormat(StringTable2.a(20286), StringTable2.a(20309), this.Count.ToString());
        }
        if (!string.IsNullOrEmpty(this.Digest))
        {
            stringBuilder.AppendFormat(StringTable2.a(20286), StringTable2.a(20313), this.Digest);
        }
        if (!string.IsNullOrEmpty(this.Note))
        {
            stringBuilder.AppendFormat(StringTable2.a(20286), StringTable2.a(20317), System.Security.SecurityElement.Escape(this.Note));
        }
        if (!string.IsNullOrEmpty(this.Source))
        {
            stringBuilder.AppendFormat(StringTable2.a(20286), StringTable2.a(20319), System.Security.SecurityElement.Escape(this.Source));
        }
        if (this.HasRange)
        {
            stringBuilder.AppendFormat(StringTable2.a(20286), StringTable2.a(20315), this.RangeStart);
            stringBuilder.AppendFormat(StringTable2.a(20286), StringTable2.a(21806), this.RangeLength);
        }
        stringBuilder.AppendFormat(StringTable2.a(20269), StringTable2.a(20263));
        return stringBuilder.ToString();
    }

    /// <summary>
    /// The mode element is required, since InnerText on a missing one throws, and unknown mode text
    /// becomes 2. Other elements are optional and range values are taken as written, so a missing
    /// pair keeps the -1 defaults and no full-range reset applies.
    /// </summary>
    public static ItemRecord FromXml(string s)
    {
        ItemRecord record = new ItemRecord();
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(s);
        record.Mode = ItemRecord.TextToMode(xmlDocument.DocumentElement[StringTable2.a(20307)].InnerText);
        if (xmlDocument.DocumentElement[ContentInfo.dj_] != null)
        {
            record.Payload = ContentInfo.b(xmlDocument.DocumentElement[ContentInfo.dj_].OuterXml);
        }
        if (xmlDocument.DocumentElement[StringTable2.a(20305)] != null)
        {
            record.Label = xmlDocument.DocumentElement[StringTable2.a(20305)].InnerText;
        }
        if (xmlDocument.DocumentElement[StringTable2.a(20309)] != null)
        {
            record.Count = long.Parse(xmlDocument.DocumentElement[StringTable2.a(20309)].InnerText);
        }
        if (xmlDocument.DocumentElement[StringTable2.a(20313)] != null)
        {
            record.Digest = xmlDocument.DocumentElement[StringTable2.a(20313)].InnerText;
        }
        if (xmlDocument.DocumentElement[StringTable2.a(20317)] != null)
        {
            record.Note = xmlDocument.DocumentElement[StringTable2.a(20317)].InnerText;
        }
        if (xmlDocument.DocumentElement[StringTable2.a(20319)] != null)
        {
            record.Source = xmlDocument.DocumentElement[StringTable2.a(20319)].InnerText;
        }
        if (xmlDocument.DocumentElement[StringTable2.a(20315)] != null)
        {
            record.RangeStart = long.Parse(xmlDocument.DocumentElement[StringTable2.a(20315)].InnerText);
        }
        if (xmlDocument.DocumentElement[StringTable2.a(21806)] != null)
        {
            record.RangeLength = long.Parse(xmlDocument.DocumentElement[StringTable2.a(21806)].InnerText);
        }
        return record;
    }
}
