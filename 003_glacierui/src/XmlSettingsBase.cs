using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

public abstract class XmlSettingsBase {
    private string settingsName;

    public static string DataDirectory {
        get {
            string directory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), MessageTexts.edition.Replace("EDITION_SEPARATOR", ""));
            if (!FileSystemHelper.DirectoryExists(directory)) {
                FileSystemHelper.CreateDirectory(directory);
            }
            return directory;
        }
    }

    private string SettingsFilePath {
        get {
            return System.IO.Path.Combine(DataDirectory, settingsName + "SETTINGS_EXTENSION");
        }
    }

    private string TempFilePath {
        get {
            return SettingsFilePath + "TEMP_EXTENSION";
        }
    }

    protected XmlSettingsBase(string name) {
        try {
            settingsName = name;
            this.LoadFromDisk();
        } catch (Exception ex) {
            go.a(ex.ToString());
        }
    }

    public void LoadFromXml(string xml) {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.LoadXml(xml);
        FieldInfo[] fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
		for (int i = 0; i < fields.Length;) {
			FieldInfo field = fields[i];
			object value = field.GetValue(this);
			ChannelEvents events = value as ChannelEvents;
			if (events != null) {
				events.e(document.DocumentElement[events.auw]);
			}
			i++;
		}
    }

    public string ToXml() {
        var builder = new StringBuilder();
        builder.Append("{");
        FieldInfo[] fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
        for (int i = 0; i < fields.Length;) {
            FieldInfo field = fields[i];
            object value = field.GetValue(this);
            if (value is ChannelEvents) {
                builder.Append((value as ChannelEvents).d());
            }
            i++;
        }

        builder.Append("}");
        return builder.ToString();
    }

    public virtual void WriteToDisk() {
        AppSelection.g(TempFilePath, SettingsFilePath, Cipher.Encrypt(this.ToXml(), EncryptionKey, 1));
    }

    protected void LoadFromDisk() {
        if (System.IO.File.Exists(SettingsFilePath)) {
            this.LoadFromXml(Cipher.Decrypt(System.IO.File.ReadAllText(SettingsFilePath), EncryptionKey, 1));
        }
    }

    private static readonly string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";

    public delegate void SettingsCallback();
}
