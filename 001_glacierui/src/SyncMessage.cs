using System;
using System.Globalization;
using System.Text;
using System.Xml;

/// <summary>
/// The small document a job record carries as its payload (DataRecord.Payload; ItemRecord.Payload
/// and ItemInfo.Signature in 002 and 003, PageDescriptor.Meta in 003). It describes one archive:
/// Payload is the local file the archive goes to, and its byte-range parts and their list are kept
/// beside it. Source is the archive's own path from its description (FileRecord.Content), shown in
/// the status texts and matched against the compression and password rules. Created is the file
/// time to restore (FileRecord.Expiry), and Tag holds the archive options (FileRecord.Options), or
/// null when there are none.
/// It is written as one element named RootName, so a record's XML can embed it and find it again by
/// that name. Strings are stored as Base64 of their UTF-8 bytes, as FileRecord does with its path,
/// so the text stays ASCII inside the JSON body. An absent element reads back as null, and an absent
/// Created reads back as DateTime.MinValue.
/// </summary>
public class SyncMessage
{
    // No hidden-string id is known for these names, so they are plain text.
    public static readonly string RootName = "SyncMessage";
    private const string SourceElement = "Source";
    private const string PayloadElement = "Payload";
    private const string CreatedElement = "Created";
    private const string TagElement = "Tag";
    private const string FirstFlagElement = "FirstFlag";
    private const string SecondFlagElement = "SecondFlag";
    private const string IdElement = "Id";
    private const string SizeElement = "Size";

    private static readonly UTF8Encoding encoding = new UTF8Encoding();

    public string Source;
    public string Payload;
    public DateTime Created = DateTime.MinValue;
    public ExpiryOptions Tag;

    private SyncMessage() { }

    /// <summary>
    /// Takes Source, Created and Tag from the archive's description. The Tag is the description's
    /// own ExpiryOptions instance, not a copy. A null description leaves them empty.
    /// </summary>
    public SyncMessage(string payload, FileRecord info)
    {
        this.Payload = payload;
        if (info != null)
        {
            this.Source = info.Content;
            this.Created = info.Expiry;
            this.Tag = info.Options;
        }
    }

    /// <summary>
    /// The same without a description: Created stays DateTime.MinValue.
    /// </summary>
    public SyncMessage(string payload, string source, ExpiryOptions tag)
    {
        this.Payload = payload;
        this.Source = source;
        this.Tag = tag;
    }

    // The names the other parts call the members by.
    public string d { get { return this.Source; } set { this.Source = value; } }
    public string Name { get { return this.Source; } set { this.Source = value; } }
    public string Text { get { return this.Source; } }
    public string Code { get { return this.Payload; } }
    public string i { get { return this.Source; } set { this.Source = value; } }
    public string Label { get { return this.Source; } set { this.Source = value; } }
    public string FileName { get { return this.Source; } set { this.Source = value; } }
    public string Description { get { return this.Source; } set { this.Source = value; } }
    public string cp_ { get { return this.Payload; } set { this.Payload = value; } }
    public string bq_ { get { return this.Payload; } set { this.Payload = value; } }
    public string dk_ { get { return this.Payload; } set { this.Payload = value; } }
    public string co_ { get { return this.Payload; } set { this.Payload = value; } }
    public string Id { get { return this.Payload; } set { this.Payload = value; } }
    public DateTime cq_ { get { return this.Created; } set { this.Created = value; } }
    public DateTime br_ { get { return this.Created; } set { this.Created = value; } }
    public DateTime ModifiedOn { get { return this.Created; } set { this.Created = value; } }
    public ExpiryOptions k { get { return this.Tag; } set { this.Tag = value; } }
    public ExpiryOptions f { get { return this.Tag; } set { this.Tag = value; } }
    public static string dj_ { get { return RootName; } }
    public static string bp_ { get { return RootName; } }
    public static string Prefix { get { return RootName; } }
    public string a() { return this.Serialize(); }
    public string ToXml() { return this.Serialize(); }
    public static SyncMessage b(string xml) { return Deserialize(xml); }
    public static SyncMessage FromXml(string xml) { return Deserialize(xml); }

