/*
 * Keeps an in-memory list of StorageProvider accounts, loaded lazily from an XML file in the
 * storage folder, plus one selected account whose label is stored as an attribute on the file's
 * root element. Reading Accounts goes through LoadAccounts and LoadDocument, which falls back to a
 * second file when the main one fails to parse. The SelectedAccount getter picks the remembered
 * label, then the first account, and otherwise asks the user through a dialog. SaveAccounts
 * rebuilds the whole file, and AddAccount and PersistAccounts funnel into it; accountListLock
 * guards the list and selectionLock guards the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;

using System.Windows.Forms;
using System.Security;

using System.Text;

/// <summary>
/// Manager for multiple accounts + aws credentials
/// </summary>
public static class NameFormatter
{
    private const string AccountsFileName = "accounts.xml";

    /// <summary>
    /// Label read from the root attribute by LoadAccounts and matched by the SelectedAccount
    /// getter.
    /// </summary>
    private static string lastSelectedLabel = null;

    /// <summary>
    /// Null means not loaded yet; the Accounts getter fills it on first use.
    /// </summary>
    private static List<StorageProvider> accountList = null;
    private static object accountListLock = new object();
    private static object selectionLock = new object();
    private static StorageProvider selectedAccount = null;

    private static string AccountsFilePath
    {
        get
        {
            return FileHelper.CombinePaths(AppPaths.StorageFolder, StringTable2.a(18718));
        }
    }

    private static string NewAccountsFilePath
    {
        get
        {
            return AccountsFilePath + StringTable2.a(18699);
        }
    }

    public static StorageProvider[] Accounts
    {
        get
        {
            lock (accountListLock)
            {
                if (accountList == null)
                {
                    accountList = new List<StorageProvider>(LoadAccounts());
                }
            }

            // A copy is returned, so callers cannot change the cached list.
            return accountList.ToArray();
        }
    }
    public static StorageProvider FindAccount(string label)
    {
        foreach (StorageProvider account in Accounts)
        {
            if (account.Label == label)
            {
                return account;
            }
        }

        return null;
    }
    public static StorageProvider SelectedAccount
    {
        get
        {
            lock (selectionLock)
            {
                if (selectedAccount == null)
                {
                    // Reading Accounts first lets LoadAccounts set lastSelectedLabel before it is
                    // compared.
                    StorageProvider[] accounts = Accounts;

                    // There is no break, so if several accounts share the label, the last one
                    // wins.
                    foreach (StorageProvider account in accounts)
                    {
                        if (lastSelectedLabel == account.Label)
                        {
                            // Calling the setter while holding selectionLock works because lock is
                            // reentrant on the same thread.
                            SelectedAccount = account;
                        }
                    }

                    if (selectedAccount == null && accounts.Length > 0)
                    {
                        SelectedAccount = accounts[0];
                    }
                    if (selectedAccount == null)
                    {
                        StorageSettingsDialog dialog = new StorageSettingsDialog(null);
                        if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
                        {
                            AddAccount(dialog.Settings);
                            SelectedAccount = dialog.Settings;
                        }
                    }
                } //selectedAccount == null

                return selectedAccount;
            }
        }
        set
        {
            lock (selectionLock)
            {
                // The field is always updated; the checks below only skip writing it to the file.
                selectedAccount = value;
                if (!File.Exists(AccountsFilePath))
                {
                    return;
                }

                if (selectedAccount == null)
                {
                    return;
                }

                XmlDocument document = LoadDocument();
                if (document == null)
                {
                    return;
                }

                // Overwrites the existing attribute, or creates and appends it when the root has
                // none.
                if (document.DocumentElement.HasAttributes && document.DocumentElement.Attributes[StringTable2.a(18688)] != null)
                {
                    document.DocumentElement.Attributes[StringTable2.a(18688)].Value = value.Label;
                }
                else
                {
                    XmlAttribute attribute = document.CreateAttribute(StringTable2.a(18688));
                    attribute.Value = value.Label;
                    document.DocumentElement.Attributes.Append(attribute);
                }
                document.Save(AccountsFilePath);
            }
        }
    } // prop

    public static bool HasSelectedAccount
    {
        get
        {
            lock (selectionLock)
            {
                return null != selectedAccount;
            }
        }
    }


    public static bool CanDecryptAccessKeys()
    {
        StorageProvider account = SelectedAccount;

        if (account == null)
        {
            return false;
        }

        if (!SelectedAccount.TryToDecryptAccessKeys())
        {
            return false;
        }  //probably a different machine

        return true;
    }

    private static StorageProvider[] LoadAccounts()
    {
        List<StorageProvider> accounts = new List<StorageProvider>();

        try
        {
            // A missing file yields an empty list, so the getter may go on to show the settings
            // dialog.
            if (!File.Exists(AccountsFilePath))
            {
                return accounts.ToArray();
            }

            XmlDocument document = LoadDocument();

            if (document.DocumentElement == null) //invalid files
            {
                return accounts.ToArray();
            }

            if (!document.DocumentElement.HasChildNodes) //empty files
            {
                return accounts.ToArray();
            }

            if (document.DocumentElement.Attributes[StringTable2.a(18688)] != null)
            {
                lastSelectedLabel = document.DocumentElement.Attributes[StringTable2.a(18688)].InnerText;
            }

            foreach (XmlNode node in document.DocumentElement)
            {
                // Each child of the root becomes one account; if parsing throws partway, the
                // accounts already read are still returned.
                accounts.Add(StorageProvider.FromXml(node));
            }
        }
        catch (Exception ex)
        {
            Diagnostics2.Instance.Error(StringTable2.a(18744) + ex.ToString());
            ShowFileErrorMessage();
        }

        return accounts.ToArray();
    }

    private static XmlDocument LoadDocument()
    {
        XmlDocument document = new System.Xml.XmlDocument();
        // Clearing the resolver stops the load from fetching external DTDs or entities.
        document.XmlResolver = null;
        try
        {
            document.Load(AccountsFilePath);
        }
        catch (XmlException)
        {
            Diagnostics2.Instance.Error(string.Format(StringTable2.a(18735), StringTable2.a(18718)));
            if (FileHelper.FileExists(NewAccountsFilePath))
            {
                Diagnostics2.Instance.Info(string.Format(StringTable2.a(18796), StringTable2.a(18718)));
                try
                {
                    // The fallback is the file SaveAccounts writes before copying, so it may hold
                    // the last complete save.
                    document.Load(NewAccountsFilePath);
                    return document;
                }
                catch
                {
                    Diagnostics2.Instance.Fatal(StringTable2.a(18869));
                    ShowFileErrorMessage();
                }
            }
            else
            {
                ShowFileErrorMessage();
            }
            return null;
        }
        return document;
    }

    private static void ShowFileErrorMessage()
    {
        // In non-interactive runs the error is only logged.
        if (Environment.UserInteractive)
        {
            MessageBox.Show(string.Format(StringTable2.a(18892), StringTable2.a(18718)), ReportStrings.DebugInfo, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
    public static void SaveAccounts(StorageProvider[] accounts)
    {
        StringBuilder xml = new StringBuilder();

        bool found = false;
        // Locks are taken selection first, then list, the same order as the SelectedAccount
        // getter, which locks selection and then reads Accounts.
        lock (selectionLock)
        lock (accountListLock)
        {
            // The cache is replaced by a new list built from the given array.
            accountList = new System.Collections.Generic.List<StorageProvider>(accounts);
            foreach (StorageProvider account in accountList)
            {
                //rebuild accounts.xml file
                xml.Append(account.ToXml());
                //if account is currently selected, replace SelectedAccount with new object
                if (SelectedAccount.Label == account.Label)
                {
                    found = true;
                    // Points the selection at the new object with the same label, so it refers to
                    // an entry in the new list.
                    SelectedAccount = account;
                }
            }
        }

        //if account is not already selected, set first to selected account
        if (!found)
        {
            // Example: with accounts [A, B] and a previous selection C that no longer exists, A
            // becomes selected.
            if (accounts.Length > 0)
            {
                SelectedAccount = accounts[0];
            }
            else
            {
                SelectedAccount = null; //for accounts.xml
            }
        }

        if (HasSelectedAccount)
        {
            // SecurityElement.Escape keeps characters such as < & or quotes in the label from
            // breaking the attribute.
            xml.Insert(0, string.Format(StringTable2.a(17974), SecurityElement.Escape(SelectedAccount.Label)));
        }
        else
        {
            xml.Insert(0, StringTable2.a(18015));
        }
        xml.Append(StringTable2.a(17994));

        // The full text is written to the second path first and then copied over the main file, so
        // the main file changes only after a complete write.
        File.WriteAllText(NewAccountsFilePath, xml.ToString());

        File.Copy(NewAccountsFilePath, AccountsFilePath, true);

    }
    public static void AddAccount(StorageProvider account)
    {
        lock (accountListLock)
        {
            // If the list was never loaded, it starts with only this account, and Accounts then
            // returns it without reading the file.
            if (accountList == null)
            {
                accountList = new List<StorageProvider>();
            }
            accountList.Add(account);
        }

        PersistAccounts();
    }

    public static void PersistAccounts()
    {
        // Saves the current cached list (loading it first if needed) and reapplies the selection.
        SaveAccounts(Accounts);
    }
}
