using System;
using System.ComponentModel;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The main window's log and properties tabs, through their own menus and MainForm's wiring.
/// </summary>
public class TabsTests
{
    /// <summary>
    /// Clicks the entry of the list's context menu after opening it, as the menu's items are
    /// enabled when it opens.
    /// </summary>
    private static void Click(ListView list, int index)
    {
        list.ContextMenuStrip.Show(list, 1, 1);
        list.ContextMenuStrip.Close();
        list.ContextMenuStrip.Items[index].PerformClick();
    }

    private static void After(int milliseconds, MethodInvoker step)
    {
        Timer wait = new Timer();
        wait.Interval = milliseconds;
        wait.Tick += delegate { wait.Stop(); step(); };
        wait.Start();
    }

    [Fact]
    public void TheLogTabsMenuCopiesSelectsAndClearsItsLinesWhileSaveAndOpenEndAtTheirHiddenStrings()
    {
        Accounts.StoreWithVault("log-menu", "vault1", "us-east-1");
        string all = null, copiedAll = null, copiedSelected = null, firstLine = null;
        int shown = 0, selected = 0, cleared = -1;
        bool locked = false;
        Exception save = null, open = null;

        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                LogTabPage tab = Ui.Find<LogTabPage>(form);
                ListView list = Ui.Find<ListView>(tab);
                Log.ErrorLog.Write("first");
                Log.ErrorLog.Write("second");
                After(3000, delegate
                {
                    shown = list.Items.Count;
                    all = tab.GetAllText();
                    firstLine = list.Items[0].Text;
                    // Entries: 0 clear, 2 copy all, 3 copy selected, 5 save, 6 select all,
                    // 8 scroll lock, 10 open the log file.
                    list.Items[0].Selected = true;
                    Click(list, 3);
                    copiedSelected = Clipboard.GetText();
                    Click(list, 2);
                    copiedAll = Clipboard.GetText();
                    Click(list, 6);
                    selected = list.SelectedItems.Count;
                    Click(list, 8);
                    locked = ((ToolStripMenuItem)list.ContextMenuStrip.Items[8]).Checked;
                    save = Xunit.Record.Exception(delegate { Click(list, 5); });
                    open = Xunit.Record.Exception(delegate { Click(list, 10); });
                    Click(list, 0);
                    cleared = list.Items.Count;
                    form.Close();
                });
            });
        });

        Assert.True(shown >= 2);
        Assert.Equal(firstLine + Environment.NewLine, copiedSelected);
        Assert.Equal(all, copiedAll);
        Assert.Equal(shown, selected);
        Assert.True(locked);
        // The save dialog's filter and the opener's program name are hidden strings.
        Assert.IsType<ArgumentException>(save);
        Assert.IsType<Win32Exception>(open);
        Assert.Equal(0, cleared);
    }

    [Fact]
    public void ThePropertiesTabShowsTheVaultItsFetchErrorTheSelectionAndAnOpenedJobAndCopiesRows()
    {
        ProxyStore.Selected = Accounts.StoreWithVault("properties", "photos", "us-east-1");
        PageModel vault = new PageModel("us-east-1");
        vault.SecondValue = "photos";
        Catalog inventory = new Catalog();
        inventory.Add(new CatalogEntry("id-a", new FileRecord("alpha.txt", new DateTime(2026, 1, 2, 3, 4, 15))));
        FileCache.Save("properties", vault, inventory);
        ItemInfo job = new ItemInfo();
        job.JobId = "job-1";
        string vaultName = null, fetched = null, archive = null, copied = null, jobDescription = null;
        bool jobShown = false;

        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                CacheTabPage tab = Ui.Find<CacheTabPage>(form);
                ListView rows = Ui.Find<ListView>(tab);
                ((TabControl)tab.Parent).SelectedTab = tab;
                VaultTreeView tree = Ui.Find<VaultTreeView>(form);
                tree.RefreshItems(tree.Nodes[0].Name, new PageModel[] { vault }, null);
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                vaultName = rows.Items[0].SubItems[1].Text;
                // A started inventory job: its task waits in the transfers list.
                CacheWriter.WriteContext(vault, job);
                After(3000, delegate
                {
                    // The job count the tab's fetch task asks the service for.
                    fetched = rows.Items[rows.Items.Count - 1].SubItems[1].Text;
                    Ui.Find<FileListView>(form).SelectAll();
                    archive = rows.Items[1].SubItems[1].Text;
                    rows.Items[0].Selected = true;
                    rows.Items[1].Selected = true;
                    Click(rows, 0);
                    copied = Clipboard.GetText();

                    TaskListPage transfers = Ui.Find<TaskListPage>(form);
                    ListView tasks = Ui.Find<BufferedListView>(transfers);
                    ((TabControl)tab.Parent).SelectedTab = transfers;
                    // The failed-tasks button: the job's task has failed on its request.
                    Ui.Find<ToolStrip>(transfers).Items[4].PerformClick();
                    foreach (DownloadListItem item in tasks.Items)
                    {
                        item.Selected = item.Download is SyncTask;
                    }
                    Click(tasks, tasks.ContextMenuStrip.Items.Count - 1);
                    jobShown = ((TabControl)tab.Parent).SelectedTab == tab;
                    jobDescription = rows.Items.Find(StringTable.Get(32376), false)[0].SubItems[1].Text;
                    form.Close();
                });
            });
        });

        Assert.Equal("photos", vaultName);
        Assert.Contains("UriFormatException", fetched);
        Assert.Equal("alpha.txt", archive);
        Assert.Equal(StringTable.Get(28584) + " = id-a\r\n" + StringTable.Get(28594) + " = alpha.txt", copied);
        Assert.True(jobShown);
        Assert.Equal("job-1", jobDescription);
    }
}