    // ********************************************************
    /// <summary>
    /// One element with no XML declaration, so it can be appended inside another document.
    /// </summary>
    public string Serialize()
    {
        StringBuilder builder = new StringBuilder();

        builder.AppendFormat("<{0}>", RootName);
        if (this.Source != null)
        {
            builder.AppendFormat("<{0}>{1}</{0}>", SourceElement, Encode(this.Source));
        }

        if (this.Payload != null)
        {
            builder.AppendFormat("<{0}>{1}</{0}>", PayloadElement, Encode(this.Payload));
        }

        // MinValue is the default and is left out.
        if (this.Created != DateTime.MinValue)
        {
            builder.AppendFormat("<{0}>{1}</{0}>", CreatedElement, XmlConvert.ToString(this.Created, XmlDateTimeSerializationMode.Utc));
        }

        if (this.Tag != null)
        {
            builder.AppendFormat("<{0}>", TagElement);
            builder.AppendFormat("<{0}>{1}</{0}>", FirstFlagElement, this.Tag.FirstFlag ? "1" : "0");
            builder.AppendFormat("<{0}>{1}</{0}>", SecondFlagElement, this.Tag.SecondFlag ? "1" : "0");
            if (this.Tag.Id != null)
            {
                builder.AppendFormat("<{0}>{1}</{0}>", IdElement, Encode(this.Tag.Id));
            }

            builder.AppendFormat("<{0}>{1}</{0}>", SizeElement, this.Tag.Size.ToString(CultureInfo.InvariantCulture));
            builder.AppendFormat("</{0}>", TagElement);
        }

        builder.AppendFormat("</{0}>", RootName);

        return builder.ToString();
    }

    // ********************************************************
    /// <summary>
    /// Reads what Serialize wrote. Text that is not XML, or whose root is not RootName, throws;
    /// the record readers catch that and keep their empty message.
    /// </summary>
    public static SyncMessage Deserialize(string xml)
    {
        XmlDocument document = new XmlDocument();
        // With no resolver, external DTDs and entities are never fetched while loading.
        document.XmlResolver = null;
        document.LoadXml(xml);

        XmlElement root = document.DocumentElement;
        if (root.Name != RootName)
        {
            throw new FormatException(string.Format("Expected a <{0}> element, found <{1}>.", RootName, root.Name));
        }

        SyncMessage message = new SyncMessage();

        if (root[SourceElement] != null)
        {
            message.Source = Decode(root[SourceElement].InnerText);
        }

        if (root[PayloadElement] != null)
        {
            message.Payload = Decode(root[PayloadElement].InnerText);
        }

        if (root[CreatedElement] != null)
        {
            message.Created = XmlConvert.ToDateTime(root[CreatedElement].InnerText, XmlDateTimeSerializationMode.Local);
        }

        XmlElement tag = root[TagElement];
        if (tag != null)
        {
            ExpiryOptions options = new ExpiryOptions();
            options.FirstFlag = (tag[FirstFlagElement] != null) && ("1" == tag[FirstFlagElement].InnerText);
            options.SecondFlag = (tag[SecondFlagElement] != null) && ("1" == tag[SecondFlagElement].InnerText);
            if (tag[IdElement] != null)
            {
                options.Id = Decode(tag[IdElement].InnerText);
            }

            if (tag[SizeElement] != null)
            {
                options.Size = long.Parse(tag[SizeElement].InnerText, CultureInfo.InvariantCulture);
            }

            message.Tag = options;
        }

        return message;
    }

    private static string Encode(string text)
    {
        return Convert.ToBase64String(encoding.GetBytes(text));
    }

    private static string Decode(string text)
    {
        return encoding.GetString(Convert.FromBase64String(text));
    }
}
