/*
 * Holds one server's connection settings and converts them to and from a small XML element. The
 * settings are an enabled flag, host, user name, password, compression level and remote path. Tag
 * names and format strings come from StringTable and are loaded once in the static constructor, so
 * ToXml and FromXml use the same tags. Summary and ToString build display text from the same
 * fields.
 */
using System;
using Newtonsoft.Json;

public class ServerProfile {
    public bool Enabled = true;
    public string Host;
    public string UserName;
    public string Password;
    /// <summary>
    /// Kept as the Ionic.Zlib enum and written to XML as its integer value.
    /// </summary>
    public Ionic.Zlib.CompressionLevel Compression;
    public string RemotePath;
    private static readonly string RootTag;
    private static readonly string EnabledTag;
    private static readonly string HostTag;
    private static readonly string UserNameTag;
    private static readonly string PasswordTag;
    private static readonly string CompressionTag;
    private static readonly string RemotePathTag;
    public ServerProfile() {
    }
    public ServerProfile(bool enabled, string host, string userName, string password, Ionic.Zlib.CompressionLevel compression, string remotePath) {
        this.Enabled = enabled;
        this.Host = host;
        this.UserName = userName;
        this.Password = password;
        this.Compression = compression;
        this.RemotePath = remotePath;
    }
    public string ToXml() {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.AppendFormat(StringTable.Get(22544), ServerProfile.RootTag);
        stringBuilder.AppendFormat(StringTable.Get(22554), ServerProfile.EnabledTag, Enabled);
        // SecurityElement.Escape turns XML special characters such as < and & into entities, so a
        // host, name, password or path containing them keeps the markup well formed.
        stringBuilder.AppendFormat(StringTable.Get(22554), ServerProfile.HostTag, System.Security.SecurityElement.Escape(this.Host));
        stringBuilder.AppendFormat(StringTable.Get(22554), ServerProfile.UserNameTag, System.Security.SecurityElement.Escape(this.UserName));
        stringBuilder.AppendFormat(StringTable.Get(22554), ServerProfile.PasswordTag, System.Security.SecurityElement.Escape(this.Password));
        // The level is written as a number, and FromXml reads it back with int.Parse and a cast to
        // the enum.
        stringBuilder.AppendFormat(StringTable.Get(22554), ServerProfile.CompressionTag, (int) this.Compression);
        stringBuilder.AppendFormat(StringTable.Get(22554), ServerProfile.RemotePathTag, System.Security.SecurityElement.Escape(this.RemotePath));
        stringBuilder.AppendFormat(StringTable.Get(22629), ServerProfile.RootTag);
        return stringBuilder.ToString();
    }
    public static ServerProfile FromXml(System.Xml.XmlNode node) {
        // Every child tag must be present, because node[tag] returns null for a missing child and
        // reading InnerText on it throws. bool.Parse and int.Parse throw on malformed text.
        // InnerText restores the characters that ToXml escaped.
        return new ServerProfile(bool.Parse(node[ServerProfile.EnabledTag].InnerText), node[ServerProfile.HostTag].InnerText, node[ServerProfile.UserNameTag].InnerText, node[ServerProfile.PasswordTag].InnerText, (Ionic.Zlib.CompressionLevel) int.Parse(node[ServerProfile.CompressionTag].InnerText), node[ServerProfile.RemotePathTag].InnerText);
    }
    public string Summary {
        get {
            string str = string.Empty;
            // Each enabled option appends one table fragment. Trim removes the surrounding
            // whitespace, so a profile with no compression and no remote path yields an empty
            // string.
            if (this.Compression > Ionic.Zlib.CompressionLevel.None)
                str = str + StringTable.Get(19756);
            if (!string.IsNullOrEmpty(this.RemotePath))
                str += StringTable.Get(19769);
            return str.Trim();
        }
    }
    public override string ToString() {
        // The format receives the enabled or disabled text, the user name, the password and
        // Summary; Host is not passed in.
        return string.Format(StringTable.Get(19722), !this.Enabled ? StringTable.Get(19810) : StringTable.Get(19819), this.UserName, this.Password, this.Summary);
    }
    /// <summary>
    /// Runs before any static or instance use of the class, so the tag fields are filled before
    /// ToXml or FromXml reads them.
    /// </summary>
    static ServerProfile() {
        ServerProfile.RootTag = StringTable.Get(22636);
        ServerProfile.EnabledTag = StringTable.Get(22642);
        ServerProfile.HostTag = StringTable.Get(22640);
        ServerProfile.UserNameTag = StringTable.Get(19827);
        ServerProfile.PasswordTag = StringTable.Get(19825);
        ServerProfile.CompressionTag = StringTable.Get(19831);
        ServerProfile.RemotePathTag = StringTable.Get(19829);
    }
}
