using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Tools: the compare-and-sync form with its sync options, and the duplicate finder.
/// </summary>
public class CompareTests
{

    /// <summary>
    /// The rows the grid shows below its top row: name, and the state flags the state column paints.
    /// </summary>
    private static string[] Rows(ObjectTree grid)
    {
        return grid.Nodes.Single().Nodes.Select(row => ((RecordTreeNode)row).Record).Select(node => node.Name + (node.IsMarked ? " gone" : node.IsComplete ? " to upload" : " kept")).ToArray();
    }

    [Fact]
    public void CompareShowsTheChangedFileAndWithTheOptionTheGoneOneWhileSyncStaysBehindTheLicence()
    {
        GlacierAccount account = Accounts.StoreWithVault("compare", "photos", "us-east-1");
        ProxyStore.Selected = account;
        TaskContext vault = new TaskContext("us-east-1", "photos");
        // The folder holds three files, but with the hidden strings as placeholders the scan lists
        // only an entry named "s22292", reading it as "s56919" (see SyncToolTests): the folder
        // shows one file, "s56919", so it can't show a new file beside the changed one.
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "s22292"), "listed");
        File.WriteAllText(Path.Combine(folder, "s56919"), "read");
        File.WriteAllText(Path.Combine(folder, "other.txt"), "not listed");
        Catalog inventory = new Catalog();
        CatalogEntry older = new CatalogEntry("id-changed", new FileRecord("s56919", new DateTime(2026, 1, 2, 3, 4, 15)));
        older.Size = 99;
        inventory.Add(older);
        inventory.Add(new CatalogEntry("id-gone", new FileRecord("gone.txt", new DateTime(2026, 1, 2, 3, 4, 15))));
        FileCache.Save("compare", vault, inventory);
        AppSettings.Instance.Culture = new Options();
        string[] first = null, changed = null, removed = null;
        bool removedBefore = true;
        string refusal = null;

        Ui.Run(delegate
        {
            Ui.Show(new ProfileEditForm(vault, string.Empty, folder), delegate(Form form)
            {
                ObjectTree grid = Ui.Find<ObjectTree>(form);
                ToolStripButton upload = Ui.Field<ToolStripButton>(form, "uploadButton");
                Ui.When(() => upload.Enabled, delegate
                {
                    first = Rows(grid);
                    removedBefore = Ui.Field<ToolStripButton>(form, "removedButton").Enabled && Ui.Field<TreeNode2>(form, "removedNodes").HasChildren;
                    // The options, from the form's link: gone files too.
                    Ui.Answer(typeof(OptionsDialog), delegate(Form dialog)
                    {
                        Ui.Field<CheckBox>(dialog, "visibleCheckBox").Checked = true;
                        Ui.Field<Button>(dialog, "okButton").PerformClick();
                    });
                    Ui.Field<LinkLabelHost>(form, "optionsLink").PerformClick();
                    Ui.Field<ToolStripButton>(form, "scanButton").PerformClick();
                    Ui.When(() => upload.Enabled, delegate
                    {
                        Ui.Field<ToolStripButton>(form, "changedButton").PerformClick();
                        changed = Rows(grid);
                        Ui.Field<ToolStripButton>(form, "removedButton").PerformClick();
                        removed = Rows(grid);
                        Ui.Answer(Ui.MessageBoxForm, delegate(Form box)
                        {
                            refusal = Ui.Field<string>(box, "msgbox_text");
                            box.DialogResult = DialogResult.No;
                        });
                        upload.PerformClick();
                        form.Close();
                    });
                });
            });
        });

        Assert.Equal(new[] { "s56919 to upload" }, first);
        Assert.False(removedBefore);
        Assert.Equal(new[] { "s56919 to upload" }, changed);
        Assert.Equal(new[] { "gone.txt gone" }, removed);
        Assert.True(AppSettings.Instance.Culture.Visible);
        // Without a licence the sync hands nothing on: it shows the licence's message instead.
        Assert.Contains(StringTable2.a(20260), refusal);
    }

    [Fact]
    public void TheDuplicateFinderFromTheMenuListsTwoArchivesOfOneHashAndDeletesTheChosenOne()
    {
        GlacierAccount account = Accounts.StoreWithVault("duplicates", "photos", "us-east-1");
        ProxyStore.Selected = account;
        PageModel vault = new PageModel("us-east-1");
        vault.SecondValue = "photos";
        Catalog inventory = new Catalog();
        foreach (string[] archive in new[] { new[] { "id-1", "a.jpg", "hash" }, new[] { "id-2", "copy of a.jpg", "hash" }, new[] { "id-3", "b.jpg", "other" } })
        {
            CatalogEntry entry = new CatalogEntry(archive[0], new FileRecord(archive[1], new DateTime(2026, 1, 2, 3, 4, 15)));
            entry.Size = 1000;
            entry.Tag = archive[2];
            inventory.Add(entry);
        }
        FileCache.Save("duplicates", vault, inventory);
        string[] listed = null;
        List<string> failedDeletes = new List<string>();
        ManualResetEvent deleted = new ManualResetEvent(false);
        AppController.TaskHandler failed = task => { lock (failedDeletes) failedDeletes.Add(((GroupItem)task).ArchiveId); };
        AppController.PlainAction done = delegate { deleted.Set(); };
        AppController.TaskChanged += failed;
        AppController.resetHandler += done;

        try
        {
            Ui.Run(delegate
            {
                Ui.Show(new MainForm(), delegate(Form form)
                {
                    VaultTreeView tree = Ui.Find<VaultTreeView>(form);
                    tree.RefreshItems(tree.Nodes[0].Name, new PageModel[] { vault }, null);
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    // With no group left after the delete, the finder says so and closes; the main
                    // window shows the delete's failure.
                    Action<Form> ok = box => box.DialogResult = DialogResult.OK;
                    Ui.Answer(Ui.MessageBoxForm, ok, ok);
                    Ui.Answer(typeof(DuplicateFinderForm), delegate(Form finder)
                    {
                        listed = Ui.Find<ListView>(finder).Items.Cast<ListViewItem>().Select(item => item.Text + (item.Tag == null ? "" : " " + item.SubItems[1].Text + (item.Selected ? " chosen" : ""))).ToArray();
                        Ui.Field<ToolStripButton>(finder, "hideButton").PerformClick();
                    });
                    ToolStripMenuItem tools = form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().Single(group => group.Text == "Tools");
                    tools.DropDownItems.Cast<ToolStripItem>().Single(item => item.Text == "Find duplicates...").PerformClick();
                    form.Close();
                });
            });
            Assert.True(deleted.WaitOne(60000));
        }
        finally
        {
            AppController.TaskChanged -= failed;
            AppController.resetHandler -= done;
        }

        Assert.Equal(new[] { "hash", "a.jpg 1000 chosen", "copy of a.jpg 1000" }, listed);
        // The delete of the chosen archive went to the controller; without the service it fails.
        Assert.Equal(new[] { "id-1" }, failedDeletes);
    }
}
