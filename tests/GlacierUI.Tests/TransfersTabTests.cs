using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class TransfersTabTests
{
    /// <summary>
    /// What a new process starts without: the transfer list's tasks, rows, view, menu, refresh
    /// timer (a window timer ticks on the thread that started it) and the tabs it reports to, and
    /// the job queues (new queues report their tasks to the list attached then).
    /// </summary>
    private static void Restart()
    {
        BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
        Type controller = typeof(TransferListController);
        ((IDictionary)controller.GetField("mTasks", statics).GetValue(null)).Clear();
        ((IDictionary)controller.GetField("mItemMap", statics).GetValue(null)).Clear();
        controller.GetField("mFilterMode", statics).SetValue(null, 0);
        controller.GetField("mContextMenu", statics).SetValue(null, new ContextMenuStrip());
        controller.GetField("mRefreshTimer", statics).SetValue(null, new Timer());
        controller.GetField("ItemsUpdated", statics).SetValue(null, null);
        controller.GetField("ViewChanged", statics).SetValue(null, null);
        typeof(EventHub).GetField("instance", statics).SetValue(null, null);
    }

    /// <summary>
    /// Queues, through the program's jobs, an upload of a local file and a retrieval of an archive;
    /// both fail, as every storage request does here. Returns the vault.
    /// </summary>
    private static PageModel QueueUploadAndRetrieval(string file)
    {
        PageModel vault = new PageModel("us-east-1");
        vault.SecondValue = "vault1";
        AppController.Upload(vault, string.Empty, new string[] { file }, new Catalog());
        CatalogEntry archive = new CatalogEntry("id-a", new FileRecord("alpha.txt", DateTime.Now));
        archive.Size = 100;
        AppController.ProcessBatch(vault, new CatalogEntry[] { archive }, Path.GetTempPath(), 0);
        return vault;
    }

    /// <summary>
    /// The list's rows, as their tasks and the states they stand in now.
    /// </summary>
    private static Dictionary<RequestTask, int> Rows(ListView list)
    {
        Dictionary<RequestTask, int> rows = new Dictionary<RequestTask, int>();
        foreach (DownloadListItem row in list.Items)
        {
            rows.Add(row.Download, row.Download.State);
        }
        return rows;
    }

    /// <summary>
    /// Runs the step once the list counts the tasks of the given types among the failed ones and
    /// the window's message about the failed upload has been shown and closed.
    /// </summary>
    private static void WhenFailed(Action step, params Type[] types)
    {
        bool answered = false;
        Timer poll = new Timer();
        poll.Interval = 200;
        poll.Tick += delegate
        {
            foreach (Form form in Application.OpenForms)
            {
                if (Ui.MessageBoxForm.IsInstanceOfType(form))
                {
                    form.Close();
                    answered = true;
                    return;
                }
            }
            foreach (Type type in types)
            {
                RequestTask[] tasks = TransferListController.GetItemsOfType(type);
                if (tasks.Length == 0 || 6 != tasks[0].State)
                {
                    return;
                }
            }
            if (answered && TransferListController.pausedCount >= types.Length)
            {
                poll.Stop();
                step();
            }
        };
        poll.Start();
    }

    private static void ClickMenu(ListView list, int item, Type selected)
    {
        foreach (DownloadListItem row in list.Items)
        {
            row.Selected = selected.IsInstanceOfType(row.Download);
        }
        list.ContextMenuStrip.Show(list, 5, 5);
        list.ContextMenuStrip.Items[item].PerformClick();
        list.ContextMenuStrip.Close();
    }

    [Fact]
    public void TheTransfersTabFiltersItsTasksAndItsButtonsAndMenuActOnThem()
    {
        Restart();
        ProxyStore.Selected = Accounts.StoreWithVault("transfers", "vault1", "us-east-1");
        string file = Path.Combine(Path.GetTempPath(), "transfers-tab.txt");
        File.WriteAllText(file, "data");
        Dictionary<RequestTask, int> running = null, failed = null, paused = null, toggled = null, removed = null;
        int[] resumed = null;
        int failedCount = -1, left = -1;
        bool highlighted = false;
        TabPage shown = null;
        RequestTask upload = null, retrieval = null, wait = null;

        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                TaskListPage page = Ui.Find<TaskListPage>(form);
                ListView list = Ui.Find<BufferedListView>(page);
                ToolStrip bar = Ui.Find<ToolStrip>(page);
                PageModel vault = QueueUploadAndRetrieval(file);
                // A started retrieval job is waited for by a task whose job the menu can show.
                ItemInfo job = new ItemInfo();
                job.Kind = 1;
                CacheWriter.WriteContext(vault, job);
                WhenFailed(delegate
                {
                    upload = TransferListController.GetItemsOfType(typeof(FileUploadTask))[0];
                    retrieval = TransferListController.GetItemsOfType(typeof(ThrottledUpload))[0];
                    wait = TransferListController.GetItemsOfType(typeof(SyncTask))[0];
                    highlighted = bar.Items[3].BackColor != System.Drawing.SystemColors.Control;
                    bar.Items[0].PerformClick();
                    running = Rows(list);
                    bar.Items[3].PerformClick();
                    failed = Rows(list);
                    failedCount = TransferListController.pausedCount;
                    ClickMenu(list, 12, typeof(SyncTask));
                    shown = ((TabControl)page.Parent).SelectedTab;
                    // Stop all, then the view of every task.
                    bar.Items[8].PerformClick();
                    bar.Items[4].PerformClick();
                    paused = Rows(list);
                    ClickMenu(list, 0, typeof(FileUploadTask));
                    toggled = Rows(list);
                    ClickMenu(list, 1, typeof(FileUploadTask));
                    removed = Rows(list);
                    // Resume all (the timer refills the list), then clear.
                    bar.Items[9].PerformClick();
                    resumed = new int[] { retrieval.State, wait.State };
                    bar.Items[7].PerformClick();
                    left = TransferListController.processedCount + list.Items.Count;
                    form.Close();
                }, typeof(FileUploadTask), typeof(ThrottledUpload), typeof(SyncTask));
            });
        });

        Assert.True(highlighted);
        Assert.Empty(running);
        Assert.Subset(new HashSet<RequestTask>(failed.Keys), new HashSet<RequestTask> { upload, retrieval, wait });
        Assert.All(failed.Values, delegate(int state) { Assert.Equal(6, state); });
        Assert.Equal(failed.Count, failedCount);
        Assert.IsType<CacheTabPage>(shown);
        Assert.All(paused.Values, delegate(int state) { Assert.Equal(3, state); });
        // The menu resumed the selected upload to the state it was paused in; the others stay paused.
        Assert.Equal(6, toggled[upload]);
        Assert.Equal(3, toggled[wait]);
        Assert.False(removed.ContainsKey(upload));
        Assert.Equal(new int[] { 6, 6 }, resumed);
        Assert.Equal(0, left);
        Assert.Equal(5, retrieval.State);
    }

    [Fact]
    public void ClosingTheMainWindowSavesTheTransferQueueOneEntryATask()
    {
        Restart();
        string queue = Path.Combine(PersistentSettings.DataDirectory, StringTable.a(40457));
        ProxyStore.Selected = Accounts.StoreWithVault("queue-file", "vault1", "us-east-1");
        string file = Path.Combine(Path.GetTempPath(), "queue-file.txt");
        File.WriteAllText(file, "data");

        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                QueueUploadAndRetrieval(file);
                // The list also saves itself on its timer: only the exit can write the file now.
                WhenFailed(delegate { File.Delete(queue); form.Close(); }, typeof(FileUploadTask), typeof(ThrottledUpload));
            });
        });

        // The file's markup is hidden (placeholders), so it is read for the tasks' own values:
        // the failed upload and the retrieval, each one entry. Reading it back at the next start
        // ends where the hidden markup leaves no XML.
        string saved = File.ReadAllText(queue);
        Assert.Equal(3, saved.Split(new string[] { StringTable.a(40667) }, StringSplitOptions.None).Length);
        Assert.Contains(file, saved);
    }
}
