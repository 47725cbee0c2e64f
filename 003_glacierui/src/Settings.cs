using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Xml;
using System.Security;

public class Settings
{
    // Xml element names
    private static readonly string ELEMENT_REPORT = StringResources.XmlElementReport;
    private static readonly string ELEMENT_USER = StringResources.XmlElementUser;
    private static readonly string ELEMENT_SUMMARY = StringResources.XmlElementSummary;
    private static readonly string ELEMENT_FILES = StringResources.XmlElementFiles;
    private static readonly string ELEMENT_FILES_FILE = StringResources.XmlElementFilesFile;
    private static readonly string ELEMENT_OS = StringResources.XmlElementOs;
    private static readonly string ELEMENT_CLIENT_PLAYER = StringResources.XmlElementClientPlayer;
    private static readonly string ELEMENT_DATE = StringResources.XmlElementDate;

    private readonly string m_escapeKey = StringResources.XmlCryptionKey;

    public string Name = string.Empty;
    public string Subtitle = string.Empty;
    public string[] Items = new string[0];
    public string Category = string.Empty;
    public string Remark = string.Empty;
    public DateTime Expiry = DateTime.MaxValue;

    private Settings()
    {
    
    }

    public Settings(string user, string summary, string[] files, string os, string clientplayer, DateTime date)
    {
        Name = user;
        Items = files;
        Subtitle = summary;
        Category = os;
        Remark = clientplayer;
        Expiry = date;
    }

    /// <summary>  このインスタンスをXMLにシリアライズします  </summary>
    /// <returns></returns>
    public virtual string Serialize()
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendFormat("<{0}>", ELEMENT_REPORT);

        sb.AppendFormat("<{0}>{1}</{0}>", ELEMENT_USER, SecurityElement.Escape(Name));

        if (!string.IsNullOrEmpty(Subtitle))
        {
            sb.AppendFormat("<{0}>{1}</{0}>", ELEMENT_SUMMARY, SecurityElement.Escape(Subtitle));
        }

        sb.AppendFormat("<{0}>", ELEMENT_FILES);
        foreach (string s in Items)
        {
            sb.AppendFormat("<{0}>{1}</{0}>", ELEMENT_FILES_FILE, SecurityElement.Escape(s));
        }
        sb.AppendFormat("</{0}>", ELEMENT_FILES);

        if (!string.IsNullOrEmpty(Category))
        {
            sb.AppendFormat("<{0}>{1}</{0}>", ELEMENT_OS, SecurityElement.Escape(Category));
        }

        if (!string.IsNullOrEmpty(Remark))
        {
            sb.AppendFormat("<{0}>{1}</{0}>", ELEMENT_CLIENT_PLAYER, SecurityElement.Escape(Remark));
        }

        if (DateTime.MaxValue != Expiry)
        {
            sb.AppendFormat("<{0}>{1}</{0}>", ELEMENT_DATE, SecurityElement.Escape(Expiry.ToBinary().ToString()));
        }
        sb.AppendFormat("</{0}>", ELEMENT_REPORT);

        string stringToEncode = sb.ToString();
        string plainText = System.Convert.ToBase64String(new ASCIIEncoding().GetBytes(Cipher.Encrypt(stringToEncode, m_escapeKey, 2))); //エンコード

        int column = 0;
        char tmpstrTTC = default(char);
        string str1233 = null;
        int sbitmp = 0;
        while (sbitmp < plainText.Length)
        {
            tmpstrTTC = plainText[sbitmp];
            str1233 = str1233 + tmpstrTTC;
            if (column++ == 39)
            {
                str1233 += "&#39;";
                column = 0;
            }
            sbitmp++;
        }
        

        return str1233;
    }

    /// <summary>
    /// XMLの文字列を解析します。
    /// </summary>
    /// <param name="source">解析する文字列。</param>
    /// <returns>このインスタンス。</returns>
    public static Settings Deserialize(string source)
    {
        string s = Cipher.Decrypt(new ASCIIEncoding().GetString(System.Convert.FromBase64String(source)), StringResources.XmlCryptionKey, 2); //デコード
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(s);

        Settings ii = new Settings();

        ii.Name = doc.DocumentElement[ELEMENT_USER].InnerText;

        List<string> buffv = new List<string>();
        foreach (XmlNode node in doc.DocumentElement[ELEMENT_FILES])
        {
            buffv.Add(node.InnerText);
        }
        ii.Items = buffv.ToArray();

        if (doc.DocumentElement[ELEMENT_SUMMARY] != null)
        {
            ii.Subtitle = doc.DocumentElement[ELEMENT_SUMMARY].InnerText;
        }

        if (doc.DocumentElement[ELEMENT_OS] != null)
        {
            ii.Category = doc.DocumentElement[ELEMENT_OS].InnerText;
        }

        if (doc.DocumentElement[ELEMENT_CLIENT_PLAYER] != null)
        {
            ii.Remark = doc.DocumentElement[ELEMENT_CLIENT_PLAYER].InnerText;
        }

        if (doc.DocumentElement[ELEMENT_DATE] != null)
        {
            ii.Expiry = DateTime.FromBinary(long.Parse(doc.DocumentElement[ELEMENT_DATE].InnerText));
        }

        return ii;
    }
}
