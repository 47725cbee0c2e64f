using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The vault-folder browser, opened from the sync-profile dialog, and the sync-profile list,
/// opened from the main window's Tools menu.
/// </summary>
public class BrowseTests
{
    /// <summary>
    /// Clicks a button of the form once it is enabled (the lists enable theirs a moment after the
    /// selection changes).
    /// </summary>
    private static void Click(Form form, string button)
    {
        Button target = Ui.Field<Button>(form, button);
        for (int i = 0; i < 100 && !target.Enabled; i++)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        target.PerformClick();
    }

    [Fact]
    public void TheProfileDialogsBrowseButtonListsTheRegionsTheVaultFetchEndsInTheRequestErrorAndThePickedRegionComesBack()
    {
        GlacierAccount account = Accounts.StoreWithVault("browse", "vault1", "us-east-1");
        ProxyStore.Selected = account;
        // A second between retries, so that the fetch the browser starts as it opens fails once it is on screen.
        AppConfig.DefaultEntry.retryDelay.IntValue = 1;
        List<string> regions = new List<string>();
        int defaultRegionChildren = -1;
        string error = null, picked = null;

        Ui.Run(delegate
        {
            Ui.Show(new SettingsForm3(null), delegate(Form edit)
            {
                Ui.Answer(typeof(EntryBrowserForm), delegate(Form browser)
                {
                    TreeView tree = Ui.Field<TreeView>(browser, "treeView");
                    System.Windows.Forms.Timer poll = new System.Windows.Forms.Timer();
                    poll.Interval = 100;
                    poll.Tick += delegate
                    {
                        foreach (Form open in Application.OpenForms)
                        {
                            if (Ui.MessageBoxForm.IsInstanceOfType(open) && error == null)
                            {
                                error = Ui.Field<string>(open, "msgbox_text");
                                open.DialogResult = DialogResult.OK;
                                return;
                            }
                        }
                        if (error == null || !tree.Enabled)
                        {
                            return;
                        }
                        poll.Stop();
                        foreach (TreeNode region in tree.Nodes)
                        {
                            regions.Add(region.Text);
                        }
                        defaultRegionChildren = tree.Nodes[0].Nodes.Count;
                        tree.SelectedNode = tree.Nodes[3];
                        Click(browser, "okButton");
                    };
                    poll.Start();
                });
                Click(edit, "bBrowseEntry");
                picked = ((SettingsForm3)edit).ConnectionSettings.Host;
                edit.Close();
            });
        });
        AppConfig.DefaultEntry.retryDelay.IntValue = 0;

        Assert.Equal(account.RegionNames, regions);
        // The account's default region was opened and its vaults asked for: the request failed,
        // its node is left empty and the error shown (its text is the hidden format's placeholder).
        Assert.Equal(0, defaultRegionChildren);
        Assert.Equal(glacier_ui.Properties.Resources.fk + glacier_ui.Properties.Resources.fv, error);
        Assert.Equal(account.GetGlacierRegionCode(regions[3]), picked);
    }

    [Fact]
    public void TheToolsMenuOpensTheProfileListWhoseAddEditAndRemoveAreSavedButAFreshLoadStopsAtTheHiddenProfileFormat()
    {
        Accounts.StoreWithVault("profiles", "vault1", "us-east-1");
        string file = Path.Combine(PersistentSettings.SettingsFolder, "filepolicies.xml");
        Action<Form> add = delegate(Form edit)
        {
            ((SettingsForm3)edit).ConnectionSettings = new ServerProfile(true, "us-east-1", "vault1", "*.txt", Ionic.Zlib.CompressionLevel.Level6, null);
            Click(edit, "bOK");
        };
        Action<Form> change = delegate(Form edit)
        {
            ServerProfile profile = ((SettingsForm3)edit).ConnectionSettings;
            profile.UserName = "vault2";
            profile.RemotePath = "key";
            ((SettingsForm3)edit).ConnectionSettings = profile;
            Click(edit, "bOK");
        };
        ServerProfile[] saved = null;

        try
        {
            Ui.Run(delegate
            {
                Ui.Show(new MainForm(), delegate(Form form)
                {
                    Ui.Answer(typeof(SettingsForm3), add, add, change);
                    Ui.Answer(typeof(ItemListForm), delegate(Form list)
                    {
                        ListView rows = Ui.Field<ListView>(list, "listView_");
                        Click(list, "addButton_");
                        Click(list, "addButton_");
                        rows.Items[0].Selected = true;
                        Click(list, "editButton_");
                        rows.Items[0].Selected = false;
                        rows.Items[1].Selected = true;
                        Click(list, "deleteButton_");
                        Click(list, "okButton_");
                    });
                    Ui.MenuEntry(form, "Sync profiles...").PerformClick();
                    form.Close();
                });
            });
            saved = CompressionRules.Load();
            // A fresh load, as at the next start: the file is read again.
            typeof(CompressionRules).GetField("cached_policies", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            // The profile's XML is written through the hidden format strings, so the file holds their
            // placeholders, not the profile, and reading it back finds no profile element.
            Assert.DoesNotContain("vault2", File.ReadAllText(file));
            Assert.Throws<NullReferenceException>(delegate { CompressionRules.Load(); });
        }
        finally
        {
            CompressionRules.Save(new ServerProfile[0]);
        }
        ServerProfile kept = Assert.Single(saved);
        Assert.Equal("us-east-1", kept.Host);
        Assert.Equal("vault2", kept.UserName);
        Assert.Equal("*.txt", kept.Password);
        Assert.Equal("key", kept.RemotePath);
        Assert.Equal(Ionic.Zlib.CompressionLevel.Level6, kept.Compression);
    }
}
