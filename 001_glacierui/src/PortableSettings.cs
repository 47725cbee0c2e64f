using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Security;

/// <summary>
/// Contains helper methods and data for serializing and deserializing PortableSettings instances.
/// </summary>
public class PortableSettings
{
    // *****
    // The following are TAG names for the fields written out to the serialized format.
    // *****
    private static readonly string TAG_DIRECTORY  = "Directory";
    /// <summary>
    /// These tag names are the stored format. Renaming one means Deserialize can no longer read
    /// strings written earlier.
    /// </summary>
    private static readonly string TAG_JOBID      = "JobID";
    private static readonly string TAG_FILE_NAMES = "FileNames";
    private static readonly string TAG_FILE_NAME  = "FileName";
    private static readonly string TAG_VAULT_NAME = "VaultName";
    private static readonly string TAG_ARCHIVE_ID = "ArchiveID";
    private static readonly string TAG_UPLOAD_DATE = "UploadDate";

    private readonly string EncryptionKey = "ßuinßßerfüër";

    /// <summary>
    /// The Directory that the upload pieces were produced from.
    /// </summary>
    public string Alias = string.Empty;

    /// <summary>
    /// The Job ID returned from Galcier inventory request.
    /// </summary>
    public string Owner = string.Empty;

    /// <summary>
    /// The file name or names when pieces were produced.  If more than 1,
    /// then the files were concatenated together into a single file before
    /// the uploaded file pieces were produced.
    /// </summary>
    public string[] Items = new string[] {};

    /// <summary>
    /// The name of the vault that the uploaded pieces were uploaded to.
    /// </summary>
    public string Name = string.Empty;

    /// <summary>
    /// The 138-character ArchiveID returned from Glacier when the file
    /// was uploaded.
    /// </summary>
    public string Category = string.Empty;

    /// <summary>
    /// The DateTime when the upload occured.
    /// </summary>
    public DateTime Timestamp = DateTime.MaxValue;

    /// <summary>
    /// Private parameterless construtor to allow XML Deserialization.
    /// </summary>
    private PortableSettings() { }


    /// <summary>
    /// Constructor that takes in the ArchiveID and associated data.
    /// </summary>
    /// <param name="vaultName"></param>
    /// <param name="directory"></param>
    /// <param name="fileNames"></param>
    /// <param name="archiveID"></param>
    public PortableSettings(string vaultName, string directory, string[] fileNames, string archiveID, string jobID, DateTime uploadDate)
    {
        // The fileNames array is stored by reference, so later changes the caller makes to it show
        // up in Items.
        Name = vaultName;
        Alias = directory;
        Items = fileNames;
        Category = archiveID;
        Timestamp = uploadDate;
        Owner = jobID;
    }


