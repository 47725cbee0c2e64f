using System;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Security;

/// <summary>
/// Holds account profiles loaded once from an XML file, whose root element also records the
/// selected profile's label as an attribute.
/// </summary>
public static class ProxyStore {
  private static string
  selectedLabel = null;

  private static List<GlacierAccount>
  profiles = null;
  private static object
  profilesLock = new object();
  private static object
  selectedLock = new object();

  private static GlacierAccount
  selected = null;

  private static string
  ProfilesPath { get { return FileSystemHelper.CombinePaths(PersistentSettings.SettingsFolder, StringTable.a(22646)); } }

  private static string
  BackupPath { get { return ProfilesPath + StringTable.a(22595); } }

  public static GlacierAccount[] Profiles {
    get {
      lock (profilesLock) {
        // Loads from disk only on first access. Later reads return a new array copy of the cached
        // list.
        if (profiles == null) profiles = new List<GlacierAccount>(LoadProfiles());
      }
      return profiles.ToArray();
    }
  }

  /// <summary>
  /// Returns the first profile whose label matches exactly, or null when none does.
  /// </summary>
  public static GlacierAccount FindProfile(string label) {
    GlacierAccount[] accounts = Profiles;
    for (int i = 0; i < accounts.Length; i++) {
      GlacierAccount account = accounts[i];
      if (account.label == label) return account;
    }
    return null;
  }
  
  public static GlacierAccount Selected {
    get {
      lock (selectedLock) {
        if (selected == null) {
          // Profiles must be read first, because loading them is what sets selectedLabel from the
          // file.
          GlacierAccount[] accounts = Profiles;
          for (int i = 0; i < accounts.Length; i++) {
            GlacierAccount account = accounts[i];
            if (selectedLabel == account.label) {
              // Goes through the setter, so the stored selection in the file is rewritten too.
              // With duplicate labels, the last match wins.
              Selected = account;
            }
          }

          if (selected == null && accounts.Length > 0) Selected = accounts[0];

          // With no profiles at all, the user is asked to create one. If the dialog is cancelled,
          // this returns null and asks again on the next read.
          if (selected == null) {
            AccountSettingsForm form = new AccountSettingsForm(null);
            
            if (DialogResult.OK == form.ShowDialog()) {
              AddProfile(form.Settings);
              Selected = form.Settings;
            }
          }
        }

        return selected;
      }
    }
    set {
      lock (selectedLock) {
        // The field changes even when the file is missing or the value is null. In those two cases
        // the file is left untouched.
        selected = value;
        if (!System.IO.File.Exists(ProfilesPath)) return;
        if (selected == null) return;
        XmlDocument document = LoadDocument();
        // LoadDocument returns null when neither the main file nor the backup could be parsed.
        if (document == null || document.DocumentElement == null) return;
        if (document.DocumentElement.HasAttributes &&
            document.DocumentElement.Attributes[StringTable.a(22596)] != null) {
          document.DocumentElement.Attributes[StringTable.a(22596)].Value = value.label;
        } else {
          XmlAttribute attribute = document.CreateAttribute(StringTable.a(22596));
          attribute.Value = value.label;
          document.DocumentElement.Attributes.Append(attribute);
        }

        document.Save(ProfilesPath);
      }
    }
  }
  
  /// <summary>
  /// Reads the field directly, so unlike Selected it never loads profiles or opens a dialog.
  /// </summary>
  public static bool HasSelected {
    get {
      lock (selectedLock) { return selected != null; }
    }
  }

  public static bool IsSelectedUsable() {
    if (Selected == null) return false;
    if (!Selected.TryToDecryptAccessKeys()) return false;
    return true;
  }

