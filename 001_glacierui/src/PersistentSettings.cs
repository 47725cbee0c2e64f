/*
 * Keeps a settings object's public fields on disk in a per-user application-data folder. On
 * construction it reads an encrypted file, decrypts it to XML and gives each setting its element.
 * Saving does the reverse. Fields are found by reflection, so every public instance field holding
 * a SavedSetting takes part, in whatever order reflection returns them.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

public abstract class PersistentSettings
{
    private static readonly string EncryptionKey = "dkLqbR2tc1sXbl3D75JFmd35MRWRa2N5";
    private string settingsId;

    public static string SettingsFolder
    {
        get
        {
            // Asterisks are stripped from the product name before it becomes a folder name, and
            // the folder is created on any access that finds it missing.
            string str = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), UiText.ProductName.Replace("*", ""));
            if (!FileSystemHelper.DirectoryExists(str))
                FileSystemHelper.EnsureDirectory(str);
            return str;
        }
    }

    // The names the other parts call the folder by.
    public static string StorageFolder { get { return SettingsFolder; } }
    public static string fx_ { get { return SettingsFolder; } }
    public static string AppDataFolder { get { return SettingsFolder; } }
    public static string DataDirectory { get { return SettingsFolder; } }

    private string BackupFilePath
    {
        get
        {
            return FileSystemHelper.CombinePaths(SettingsFolder, this.settingsId + ".backup");
        }
    }

    private string DataFilePath
    {
        get
        {
            return FileSystemHelper.CombinePaths(SettingsFolder, this.settingsId + ".dat");
        }
    }

    private string NewDataFilePath
    {
        get
        {
            return this.DataFilePath + ".new";
        }
    }

    /// <summary>
    /// Derived-class field initializers run before this base constructor. Settings created inline
    /// are therefore filled by Load, while ones assigned in a derived constructor body are still
    /// null here and are skipped. Any load failure is logged and swallowed, leaving the initial
    /// values.
    /// </summary>
    protected PersistentSettings(string id)
    {
        try
        {
            this.settingsId = id;
            this.Load();
        }
        catch (Exception ex)
        {
            EventLogWriter.WriteEvent(ex.ToString());
        }
    }

    public void LoadFromXml(string xml)
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(xml);
        foreach (FieldInfo field in this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object obj = field.GetValue((object)this);
            if (obj is SavedSetting)
                (obj as SavedSetting).e(xmlDocument.DocumentElement[(obj as SavedSetting).djh]);
        }
    }

    public string SerializeToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("<Save>");
        foreach (FieldInfo field in this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object obj1 = field.GetValue((object)this);
            // A null field fails this test, so it is left out of the output.
            if (obj1 is SavedSetting)
            {
                object obj2 = (object)(obj1 as SavedSetting).d();
                stringBuilder.Append(obj2);
            }
        }
        stringBuilder.Append("</Save>");
        return stringBuilder.ToString();
    }

    public virtual void WriteToDisk()
    {
        // Writing to the .new file first and then copying it over .dat means a failed write leaves
        // the previous .dat intact.
        File.WriteAllText(this.NewDataFilePath, CipherSelector.Encrypt(this.SerializeToString(), PersistentSettings.EncryptionKey, 3));
        File.Copy(this.NewDataFilePath, this.DataFilePath, true);
    }

    protected void Load()
    {
        if (File.Exists(this.DataFilePath))
        {
            this.LoadFromXml(CipherSelector.Decrypt(File.ReadAllText(this.DataFilePath), PersistentSettings.EncryptionKey, 3));
        }
        else
        {
            // The backup is read only when the main data file is absent. With neither file
            // present, the fields keep their initial values.
            if (!File.Exists(this.BackupFilePath))
                return;
            this.LoadFromXml(CipherSelector.Decrypt(File.ReadAllText(this.BackupFilePath), PersistentSettings.EncryptionKey, 1));
        }
    }

    public delegate void ChangeCallback();
}