    /// <summary>
    /// Helper method to serialize this to XML via string builder with
    /// no tagging.
    /// </summary>
    /// <returns>string</returns>
    public virtual string Serialize()
    {
        StringBuilder buf = new StringBuilder();

        // The outer VaultName element is the document root. The inner one holds the vault name,
        // and Deserialize reads it as the root's child.
        buf.AppendFormat( "<{0}>", TAG_VAULT_NAME );
        buf.AppendFormat( "<{0}>{1}</{0}>", TAG_VAULT_NAME, SecurityElement.Escape( Name ) );

        // Empty Alias, Category and Owner are left out of the output, and Deserialize then keeps
        // their string.Empty defaults.
        if (!string.IsNullOrEmpty(Alias))
        {
            buf.AppendFormat("<{0}>{1}</{0}>", TAG_DIRECTORY, SecurityElement.Escape(Alias));
        }

        // serialize the filenames
        buf.AppendFormat("<{0}>", TAG_FILE_NAMES);
        // Items must not be null here, because foreach over null throws. An empty array still
        // writes an empty FileNames element.
        foreach (string name in Items)
        {
            // SecurityElement.Escape turns <, >, &, " and ' into entities so a name cannot break
            // the markup. InnerText undoes this on read.
            buf.AppendFormat("<{0}>{1}</{0}>", TAG_FILE_NAME, SecurityElement.Escape(name));
        }
        buf.AppendFormat("</{0}>", TAG_FILE_NAMES);

        if (!string.IsNullOrEmpty(Category))
        {
            buf.AppendFormat("<{0}>{1}</{0}>", TAG_ARCHIVE_ID, SecurityElement.Escape(Category));
        }

        if (!string.IsNullOrEmpty(Owner))
        {
            buf.AppendFormat("<{0}>{1}</{0}>", TAG_JOBID, SecurityElement.Escape(Owner));
        }


        // DateTime.MaxValue means "no upload date", so it is never written. ToBinary keeps the
        // Kind along with the ticks, and FromBinary restores both.
        if (Timestamp != DateTime.MaxValue)
        {
            buf.AppendFormat("<{0}>{1}</{0}>", TAG_UPLOAD_DATE, SecurityElement.Escape(Timestamp.ToBinary().ToString()));
        }
                    
        buf.AppendFormat("</{0}>", TAG_VAULT_NAME);


        string xmlData = buf.ToString();

        // Cipher class 2 selects RijndaelCipher, and Deserialize must pass the same class and key.
        // The cipher output is already base64, so ASCII encodes it losslessly before the second
        // base64 pass.
        byte[] encoded_data = new System.Text.ASCIIEncoding().GetBytes(CipherSelector.Encrypt(xmlData, EncryptionKey, 2));

        string b64 = Convert.ToBase64String(encoded_data);
        string df = String.Empty;

        // A dot is appended after every 40th character. For example, 100 characters become 40,
        // dot, 40, dot, 20. A length that is an exact multiple of 40 ends in a dot.
        for (int n=0, k=0; n<b64.Length; n++)
        {
            df += b64[n];
            if (k++ == 39)
            {
                df += ".";
                k = 0;
            }
        }

        return df;
    }

    /// <summary>
    /// Helper method to deserialize XML from Serialize and return a PortableSettings instance.
    /// </summary>
    /// <param name="serialized"></param>
    /// <returns></returns>
    public static PortableSettings Deserialize (string serialized)
    {
        PortableSettings rc = new PortableSettings();

        byte[] decoded_data = System.Convert.FromBase64String( serialized );

        // Decrypt returns null when the key or the data does not match.
        string inputXml = CipherSelector.Decrypt(new System.Text.ASCIIEncoding().GetString(decoded_data), rc.EncryptionKey, 2);

        XmlDocument doc = new XmlDocument();
        // With no resolver, external DTDs or entities named in the text are not fetched.
        doc.XmlResolver = null;
        doc.LoadXml(inputXml);
        
        rc.Name = doc.DocumentElement[TAG_VAULT_NAME].InnerText;

        if (doc.DocumentElement[TAG_DIRECTORY] != null)
        {
            rc.Alias  = doc.DocumentElement[TAG_DIRECTORY].InnerText;
        }

        List<string> filenames = new List<string>();

        // Every child of FileNames counts as a file name, in document order.
        foreach (XmlNode cn in doc.DocumentElement[TAG_FILE_NAMES])
        {
            filenames.Add(cn.InnerText);
        }

        rc.Items = filenames.ToArray();

        if (doc.DocumentElement[TAG_ARCHIVE_ID]  != null)
            rc.Category = doc.DocumentElement[TAG_ARCHIVE_ID].InnerText;

        if (doc.DocumentElement[TAG_JOBID] != null)
            rc.Owner = doc.DocumentElement[TAG_JOBID].InnerText;

        if (doc.DocumentElement[TAG_UPLOAD_DATE] != null)
            rc.Timestamp = DateTime.FromBinary ( long.Parse ( doc.DocumentElement[TAG_UPLOAD_DATE].InnerText ) );             

        return rc;
    }
}
