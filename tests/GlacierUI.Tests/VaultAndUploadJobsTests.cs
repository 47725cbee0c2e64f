using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The vault jobs and the upload jobs, started from the main window's vault tool strip, menu,
/// action bar and archive list. Without the storage service every request ends in its error.
/// </summary>
public class VaultAndUploadJobsTests
{

    /// <summary>
    /// Answers the given number of message boxes with the answer, keeping their texts.
    /// </summary>
    private static List<string> AnswerBoxes(int count, DialogResult answer)
    {
        List<string> texts = new List<string>();
        Action<Form>[] answers = new Action<Form>[count];
        for (int i = 0; i < count; i++)
        {
            answers[i] = delegate(Form box) { lock (texts) texts.Add(Ui.Field<string>(box, "msgbox_text")); box.DialogResult = answer; };
        }
        Ui.Answer(Ui.MessageBoxForm, answers);
        return texts;
    }

    /// <summary>
    /// Keeps the window's messages going until the condition holds (at most 20 seconds).
    /// </summary>
    private static void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 400 && !done(); i++)
        {
            Application.DoEvents();
            Thread.Sleep(50);
        }
    }

    /// <summary>
    /// The tasks of the given type that the transfers list holds for the vault.
    /// </summary>
    private static List<T> Transfers<T>(string vault) where T : RequestTask
    {
        List<T> tasks = new List<T>();
        foreach (RequestTask task in TransferListController.GetItemsOfType(typeof(T)))
        {
            if (task.config.VaultName == vault)
            {
                tasks.Add((T)task);
            }
        }
        return tasks;
    }

    private static bool AllFailed<T>(List<T> tasks, int count) where T : RequestTask
    {
        return tasks.Count == count && tasks.TrueForAll(delegate(T task) { return 6 == task.Items; });
    }

    /// <summary>
    /// Shows the main window with the vault of a stored account selected, its cached inventory
    /// holding the given archives, and runs the step.
    /// </summary>
    private static void WithVault(string vaultName, string[] archives, Action<Form, PageModel> step)
    {
        ProxyStore.Selected = Accounts.StoreWithVault("jobs", vaultName, "us-east-1");
        PageModel vault = new PageModel("us-east-1");
        vault.SecondValue = vaultName;
        Catalog inventory = new Catalog();
        foreach (string archive in archives)
        {
            inventory.Add(new CatalogEntry("id-" + archive, new FileRecord(archive, new DateTime(2026, 1, 2, 3, 4, 15))));
        }
        FileCache.Save("jobs", vault, inventory);
        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                HandChannelsToTheTransfersList();
                VaultTreeView tree = Ui.Find<VaultTreeView>(form);
                // The start's reload of the current region ends first.
                WaitFor(delegate { return !HasPlaceholder(tree.Nodes); });
                tree.RefreshItems(tree.Nodes[0].Name, new PageModel[] { vault }, null);
                tree.SelectedNode = tree.Nodes[0];
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                step(form, vault);
                form.Close();
            });
        });
    }

    /// <summary>
    /// The program makes its job channels after its transfers list attaches, and the list takes
    /// the tasks of each channel made. In this process the console tools' Main may have made some
    /// before any window: they are handed to the list as the program would have them.
    /// </summary>
    private static void HandChannelsToTheTransfersList()
    {
        MethodInfo attach = typeof(TransferListController).GetMethod("clientCreatedHandler", BindingFlags.NonPublic | BindingFlags.Static);
        FieldInfo queued = typeof(Display).GetField("taskQueued", BindingFlags.NonPublic | BindingFlags.Instance);
        EventHub hub = EventHub.Instance;
        foreach (Display channel in new Display[] { hub.Default, hub.Fallback, hub.Backup, hub.Third, hub.Fourth, hub.Extra })
        {
            Delegate handlers = (Delegate)queued.GetValue(channel);
            if (handlers == null || Array.TrueForAll(handlers.GetInvocationList(), delegate(Delegate handler) { return handler.Method.Name != "OnTaskCreated"; }))
            {
                attach.Invoke(null, new object[] { channel });
            }
        }
    }

    private static bool HasPlaceholder(TreeNodeCollection nodes)
    {
        foreach (TreeNode node in nodes)
        {
            if (node.Tag is PlaceholderTag || HasPlaceholder(node.Nodes))
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// The tool strips leave their closed dialogs to the finalizer, which under Mono lets go of
    /// the owner the dialog took from the active window; once the test's main window is gone that
    /// fails on the finalizer's thread and ends the test run. The tests dispose them instead.
    /// </summary>
    private static readonly List<Form> dialogs = new List<Form>();

    private static void Dispose(Type type)
    {
        foreach (Form dialog in dialogs.ToArray())
        {
            if (type.IsInstanceOfType(dialog))
            {
                dialog.Dispose();
            }
        }
    }

    private static Form FindOpen(Type type)
    {
        foreach (Form form in Application.OpenForms)
        {
            if (type.IsInstanceOfType(form))
            {
                return form;
            }
        }
        return null;
    }

    [Fact]
    public void AnArchivesDescriptionGivesBackItsZipAndKeyOptions()
    {
        string id = new string('a', 32);
        FileRecord record = new FileRecord("a.txt", new DateTime(2026, 1, 2, 3, 4, 15), new ExpiryOptions(true, false, id, 5));

        ExpiryOptions options = FileRecord.Parse(record.Serialize()).Options;

        Assert.True(options.FirstFlag);
        Assert.False(options.SecondFlag);
        Assert.Equal(id, options.Id);
        Assert.Equal(5, options.Size);
    }

    [Fact]
    public void CreatingAVaultFromTheVaultToolStripRunsItsRequestToTheErrorWhichTheDialogShowsAndStaysOpenFor()
    {
        string shown = null, status = null;
        bool stillOpen = false;

        WithVault("create-vault", new string[0], delegate(Form form, PageModel vault)
        {
            Ui.Answer(typeof(ProfileForm), delegate(Form dialog) { dialogs.Add(dialog); Ui.Field<Button>(dialog, "createButton").PerformClick(); });
            Ui.Answer(Ui.MessageBoxForm, delegate(Form box)
            {
                Form dialog = FindOpen(typeof(ProfileForm));
                shown = Ui.Field<string>(box, "msgbox_text");
                status = Ui.Field<ToolStripStatusLabel>(dialog, "statusLabel").Text;
                stillOpen = dialog.Visible;
                box.DialogResult = DialogResult.OK;
                dialog.DialogResult = DialogResult.Cancel;
            });
            Ui.Find<ToolbarPanel>(form).Items[0].PerformClick();
            Dispose(typeof(ProfileForm));
        });

        // The create job's error, through the dialog's hidden error format.
        Assert.StartsWith("s23358", shown);
        Assert.Equal(shown, status);
        Assert.True(stillOpen);
    }

    [Fact]
    public void DeletingAVaultFromTheVaultToolStripAsksThenShowsTheRequestsErrorAndKeepsTheCachedInventory()
    {
        List<RemoveTask> deletes = null;
        List<string> boxes = null;

        WithVault("delete-vault", new string[] { "a.txt" }, delegate(Form form, PageModel vault)
        {
            boxes = AnswerBoxes(2, DialogResult.Yes);
            Ui.Find<ToolbarPanel>(form).Items[1].PerformClick();
            WaitFor(delegate { return boxes.Count == 2; });
            deletes = Transfers<RemoveTask>("delete-vault");
        });

        Assert.Equal(new string[] { "s13361", "s14228" }, boxes.ConvertAll(delegate(string text) { return text.Substring(0, 6); }));
        Assert.True(AllFailed(deletes, 1));
        Assert.Equal(typeof(UriFormatException).FullName, deletes[0].RequestLabel);
        Assert.True(File.Exists(FileCache.GetFilePath("jobs", new PageModel("us-east-1") { SecondValue = "delete-vault" })));
    }

    [Fact]
    public void DeletingAllArchivesSendsADeleteForEachCachedArchiveAndEmptiesTheCachedInventory()
    {
        List<AccountInfoFetch> deletes = null;
        List<string> boxes = null;
        Catalog cached = null;

        WithVault("empty-vault", new string[] { "a.txt", "b.txt" }, delegate(Form form, PageModel vault)
        {
            boxes = AnswerBoxes(1, DialogResult.Yes);
            Ui.MenuEntry(form, "Delete all archives...").PerformClick();
            WaitFor(delegate { deletes = Transfers<AccountInfoFetch>("empty-vault"); return AllFailed(deletes, 2) && FileCache.Load("jobs", vault).IsEmpty; });
            cached = FileCache.Load("jobs", vault);
        });

        Assert.StartsWith("s13807", boxes[0]);
        Assert.True(AllFailed(deletes, 2));
        Assert.Equal(new string[] { "id-a.txt", "id-b.txt" }, deletes.ConvertAll(delegate(AccountInfoFetch task) { return task.ArchiveId; }).ToArray());
        Assert.Empty(cached.Items);
    }

    [Fact]
    public void RequestingTheInventoryStartsTheVaultsInventoryJobWhoseRequestFails()
    {
        List<UploadStart> jobs = null;

        WithVault("inventory", new string[0], delegate(Form form, PageModel vault)
        {
            Ui.MenuEntry(form, "Request inventory...").PerformClick();
            WaitFor(delegate { jobs = Transfers<UploadStart>("inventory"); return AllFailed(jobs, 1); });
        });

        Assert.True(AllFailed(jobs, 1));
        Assert.Equal(typeof(UriFormatException).FullName, jobs[0].RequestLabel);
    }

    [Fact]
    public void ANewFolderFromTheActionBarSendsItsMarkerWhoseErrorLeavesTheDialogOpenAndTheInventoryAsItWas()
    {
        List<UploadProbe> probes = null;
        string status = null;
        bool stillOpen = false;
        int cachedArchives = -1;

        WithVault("new-folder", new string[] { "a.txt" }, delegate(Form form, PageModel vault)
        {
            Ui.Answer(typeof(PageCacheForm), delegate(Form dialog)
            {
                dialogs.Add(dialog);
                ((PageCacheForm)dialog).FolderName = "reports";
                dialog.AcceptButton.PerformClick();
                WaitFor(delegate { probes = Transfers<UploadProbe>("new-folder"); return AllFailed(probes, 1) && Ui.Field<Button>(dialog, "okButton").Enabled; });
                status = Ui.Field<Label>(dialog, "statusLabel").Text;
                stillOpen = dialog.Visible;
                dialog.DialogResult = DialogResult.Cancel;
            });
            Ui.Find<BottomToolStrip>(form).Items[3].PerformClick();
            Dispose(typeof(PageCacheForm));
            cachedArchives = FileCache.Load("jobs", vault).Items.Length;
        });

        Assert.True(AllFailed(probes, 1));
        Assert.StartsWith("reports", probes[0].ResponseInfo.Info.Text);
        Assert.Equal(probes[0].Status, status);
        Assert.True(stillOpen);
        Assert.Equal(1, cachedArchives);
    }

    [Fact]
    public void RefreshingFromTheVaultToolStripReloadsTheRegionWhoseFailedListingLeavesItWithoutVaults()
    {
        bool loading = false;
        int vaultsAfter = -1;
        string regionName = null;
        List<VaultListTask> listings = null;

        WithVault("refresh", new string[0], delegate(Form form, PageModel vault)
        {
            TreeNode region = Ui.Find<VaultTreeView>(form).Nodes[0];
            regionName = region.Name;
            Ui.Find<ToolbarPanel>(form).Items[2].PerformClick();
            loading = region.Nodes.Count == 1 && region.Nodes[0].Tag is PlaceholderTag;
            WaitFor(delegate { return region.Nodes.Count == 0; });
            vaultsAfter = region.Nodes.Count;
            listings = new List<VaultListTask>(Array.ConvertAll(TransferListController.GetItemsOfType(typeof(VaultListTask)), delegate(RequestTask task) { return (VaultListTask)task; }));
        });

        Assert.True(loading);
        Assert.Equal(0, vaultsAfter);
        Assert.Contains(listings, delegate(VaultListTask task) { return task.config.a == regionName && 6 == task.Items; });
    }

    /// <summary>
    /// A folder of files to upload, and a compression rule that encrypts the vault's *.doc files
    /// with the given key while the code runs.
    /// </summary>
    private static string WithFilesAndRule(string folder, string key, Action<string> run, params string[] files)
    {
        string root = Path.Combine(Path.GetTempPath(), "upload-jobs-" + folder);
        foreach (string file in files)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, file)));
            File.WriteAllText(Path.Combine(root, file), "content of " + file);
        }
        CompressionRules.Save(new ServerProfile[] { new ServerProfile(true, null, null, "*.doc", Ionic.Zlib.CompressionLevel.None, key) });
        try
        {
            run(root);
        }
        finally
        {
            CompressionRules.Save(new ServerProfile[0]);
        }
        return root;
    }

    [Fact]
    public void UploadingFilesFromTheActionBarSendsEachOneItsRequestAndAFileTheRulesEncryptGoesZippedWithTheRulesKey()
    {
        List<FileUploadTask> uploads = null;
        List<string> boxes = null;
        bool logged = false;
        string root = null;

        WithVault("upload-files", new string[0], delegate(Form form, PageModel vault)
        {
            root = WithFilesAndRule("picked", "rule-key", delegate(string folder)
            {
                Type dialogForm = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic);
                Ui.Answer(dialogForm, delegate(Form dialog)
                {
                    // Mono's file dialog: the typed names, then its open button.
                    object picker = dialogForm.GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(picker)).Text = "\"" + Path.Combine(folder, "notes.txt") + "\" \"" + Path.Combine(folder, "secret.doc") + "\"";
                    ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(picker)).PerformClick();
                });
                boxes = AnswerBoxes(2, DialogResult.OK);
                int logLength = Ui.Find<LogTabPage>(form).GetAllText().Length;
                ToolStripDropDownButton uploadMenu = (ToolStripDropDownButton)Ui.Find<BottomToolStrip>(form).Items[0];
                uploadMenu.DropDown.Items[0].PerformClick();
                WaitFor(delegate { uploads = Transfers<FileUploadTask>("upload-files"); return AllFailed(uploads, 2) && boxes.Count == 2; });
                WaitFor(delegate { return Ui.Find<LogTabPage>(form).GetAllText().Length > logLength; });
                logged = Ui.Find<LogTabPage>(form).GetAllText().Length > logLength;
            }, "notes.txt", "secret.doc");
        });

        Assert.True(AllFailed(uploads, 2));
        Assert.Equal(new string[] { "s14228", "s14228" }, boxes.ConvertAll(delegate(string text) { return text.Substring(0, 6); }));
        Assert.True(logged);
        uploads.Sort(delegate(FileUploadTask x, FileUploadTask y) { return string.Compare(x.SourceFileName, y.SourceFileName); });
        Assert.Equal(typeof(UriFormatException).FullName, uploads[0].RequestLabel);
        Assert.Equal(Path.Combine(root, "notes.txt"), uploads[0].FilePath);
        Assert.Null(uploads[0].Password);
        Assert.Equal("rule-key", uploads[1].Password);
        Assert.NotEqual(Path.Combine(root, "secret.doc"), uploads[1].FilePath);
        Assert.True(Ionic.Zip.ZipFile.CheckZipPassword(uploads[1].FilePath, "rule-key"));
    }

    [Fact]
    public void AFolderDroppedOnTheArchiveListSendsItsMarkerAndABigFileTheRulesEncryptInPartsOfItsZip()
    {
        List<UploadProbe> folders = null;
        List<ChunkedUploadTask> parts = null;
        List<string> boxes = null;
        long limit = AppConfig.DefaultEntry.djp.fo_;

        WithVault("drop-folder", new string[0], delegate(Form form, PageModel vault)
        {
            WithFilesAndRule("dropped", "drop-key", delegate(string folder)
            {
                // Files above the single-upload limit go in parts.
                AppConfig.DefaultEntry.djo.fp_ = true;
                AppConfig.DefaultEntry.djp.fo_ = 3;
                try
                {
                    boxes = AnswerBoxes(2, DialogResult.OK);
                    DataObject data = new DataObject(DataFormats.FileDrop, new string[] { Path.Combine(folder, "album") });
                    typeof(FileListView).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Ui.Find<FileListView>(form), new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
                    WaitFor(delegate
                    {
                        folders = Transfers<UploadProbe>("drop-folder");
                        parts = Transfers<ChunkedUploadTask>("drop-folder");
                        return AllFailed(folders, 1) && AllFailed(parts, 1) && boxes.Count == 2;
                    });
                }
                finally
                {
                    AppConfig.DefaultEntry.djo.fp_ = false;
                    AppConfig.DefaultEntry.djp.fo_ = limit;
                }
            }, Path.Combine("album", "photo.doc"));
        });

        Assert.True(AllFailed(folders, 1));
        Assert.Contains("album", folders[0].ResponseInfo.Info.Text);
        Assert.True(AllFailed(parts, 1));
        Assert.Equal(2, boxes.Count);
        Assert.Equal("drop-key", parts[0].Password);
        Assert.True(Ionic.Zip.ZipFile.CheckZipPassword(parts[0].FilePath, "drop-key"));
    }
}
