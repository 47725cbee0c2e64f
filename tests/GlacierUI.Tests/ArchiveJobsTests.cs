using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The archive jobs of the main window's action bar: download (retrieve) and delete the selected
/// archives. Every storage request ends in the error of its hidden address.
/// </summary>
public class ArchiveJobsTests
{
    /// <summary>
    /// Stores the account's vault with a cached inventory of the given archive ids, opens the main
    /// window on it, selects every archive through the Archives menu, runs the step, and closes the
    /// window once done holds (or after 20 seconds).
    /// </summary>
    private static PageModel RunOnSelectedArchives(string account, string[] ids, Action<Form> step, Func<Form, bool> done)
    {
        ProxyStore.Selected = Accounts.StoreWithVault(account, "photos", "us-east-1");
        PageModel vault = new PageModel("us-east-1");
        vault.SecondValue = "photos";
        Catalog inventory = new Catalog();
        foreach (string id in ids)
        {
            inventory.Add(new CatalogEntry(id, new FileRecord(id + ".txt", new DateTime(2026, 1, 2, 3, 4, 15))) { Size = 10 });
        }
        FileCache.Save(account, vault, inventory);
        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                VaultTreeView tree = Ui.Find<VaultTreeView>(form);
                tree.RefreshItems(tree.Nodes[0].Name, new PageModel[] { vault }, null);
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                ToolStripMenuItem archives = (ToolStripMenuItem)form.MainMenuStrip.Items[2];
                foreach (ToolStripItem item in archives.DropDownItems)
                {
                    if (item.Text == "Select all")
                    {
                        item.PerformClick();
                    }
                }
                step(form);
                Timer wait = new Timer();
                wait.Interval = 200;
                int ticks = 0;
                wait.Tick += delegate
                {
                    if (done(form) || ++ticks > 100)
                    {
                        wait.Stop();
                        form.Close();
                    }
                };
                wait.Start();
            });
        });
        return vault;
    }

    /// <summary>
    /// The transfer list's tasks of the type for the given archives, failed with the given error.
    /// </summary>
    private static int CountFailed(Type type, string error, params string[] ids)
    {
        int count = 0;
        foreach (RequestTask task in TransferListController.GetItemsOfType(type))
        {
            string id = task is GroupItem ? ((GroupItem)task).ArchiveId : ((ThrottledUpload)task).Context.m;
            if (Array.IndexOf(ids, id) >= 0 && 6 == task.State && error == task.RequestLabel)
            {
                count++;
            }
        }
        return count;
    }

    [Fact]
    public void DownloadAsksTheRetrievalLimitThenEachArchivesRetrievalRequestFailsInTheTransfersAndLogTabs()
    {
        string folder = Path.Combine(Path.GetTempPath(), "retrieved");
        string[] ids = { "retrieve-a", "retrieve-b" };
        long limit = -1;
        int logLength = 0;
        List<string> targets = new List<string>();
        bool ended = false;
        AppController.PlainAction onEnd = delegate { ended = true; };

        RunOnSelectedArchives("download", ids, delegate(Form form)
        {
            logLength = Ui.Find<LogTabPage>(form).GetAllText().Length;
            Ui.Answer(typeof(SettingsForm4), delegate(Form dialog) { limit = ((SettingsForm4)dialog).LimitBytes; dialog.DialogResult = DialogResult.OK; });
            // The folder picker can't open on this system (it reaches into types named by hidden
            // strings), so the job goes on from the controller's call after the picker.
            try
            {
                Ui.Find<BottomToolStrip>(form).Items[1].PerformClick();
            }
            catch (NullReferenceException)
            {
            }
            // A folder's entry among the archives is skipped, and the batch's end is still reported.
            List<CatalogItem> items = new List<CatalogItem>(AppSelection.SelectedItems);
            items.Add(new CatalogEntry("retrieve-folder", new FileRecord("folder\\", new DateTime(2026, 1, 2, 3, 4, 15))));
            AppController.IdleHandler += onEnd;
            AppController.ProcessBatch(AppSelection.Context, items.ToArray(), folder, limit);
        }, delegate(Form form)
        {
            return ended && 2 == CountFailed(typeof(ThrottledUpload), "System.UriFormatException", ids) && Ui.Find<LogTabPage>(form).GetAllText().Length > logLength;
        });
        AppController.IdleHandler -= onEnd;

        foreach (RequestTask task in TransferListController.GetItemsOfType(typeof(ThrottledUpload)))
        {
            targets.Add(((ThrottledUpload)task).Context.k.Payload);
        }
        Assert.True(ended);
        Assert.Equal(0L, limit);
        Assert.Equal(2, CountFailed(typeof(ThrottledUpload), "System.UriFormatException", ids));
        Assert.Contains(Path.Combine(folder, "retrieve-a.txt"), targets);
        Assert.Contains(Path.Combine(folder, "retrieve-b.txt"), targets);
    }

    [Fact]
    public void DeleteAsksThenTheFailedDeleteIsShownAndTheCachedInventoryIsSavedWithTheArchiveKept()
    {
        List<string> boxes = new List<string>();
        string cache = null;

        PageModel vault = RunOnSelectedArchives("delete", new string[] { "delete-a" }, delegate(Form form)
        {
            // The batch's end saves the inventory again; the copy read at selection goes first.
            cache = FileCache.GetFilePath("delete", AppSelection.Context);
            File.Delete(cache);
            Action<Form> answer = delegate(Form box) { boxes.Add(Ui.Field<string>(box, "msgbox_text")); box.DialogResult = DialogResult.Yes; };
            Ui.Answer(Ui.MessageBoxForm, answer, answer);
            Ui.Find<BottomToolStrip>(form).Items[2].PerformClick();
        }, delegate(Form form)
        {
            return 2 == boxes.Count && File.Exists(cache);
        });

        // The confirmation names the archive; the request's error comes in the error message.
        Assert.Equal(new string[] { "s13385", "s14228" }, boxes);
        Assert.Equal(1, CountFailed(typeof(GroupItem), "System.UriFormatException", "delete-a"));
        Assert.Equal("delete-a", FileCache.Load("delete", vault).Items[0].Name);
    }
}