  private static GlacierAccount[] LoadProfiles() {
    List<GlacierAccount> accounts = new List<GlacierAccount>();
    try {
      if (!File.Exists(ProfilesPath)) return accounts.ToArray();
      XmlDocument document = LoadDocument();
      // An empty root gives an empty list, and selectedLabel keeps its previous value.
      if (document.DocumentElement == null || !document.DocumentElement.HasChildNodes) return accounts.ToArray();
      if (document.DocumentElement.Attributes[StringTable.a(22596)] != null)
        selectedLabel = document.DocumentElement.Attributes[StringTable.a(22596)].InnerText;
      foreach (XmlNode node in document.DocumentElement) accounts.Add(GlacierAccount.Load(node));
    } catch (Exception ex) {
      Logger.Instance.Error(StringTable.a(22604) + ex.ToString());
      ShowLoadError();
    }
    return accounts.ToArray();
  }
  
  private static XmlDocument LoadDocument() {
    XmlDocument document = new XmlDocument();
    try {
      document.Load(ProfilesPath);
    } catch (XmlException) {
      Logger.Instance.Error(string.Format(StringTable.a(18343), StringTable.a(22646)));
      
      if (FileSystemHelper.FileExists(BackupPath))
        Logger.Instance.Info(string.Format(StringTable.a(18400), StringTable.a(22646)));
      else {
        ShowLoadError();
        return null;
      }
      
      try {
        document.Load(BackupPath);
      } catch {
        Logger.Instance.Fatal(StringTable.a(18393));
        ShowLoadError();
        return null;
      }
    }
    return document;
  }
  
  private static void ShowLoadError() {
    // Non-interactive sessions only get the log entry.
    if (!Environment.UserInteractive) return;
    MessageBox.Show(string.Format(StringTable.a(18176), StringTable.a(22646)),
      UiText.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
  }
  
  public static void ReplaceProfiles(GlacierAccount[] accounts) {
    StringBuilder content = new StringBuilder();
    bool found = false;
    // The selection lock is taken first, in the order the Selected getter takes the two.
    lock (selectedLock)
    lock (profilesLock) {
      profiles = new List<GlacierAccount>(accounts);
      foreach (GlacierAccount account in profiles) {
        content.Append(account.Save());
        if (Selected.label == account.label) {
          found = true;
          Selected = account;
        }
      }
    }
    // If the previous selection's label is gone, the first profile is selected, or none when the
    // list is empty.
    if (!found) {
      if (accounts.Length > 0)
        Selected = accounts[0];
      else
        Selected = null;
    }
    // The header carries the selected label, so it is built after the selection is settled. The
    // label is escaped for use inside XML.
    if (HasSelected)
      content.Insert(0, string.Format(StringTable.a(18270),
        SecurityElement.Escape(Selected.label)));
    else
      content.Insert(0, StringTable.a(18103));
    content.Append(StringTable.a(18050));
    
    // The complete content goes to the backup first and is then copied over the main file. The
    // main file is therefore only ever replaced by a fully written copy.
    File.WriteAllText(BackupPath, content.ToString());
    
    File.Copy(BackupPath, ProfilesPath, true);
  }
  
  /// <summary>
  /// Persists immediately by rewriting both files.
  /// </summary>
  public static void AddProfile(GlacierAccount account) {
    lock (profilesLock) {
      if (profiles == null) profiles = new List<GlacierAccount>();
      profiles.Add(account);
    }
    SaveProfiles();
  }

  public static void SaveProfiles() {
    ReplaceProfiles(Profiles);
  }

  // The names the other parts call the store by.
  public static GlacierAccount SelectedAccount { get { return Selected; } }
  public static GlacierAccount Catalog { get { return Selected; } }
  public static GlacierAccount o_ { get { return Selected; } }
  public static GlacierAccount ValueFormatter { get { return Selected; } }
  public static bool IsReady { get { return HasSelected; } }
  public static bool p_ { get { return HasSelected; } }
  public static void Persist() { SaveProfiles(); }
  public static GlacierAccount[] Providers { get { return Profiles; } }
  public static GlacierAccount a(string label) { return FindProfile(label); }
  public static void AddProvider(GlacierAccount account) { AddProfile(account); }
}
