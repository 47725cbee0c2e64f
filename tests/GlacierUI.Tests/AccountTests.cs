using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using glacier_ui;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// The store as a first start finds it: no profiles file and nothing loaded.
    /// </summary>
    private static void ForgetAccounts()
    {
        foreach (string name in new string[] { "profiles", "selected", "selectedLabel" })
        {
            typeof(ProxyStore).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        File.Delete(Path.Combine(PersistentSettings.SettingsFolder, StringTable.a(22646)));
    }

    [Fact]
    public void AFirstStartAsksForAnAccountWhichTheDialogTakesOnlyWithANameAndTheStoreSavesSelectsAndTheMenuListsByThatName()
    {
        ForgetAccounts();
        bool refusedWithoutName = false;
        ToolStripMenuItem listed = null;

        Ui.Run(delegate
        {
            Ui.Answer(typeof(AccountSettingsForm), delegate(Form form)
            {
                Ui.Field<TextBox>(form, "awsAccessKeyID").Text = "";
                Ui.Field<TextBox>(form, "awsSecretAccessKey").Text = "AKIDFIRST";
                Ui.Field<TextBox>(form, "secretAccessKeyDisplay").Text = "first-secret";
                refusedWithoutName = !Ui.Field<Button>(form, "okButton").Enabled;
                Ui.Field<TextBox>(form, "awsAccessKeyID").Text = "first-account";
                Ui.Field<CheckBox>(form, "useProxy").Checked = true;
                Ui.Field<TextBox>(form, "proxyPassword").Text = "first-passphrase";
                Ui.Field<Button>(form, "okButton").PerformClick();
            });
            Ui.Show(new MainForm(), delegate(Form form)
            {
                ToolStripMenuItem accounts = (ToolStripMenuItem)form.MainMenuStrip.Items[0];
                accounts.ShowDropDown();
                listed = accounts.DropDownItems[accounts.DropDownItems.Count - 1] as ToolStripMenuItem;
                accounts.HideDropDown();
                form.Close();
            });
        });

        Assert.True(refusedWithoutName);
        Assert.Equal("first-account", listed.Text);
        Assert.True(listed.Checked);
        Assert.True(File.Exists(Path.Combine(PersistentSettings.SettingsFolder, StringTable.a(22646))));
        Assert.Equal("first-account", ProxyStore.Selected.profilePath);
        Assert.Contains(ProxyStore.Selected, ProxyStore.Profiles);
        Assert.Equal("AKIDFIRST", ProxyStore.Selected.AccessKey);
        Assert.True(ProxyStore.Selected.HasCustomPassphrase);
    }

    [Fact]
    public void ASavedAccountWithAPassphraseUnlocksThroughThePromptWhichAsksAgainAfterAWrongOne()
    {
        GlacierAccount account = GlacierAccount.Create(AccountType.Glacier);
        account.label = "locked";
        account.profilePath = "locked";
        account.Passphrase = "right";
        XmlDocument saved = new XmlDocument();
        // A wrong passphrase can, once in a few hundred, decrypt to noise that counts as a key; the
        // keys are encrypted again (a new IV) until "wrong" gives nothing for either.
        do
        {
            account.AccessKey = "AKIDLOCKED";
            account.SecretKey = "locked-secret";
            saved.LoadXml(account.Save());
        }
        while (CipherSelector.Decrypt(saved.DocumentElement["enc"].InnerText, "wrong", 3) != null
            || CipherSelector.Decrypt(saved.DocumentElement["enc2"].InnerText, "wrong", 3) != null);
        GlacierAccount loaded = GlacierAccount.Load(saved.DocumentElement);
        int prompts = 0;
        bool unlocked = false;
        Action<Form> answer(string passphrase)
        {
            return delegate(Form form)
            {
                prompts++;
                Ui.Field<TextBox>(form, "passwordTextBox").Text = passphrase;
                Ui.Field<Button>(form, "okButton").PerformClick();
            };
        }

        Ui.Run(delegate
        {
            Ui.Answer(typeof(PromptForm), answer("wrong"), answer("right"));
            unlocked = loaded.TryToDecryptAccessKeys();
        });

        Assert.True(unlocked);
        Assert.Equal(2, prompts);
        Assert.Equal("locked", loaded.label);
        Assert.Equal("AKIDLOCKED", loaded.AccessKey);
        Assert.Equal("locked-secret", loaded.SecretKey);
    }

    [Fact]
    public void TheEnvironmentAccountReadsItsKeysFromTheEnvironment()
    {
        Environment.SetEnvironmentVariable("ACCESSKEY", "AKIDENV");
        Environment.SetEnvironmentVariable("SECRETKEY", "env-secret");
        Environment.SetEnvironmentVariable("AWS_SECURITY_TOKEN", "env-token");
        GlacierAccount account = GlacierAccount.Create(AccountType.GlacierViaEnvironmentVariables);

        Assert.Equal("AKIDENV", account.AccessKey);
        Assert.Equal("env-secret", account.SecretKey);
        Assert.Equal("env-token", account.Token);
    }

    [Fact]
    public void TheConfigFileAccountWithNoPathTakesTheCredentialsFileInTheProfileFolderWhoseValuesAreReadWhole()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), ".aws", "credentials");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // The section marks and the separator are hidden strings, so their placeholders stand in the file.
        char separator = StringTable.Get(22402)[0];
        File.WriteAllLines(file, new string[] { StringTable.Get(22458) + "p" + StringTable.Get(22456), "k" + separator + "ab" + separator + separator, "e" + separator });
        Environment.SetEnvironmentVariable("USERPROFILE", Path.GetDirectoryName(Path.GetDirectoryName(file)));
        ConfigFileAccount account = (ConfigFileAccount)GlacierAccount.Create(AccountType.GlacierViaConfigFile);

        account.FilePath = "";

        Assert.Equal(file, account.FilePath);
        IniFile credentials = new IniFile(account.FilePath);
        Assert.Equal("ab" + separator + separator, credentials.GetValue(credentials.SectionNames[0], "k"));
        Assert.Equal("", credentials.GetValue(credentials.SectionNames[0], "e"));
    }

    [Fact]
    public void TheInstanceRoleAccountAsksTheMetadataServiceForItsRoleAndThenItsCredentials()
    {
        using (MetadataServer server = new MetadataServer("backup-role", "AKIDROLE", "role-secret", "role-token", DateTime.UtcNow.AddHours(1)))
        {
            AppConfig.DefaultEntry.instanceMetadataUrl.StringValue = server.Url;
            GlacierAccount account = GlacierAccount.Create(AccountType.GlacierViaIAMRole);

            Assert.Equal("AKIDROLE", account.AccessKey);
            Assert.Equal("role-secret", account.SecretKey);
            Assert.Equal("role-token", account.Token);
        }
    }
}
