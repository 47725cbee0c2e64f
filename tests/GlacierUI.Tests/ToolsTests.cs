using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The tools' screens, opened from the main window's menu: vault tags, vault description, program
/// options.
/// </summary>
public class ToolsTests
{
    [Fact]
    public void TheTagsEditorOpensOnTheSelectedVaultRefusesAnEmptyKeyAndShowsTheErrorOfItsSaveRequest()
    {
        ProxyStore.Selected = Accounts.StoreWithVault("tags", "photos", "us-east-1");
        PageModel vault = Vault("photos");
        List<string> errors = new List<string>();
        List<RequestTask> ended = new List<RequestTask>();
        TaskContext opened = null;
        bool emptyKeyRefused = false;

        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                Select(form, vault);
                Ui.Answer(Ui.MessageBoxForm, Close(errors), Close(errors));
                Ui.Answer(typeof(LoginForm), delegate(Form dialog)
                {
                    Ui.Field<TextBox>(dialog, "textBoxAccessKey").Text = string.Empty;
                    emptyKeyRefused = !Ui.Field<Button>(dialog, "buttonOk").Enabled;
                    Ui.Field<TextBox>(dialog, "textBoxAccessKey").Text = "owner";
                    Ui.Field<Button>(dialog, "buttonOk").PerformClick();
                });
                Ui.Answer(typeof(PageManagerForm), delegate(Form tags)
                {
                    opened = Ui.Field<TaskContext>(tags, "context");
                    Ui.Field<Display>(tags, "workerPool").JobCompleted += delegate(RequestTask task) { ended.Add(task); };
                    // The load's error first, then a tag added and saved, then the save's error.
                    Ui.When(() => errors.Count == 1, Ui.Field<Button>(tags, "addButton").PerformClick);
                    Ui.When(() => Ui.Field<ListView>(tags, "pagesListView").Items.Count == 1, Ui.Field<Button>(tags, "saveButton").PerformClick);
                    Ui.When(() => errors.Count == 2, tags.Close);
                });
                Ui.MenuEntry(form, "Tags...").PerformClick();
                form.Close();
            });
        });

        Assert.Same(vault, opened);
        Assert.True(emptyKeyRefused);
        // The loaded tags (none) are removed without a request; the added one goes out and fails
        // at the hidden address.
        RecordUploader save = ended.OfType<RecordUploader>().Single();
        Assert.Equal(6, save.State);
        Assert.Equal(typeof(UriFormatException).FullName, save.Label);
        Assert.Contains(save.Status, errors[1]);
    }

    [Fact]
    public void TheDescriptionBoxIndentsWithinBracketsAndKeepsOneLineAndCrlfTextWhole()
    {
        string nl = Environment.NewLine;
        Assert.Equal("{\"a\":1}", PlainTextBox.SanitizeText("{\"a\":1}"));
        Assert.Equal("a" + nl + "b", PlainTextBox.SanitizeText("a\r\nb"));
        Assert.Equal("{" + nl + "  \"a\":1" + nl + "}", PlainTextBox.SanitizeText("{\n\"a\":1\n}"));
    }

    [Fact]
    public void TheDescriptionEditorOpensOnTheSelectedVaultAndShowsTheErrorOfItsSaveRequest()
    {
        ProxyStore.Selected = Accounts.StoreWithVault("description", "photos", "us-east-1");
        PageModel vault = Vault("photos");
        List<string> errors = new List<string>();
        List<RequestTask> ended = new List<RequestTask>();
        string shown = null;

        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                Select(form, vault);
                Ui.Answer(Ui.MessageBoxForm, Close(errors), Close(errors));
                Ui.Answer(typeof(TextEntryForm), delegate(Form editor)
                {
                    shown = Ui.Field<Label>(editor, "vaultLabel").Text;
                    Ui.Field<Display>(editor, "pool").JobCompleted += delegate(RequestTask task) { ended.Add(task); };
                    Ui.When(() => errors.Count == 1, delegate
                    {
                        Ui.Field<TextBox>(editor, "descriptionTextBox").Text = "{ }";
                        Ui.Field<Button>(editor, "saveButton").PerformClick();
                    });
                    Ui.When(() => errors.Count == 2, editor.Close);
                });
                Ui.MenuEntry(form, "Description...").PerformClick();
                form.Close();
            });
        });

        Assert.StartsWith("photos ", shown);
        SaveRequest save = ended.OfType<SaveRequest>().Single();
        Assert.Same(vault, save.Target);
        Assert.Equal(typeof(UriFormatException).FullName, save.Label);
        Assert.Contains(save.Status, errors[1]);
    }

    [Fact]
    public void TheOptionsSaveTheRetryCountAndProxyWhichTheNextStartReadsAndItsRequestsUse()
    {
        ProxyStore.Selected = Accounts.StoreWithVault("options", "photos", "us-east-1");
        // In the dialog's range (the other tests wait for no retry).
        AppConfig.DefaultEntry.retryDelay.IntValue = 1;
        AppConfig.DefaultEntry.instanceMetadataUrl.StringValue = "http://192.0.2.1/latest/meta-data/iam/security-credentials/";
        TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        try
        {
            Ui.Run(delegate
            {
                Ui.Show(new MainForm(), delegate(Form form)
                {
                    Ui.Answer(typeof(SettingsForm2), delegate(Form options)
                    {
                        // From the window's own loop, once the window is up.
                        Ui.When(() => true, delegate
                        {
                            Ui.Field<NumericUpDown>(options, "nmb_MaxNumRetriesUpload").Value = 1;
                            Ui.Field<ComboBox>(options, "cmb_ProxyMode").SelectedIndex = 2;
                            Ui.Field<TextBox>(options, "tb_ProxyHost").Text = "127.0.0.1";
                            Ui.Field<NumericUpDown>(options, "nmb_ProxyPort").Value = ((IPEndPoint)proxy.LocalEndpoint).Port;
                            Ui.Field<Button>(options, "btn_Ok").PerformClick();
                        });
                    });
                    Ui.MenuEntry(form, "Options...").PerformClick();
                    form.Close();
                });
            });
            // As at the next start: the settings are read from their file again.
            typeof(AppConfig).GetField("defaultEntry", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Activator.CreateInstance(typeof(AppConfig), true));

            VaultLookupJob lookup = new VaultLookupJob(Vault("photos"));
            Display.ExecuteTask(lookup);
            string asked = null;
            Thread serving = new Thread(delegate()
            {
                using (TcpClient client = proxy.AcceptTcpClient())
                {
                    asked = new StreamReader(client.GetStream()).ReadLine();
                }
            });
            serving.Start();
            // The storage requests end at their hidden address before the proxy is handed to them;
            // the instance-role account's request to the metadata service goes through it.
            Assert.Null(GlacierAccount.Create(glacier_ui.AccountType.GlacierViaIAMRole).AccessKey);
            serving.Join(5000);

            Assert.Equal(1, lookup.RetryCount);
            Assert.Equal(2, lookup.Attempt);
            Assert.Equal("GET " + AppConfig.DefaultEntry.instanceMetadataUrl.StringValue + " HTTP/1.1", asked);
        }
        finally
        {
            proxy.Stop();
            AppConfig.DefaultEntry.proxyMode.IntValue = 0;
            AppConfig.DefaultEntry.retryCount.IntValue = 3;
            AppConfig.DefaultEntry.retryDelay.IntValue = 0;
            AppConfig.DefaultEntry.WriteToDisk();
        }
    }

    private static PageModel Vault(string name)
    {
        PageModel vault = new PageModel("us-east-1");
        vault.SecondValue = name;
        return vault;
    }

    /// <summary>
    /// Selects the vault in the main window's tree, which makes it the current selection.
    /// </summary>
    private static void Select(Form main, PageModel vault)
    {
        VaultTreeView tree = Ui.Field<VaultTreeView>(main, "vaultTree");
        tree.RefreshItems(tree.Nodes[0].Name, new PageModel[] { vault }, null);
        tree.SelectedNode = tree.Nodes[0].Nodes[0];
    }


    /// <summary>
    /// Answers a message box: keeps its text and closes it.
    /// </summary>
    private static Action<Form> Close(List<string> texts)
    {
        return delegate(Form box)
        {
            texts.Add(Ui.Field<string>(box, "msgbox_text"));
            box.DialogResult = DialogResult.OK;
        };
    }


}
