using System;
using System.Text;
using Ionic.Zip;

/// <summary>
/// Meta information for sync operations
/// </summary>
public class ArchiveMetadata
{
    /// <summary>
    /// Full path of the archive
    /// </summary>
    public string FullPath;
    /// <summary>
    /// Name of the machine that created the metadata
    /// </summary>
    public string MachineName;

    /// <summary>
    /// Options stored with the metadata
    /// </summary>
    public ExpiryOptions Options;

    /// <summary>
    /// Name of the root element
    /// </summary>
    public static string RootName
    {
        get
        {
            return RootElement;
        }
    }

    private const string RootElement = "BalanceMetadata";
    private const string VersionElement = "ProtocolVersion";
    private const string PathElement = "Path";
    private const string FullPathElement = "FullPath";
    private const string MachineElement = "MachineID";
    private const string OptionsElement = "ClientAuthData";

    /// <summary>
    /// Protocol version written and expected in the metadata
    /// </summary>
    private static readonly string Version = "5";

    /// <summary>
    /// Backing field of the path
    /// </summary>
    private string path;


    /// <summary>
    /// don't be uninitialized.  That hurts.
    /// </summary>
    private ArchiveMetadata()
    {
    }

    public string Path
    {
        get
        {
            return path;
        }
        set
        {
            // Null and empty pass through unchanged, so NormalizePath only sees real text.
            path = string.IsNullOrEmpty(value) ? value : FileHelper.NormalizePath(value);
        }
    }

    /// <summary>.
    /// Creates a metadata object with the supplied paths and options.
    /// </summary>
    public ArchiveMetadata(string subArchive, string archivePath, ExpiryOptions options)
    {
        // Assigned through the property so the path gets normalized.
        Path = subArchive;
        FullPath = archivePath;
        // Always the current machine; deserialized objects keep the stored name instead.
        MachineName = Environment.MachineName;
        Options = options;
    }

    /// <summary>.
    /// Serializes the object into a text string
    /// </summary>
    public string Serialize()
    {
        StringBuilder sb = new StringBuilder();

        // go ahead and throw the protocol version in right away
        sb.AppendFormat("<{0}><{1}>{2}</{1}>", RootElement, VersionElement, Version);

        // Metadata inner nested
        if (!string.IsNullOrEmpty(this.Path))
        {
            // Values are stored as base64 of their UTF-8 bytes, so characters such as < or & in a
            // path cannot break the markup. Empty values are left out, and FromXml then leaves the
            // field null.
            sb.AppendFormat("<{0}>{1}</{0}>", PathElement, Convert.ToBase64String(new System.Text.UTF8Encoding().GetBytes(this.Path)));
        }

        if (!string.IsNullOrEmpty(this.FullPath))
        {
            sb.AppendFormat("<{0}>{1}</{0}>", FullPathElement, Convert.ToBase64String(new System.Text.UTF8Encoding().GetBytes(this.FullPath)));
        }

        if (!string.IsNullOrEmpty(this.MachineName))
        {
            sb.AppendFormat("<{0}>{1}</{0}>", MachineElement, Convert.ToBase64String(new System.Text.UTF8Encoding().GetBytes(this.MachineName)));
        }

        if (this.Options != null)
        {
            // Options go in as their compact string without base64, and are read back with
            // ExpiryOptions.Parse.
            sb.AppendFormat("<{0}>{1}</{0}>", OptionsElement, this.Options.Serialize());
        }


        // Metadata nested 
        sb.AppendFormat("</{0}>", RootElement);
        return sb.ToString();
    }

    /// <summary>
    /// Takes XML and turns it into a properly deserialized metadata object.
    /// </summary>
    public static ArchiveMetadata Deserialize(string xml)
    {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        // No resolver, so DTDs or external entities named in the text are not fetched while
        // loading.
        doc.XmlResolver = null;
        doc.LoadXml(xml);

        // Only version "5" is accepted; other text throws InvalidDataException, and a missing
        // version element throws NullReferenceException when InnerText is read.
        if (Version == doc.DocumentElement[VersionElement].InnerText)
            return FromXml(doc);

        // No idea what this thing is.  Bail.
        throw new System.IO.InvalidDataException("This metadata is of the wrong type!  Blah!");

    }

    /// <summary>
    /// Reads the metadata xml document into our metadata object.  Deals with base 64 stuff too.
    /// </summary>
    private static ArchiveMetadata FromXml(System.Xml.XmlDocument doc)
    {
        // Each absent element leaves its field null; Path goes through its setter and is
        // normalized again.
        ArchiveMetadata meta = new ArchiveMetadata();
        if (doc.DocumentElement[PathElement] != null)
            meta.Path = new System.Text.UTF8Encoding().GetString(System.Convert.FromBase64String(doc.DocumentElement[PathElement].InnerText));
        if (doc.DocumentElement[FullPathElement] != null)
            meta.FullPath = new System.Text.UTF8Encoding().GetString(System.Convert.FromBase64String(doc.DocumentElement[FullPathElement].InnerText));
        if (doc.DocumentElement[MachineElement] != null)
            meta.MachineName = new System.Text.UTF8Encoding().GetString(System.Convert.FromBase64String(doc.DocumentElement[MachineElement].InnerText));

        if (doc.DocumentElement[OptionsElement] != null)
            meta.Options = ExpiryOptions.Parse(doc.DocumentElement[OptionsElement].InnerText);
        return meta;
    }


}
