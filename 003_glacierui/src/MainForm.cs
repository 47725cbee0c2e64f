using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The program's main window: the vault tree with its tool strip, the path bar, the archive list
/// with its action bar, and the transfers, log and properties tabs. It keeps the current
/// selection (account, vault, folder, archives) that the tool strips and drag-drop read, answers
/// the controller's events, and closes through the exit-wait window, which saves the settings,
/// the accounts and the transfer queue before the program ends.
/// </summary>
public class MainForm : PersistentForm
{
    private bool exiting;

    private readonly VaultTreeView vaultTree;

    private readonly ToolbarPanel vaultToolbar = new ToolbarPanel();

    private readonly MainToolStrip pathBar = new MainToolStrip();

    private readonly FileListView archiveList = new FileListView();

    private readonly BottomToolStrip actionBar = new BottomToolStrip();

    private readonly TabControl tabs = new TabControl();

    private readonly LogTabPage logTab = new LogTabPage();

    private readonly CacheTabPage propertiesTab;

    private readonly StatusMessagePanel messagePanel;

    public MainForm() : base(new Size(1000, 700))
    {
        this.Name = "MainForm";
        this.Text = MessageTexts.ChannelSuffix;
        this.vaultTree = new VaultTreeView(AppSettings2.AppContext.IdleStatus.Value);
        this.propertiesTab = new CacheTabPage(this.tabs);
        this.BuildLayout();
        this.messagePanel = new StatusMessagePanel(this.archiveList);
        this.WireParts();
        this.FormClosing += new FormClosingEventHandler(OnMainFormClosing);
        RestoreSizeAndPosition();
    }

    private void BuildLayout()
    {
        this.vaultTree.Name = "vaultTree";
        this.vaultTree.Dock = DockStyle.Fill;
        this.vaultTree.ContextMenuStrip = this.CreateVaultMenu();
        this.archiveList.Name = "archiveList";
        this.archiveList.Dock = DockStyle.Fill;
        this.tabs.Name = "tabs";
        this.tabs.Dock = DockStyle.Fill;
        this.tabs.TabPages.Add(new TaskListPage());
        this.tabs.TabPages.Add(this.logTab);
        this.tabs.TabPages.Add(this.propertiesTab);

        SplitContainer archivesAndTabs = new SplitContainer();
        archivesAndTabs.Name = "archivesAndTabs";
        archivesAndTabs.Dock = DockStyle.Fill;
        archivesAndTabs.Orientation = Orientation.Horizontal;
        // Fill first, then the strips, so that the list takes only the room they leave.
        archivesAndTabs.Panel1.Controls.Add(this.archiveList);
        archivesAndTabs.Panel1.Controls.Add(this.pathBar);
        archivesAndTabs.Panel1.Controls.Add(this.actionBar);
        archivesAndTabs.Panel2.Controls.Add(this.tabs);

        SplitContainer treeAndArchives = new SplitContainer();
        treeAndArchives.Name = "treeAndArchives";
        treeAndArchives.Dock = DockStyle.Fill;
        treeAndArchives.Panel1.Controls.Add(this.vaultTree);
        treeAndArchives.Panel1.Controls.Add(this.vaultToolbar);
        treeAndArchives.Panel2.Controls.Add(archivesAndTabs);

        this.Controls.Add(treeAndArchives);
        MenuStrip menu = this.CreateMenu();
        this.Controls.Add(menu);
        this.MainMenuStrip = menu;
    }

    private ContextMenuStrip CreateVaultMenu()
    {
        ContextMenuStrip menu = new ContextMenuStrip();
        menu.Items.AddRange(this.CreateVaultItems());
        return menu;
    }

    private ToolStripItem[] CreateVaultItems()
    {
        return new ToolStripItem[] {
            MenuItem("Create vault...", delegate { this.ShowOwned(new ProfileForm(AppSettings2.AppContext.IdleStatus.Value, true)); }),
            MenuItem("Delete vault...", delegate { if (AppSelection.Context != null) AppController.ConfirmRemove(AppSelection.Context); }),
            MenuItem("Request inventory...", delegate { if (AppSelection.Context != null) this.RequestInventory(AppSelection.Context); }),
            MenuItem("Delete all archives...", delegate { if (AppSelection.Context != null) AppController.ConfirmRemoveItem(AppSelection.Context); }),
            MenuItem("New folder...", delegate { if (AppSelection.Context != null) this.ShowOwned(new PageCacheForm(AppSelection.Context, AppSelection.CurrentPath, AppSelection.activeHandler)); }),
            MenuItem("Tags...", delegate { if (AppSelection.Context != null) this.ShowOwned(new PageManagerForm(AppSelection.Context)); }),
            MenuItem("Description...", delegate { if (AppSelection.Context != null) this.ShowOwned(new TextEntryForm(AppSelection.Context)); }),
            MenuItem("Refresh", delegate { AppController.RaiseStatus(null); }),
        };
    }

    private MenuStrip CreateMenu()
    {
        MenuStrip menu = new MenuStrip();
        menu.Name = "mainMenu";
        ToolStripMenuItem accounts = MenuGroup("Accounts",
            MenuItem("Add account...", delegate { if (DialogResult.OK == AppController.ConfirmOverwrite()) this.ReloadRegions(); }),
            MenuItem("Edit account...", delegate { this.EditAccount(); }),
            new ToolStripSeparator());
        accounts.DropDownOpening += delegate { this.ListAccounts(accounts); };
        menu.Items.Add(accounts);
        ToolStripMenuItem vault = MenuGroup("Vault");
        vault.DropDownItems.AddRange(this.CreateVaultItems());
        menu.Items.Add(vault);
        menu.Items.Add(MenuGroup("Archives",
            MenuItem("Upload files...", delegate { AppController.SelectFiles(); }),
            MenuItem("Upload files and folders...", delegate { AppController.ImportDialog(this.Handle); }),
            MenuItem("Download...", delegate { if (AppSelection.HasSelection) AppController.ChooseAndAddItems(this.Handle); }),
            MenuItem("Delete...", delegate { if (AppSelection.HasSelection) AppController.ConfirmDelete(); }),
            MenuItem("Select all", delegate { this.archiveList.SelectAll(); }),
            MenuItem("Invert selection", delegate { this.archiveList.InvertSelection(); })));
        menu.Items.Add(MenuGroup("Tools",
            MenuItem("File filters...", delegate { this.ShowOwned(new ListEditorForm()); }),
            MenuItem("Sync profiles...", delegate { this.ShowOwned(new ItemListForm()); }),
            MenuItem("Options...", delegate { this.ShowOwned(new SettingsForm2()); }),
            MenuItem("Compare with a folder...", delegate { this.CompareWithFolder(); }),
            MenuItem("Find duplicates...", delegate { this.FindDuplicates(); })));
        menu.Items.Add(MenuGroup("Help",
            MenuItem("About...", delegate { this.ShowOwned(new AboutDialog(MessageTexts.ChannelSuffix)); }),
            MenuItem("Licence...", delegate { this.ShowOwned(new ActivationForm()); })));
        return menu;
    }

    /// <summary>
    /// One entry for each stored account after the fixed ones; the selected one is checked.
    /// </summary>
    private void ListAccounts(ToolStripMenuItem accounts)
    {
        while (accounts.DropDownItems.Count > 3)
        {
            accounts.DropDownItems.RemoveAt(3);
        }
        foreach (GlacierAccount account in Catalog3.Profiles)
        {
            GlacierAccount picked = account;
            ToolStripMenuItem item = MenuItem(account.profilePath, delegate { this.SelectAccount(picked); });
            item.Checked = Catalog3.HasSelected && Catalog3.Selected.label == account.label;
            accounts.DropDownItems.Add(item);
        }
    }

    private void SelectAccount(GlacierAccount account)
    {
        Catalog3.Selected = account;
        if (account.TryToDecryptAccessKeys())
        {
            this.ReloadRegions();
        }
    }

    /// <summary>
    /// The edited account takes the place of the selected one, which keeps its label.
    /// </summary>
    private void EditAccount()
    {
        if (!Catalog3.HasSelected)
        {
            return;
        }
        GlacierAccount current = Catalog3.Selected;
        GlacierAccount edited;
        using (AccountSettingsForm form = new AccountSettingsForm(current))
        {
            if (DialogResult.OK != form.ShowDialog(this))
            {
                return;
            }
            edited = form.Settings;
        }
        GlacierAccount[] profiles = Catalog3.Profiles;
        for (int index = 0; index < profiles.Length; index++)
        {
            if (profiles[index] == current)
            {
                profiles[index] = edited;
            }
        }
        Catalog3.ReplaceProfiles(profiles);
        this.ReloadRegions();
    }

    /// <summary>
    /// Compares a folder picked with the folder picker with the selected vault's folder.
    /// </summary>
    private void CompareWithFolder()
    {
        if (AppSelection.Context == null)
        {
            return;
        }
        PathPickerDialog picker = new PathPickerDialog();
        picker.InitialDirectory = AppSettings2.AppContext.UploadFolder.Value;
        if (!picker.Show(this.Handle))
        {
            return;
        }
        this.ShowOwned(new ProfileEditForm(AppSelection.Context, AppSelection.CurrentPath, picker.SelectedPaths[0]));
    }

    /// <summary>
    /// Looks for duplicates among the selected vault's archives in the folder shown, or in the
    /// whole vault at its top.
    /// </summary>
    private void FindDuplicates()
    {
        if (AppSelection.Context == null)
        {
            return;
        }
        string[] paths = string.IsNullOrEmpty(AppSelection.CurrentPath) ? null : new string[] { AppSelection.CurrentPath };
        this.ShowOwned(new DuplicateFinderForm(AppSelection.Context, paths));
    }

    private void ReloadRegions()
    {
        this.vaultTree.ClearNodes();
        this.vaultTree.LoadNodes();
    }

    /// <summary>
    /// Starts the vault's inventory job; once started, the job is waited for and its output
    /// becomes the vault's stored catalog.
    /// </summary>
    private void RequestInventory(TaskContext vault)
    {
        UploadStart task = new UploadStart(vault);
        task.Credentials = Catalog3.Catalog;
        task.Finished += delegate(RequestTask done) {
            if (7 == done.Items)
            {
                CacheWriter.WriteContext(done.config, ((UploadStart)done).Context);
            }
        };
        ChannelHub.Instance.ReserveChannel.Add(task);
    }

    /// <summary>
    /// Shows the dialog over this window and disposes it when it closes: a dialog left to the
    /// finalizer is disposed off the window thread, which Mono's Windows Forms doesn't survive.
    /// </summary>
    private void ShowOwned(Form dialog)
    {
        using (dialog)
        {
            dialog.ShowDialog(this);
        }
    }

    private static ToolStripMenuItem MenuGroup(string text, params ToolStripItem[] items)
    {
        ToolStripMenuItem group = new ToolStripMenuItem(text);
        group.DropDownItems.AddRange(items);
        return group;
    }

    private static ToolStripMenuItem MenuItem(string text, EventHandler click)
    {
        return new ToolStripMenuItem(text, null, click);
    }

    private void WireParts()
    {
        this.vaultTree.RegionSelected = new VaultTreeView.RegionSelectedHandler(OnRegionSelected);
        this.vaultTree.VaultSelected = new VaultTreeView.VaultSelectedHandler(OnVaultSelected);
        this.pathBar.OpenRequested = new MainToolStrip.PathRequestHandler(OpenFolder);
        this.pathBar.FilterRequested = new MainToolStrip.FilterRequestHandler(this.archiveList.ApplySearch);
        this.archiveList.FolderOpened += new FileListView.FolderOpenedHandler(OpenFolder);
        this.archiveList.SelectionChanged += new FileListView.SelectionChangedHandler(OnArchivesSelected);
        AppController.StatusMessage += new AppController.MessageHandler(OnReloadRegion);
        AppController.UpdateAvailable += new AppController.PlainAction(OnUpdateAvailable);
        AppController.TaskChanged += new AppController.TaskHandler(OnTaskFailed);
        AppController.RefreshHandler += new AppController.PlainAction(OnUploadsDone);
        AppController.resetHandler += new AppController.PlainAction(OnDeletesDone);
        AppController.IdleHandler += new AppController.PlainAction(OnRetrievalsDone);
        TransferListController.JobOpened += new TransferListController.JobHandler(OnJobOpened);
        Notifier.Primary += new Notifier.FileEventHandler(OnPasswordRequested);
    }

    protected override void OnShown(EventArgs e)
    {
        // The startup calls: the daily update check and the licence's machine addresses. The saved
        // transfer queue was reloaded when the transfers tab attached its list.
        AppController.CheckDailyReset();
        MacAddressSync.SyncMacAddresses();
        // The stored selection, unlocked with its passphrase; with no account at all the account
        // dialog opens. Shown is raised once that is settled.
        if (Catalog3.IsSelectedUsable())
        {
            this.vaultTree.LoadNodes();
        }
        base.OnShown(e);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        AppController.StatusMessage -= new AppController.MessageHandler(OnReloadRegion);
        AppController.UpdateAvailable -= new AppController.PlainAction(OnUpdateAvailable);
        AppController.TaskChanged -= new AppController.TaskHandler(OnTaskFailed);
        AppController.RefreshHandler -= new AppController.PlainAction(OnUploadsDone);
        AppController.resetHandler -= new AppController.PlainAction(OnDeletesDone);
        AppController.IdleHandler -= new AppController.PlainAction(OnRetrievalsDone);
        TransferListController.JobOpened -= new TransferListController.JobHandler(OnJobOpened);
        Notifier.Primary -= new Notifier.FileEventHandler(OnPasswordRequested);
        base.OnFormClosed(e);
    }

    private void OnRegionSelected(string region)
    {
        AppSettings2.AppContext.IdleStatus.Value = region;
        this.vaultToolbar.SetOpenDialogEnabled(true);
        this.vaultToolbar.SetRefreshEnabled(this.vaultTree.IsChildSelected);
        if (!this.vaultTree.HasChildren())
        {
            AppController.RaiseStatus(region);
        }
    }

    /// <summary>
    /// A vault becomes the current selection at its top folder, and the archive list shows its
    /// local inventory cache.
    /// </summary>
    private void OnVaultSelected(PageModel vault)
    {
        AppSelection.Context = vault;
        AppSelection.activeHandler = EntryFactory.Load(Catalog3.Selected.label, vault);
        this.vaultToolbar.SetRefreshEnabled(true);
        this.actionBar.SetSecondaryEnabled(true);
        this.OpenFolder(string.Empty);
        this.propertiesTab.RefreshWhenSelected();
    }

    private void OpenFolder(string path)
    {
        if (AppSelection.activeHandler == null)
        {
            return;
        }
        AppSelection.CurrentPath = path ?? string.Empty;
        this.archiveList.LoadFolder(AppSelection.CurrentPath, AppSelection.activeHandler);
        this.pathBar.ApplyFilter(AppSelection.CurrentPath);
    }

    private void OnArchivesSelected()
    {
        this.actionBar.SetPrimaryEnabled(AppSelection.HasSelection);
        this.actionBar.StatusText = this.archiveList.SelectedItems.Count + " / " + this.archiveList.Items.Count;
        this.propertiesTab.RefreshServerSelection();
    }

    /// <summary>
    /// Reloads the vaults of the region; an empty region means the current one.
    /// </summary>
    private void OnReloadRegion(string region)
    {
        this.OnUi(delegate {
            // Before any region is picked there is none to reload.
            if (this.vaultTree.Nodes[region ?? string.Empty] == null)
            {
                return;
            }
            this.vaultTree.AddPlaceholder(region);
            VaultListTask task = new VaultListTask(new TaskContext(region, string.Empty));
            task.Credentials = Catalog3.Selected;
            task.Finished += new RequestTask.ItemEventHandler(OnVaultsListed);
            ChannelHub.Instance.FallbackChannel.Add(task);
        });
    }

    private void OnVaultsListed(RequestTask task)
    {
        this.OnUi(delegate {
            PageModel[] vaults = 7 == task.Items ? ((VaultListTask)task).Vaults : new PageModel[0];
            string selected = AppSelection.Context == null ? null : AppSelection.Context.b;
            this.vaultTree.RefreshItems(task.config.a, vaults, selected);
        });
    }

    private void OnUpdateAvailable()
    {
        this.OnUi(delegate { this.messagePanel.ShowMessage("A newer version is available.", 10000); });
    }

    private void OnTaskFailed(RequestTask task)
    {
        this.OnUi(delegate { AppController.ShowError(task); });
    }

    private void OnUploadsDone()
    {
        this.OnUi(delegate { this.OpenFolder(AppSelection.CurrentPath); this.messagePanel.ShowMessage("Uploads finished.", 5000); });
    }

    private void OnDeletesDone()
    {
        this.OnUi(delegate { this.OpenFolder(AppSelection.CurrentPath); this.messagePanel.ShowMessage("Deletes finished.", 5000); });
    }

    private void OnRetrievalsDone()
    {
        this.OnUi(delegate { this.messagePanel.ShowMessage("Retrievals queued.", 5000); });
    }

    private void OnJobOpened(ItemInfo job)
    {
        this.OnUi(delegate { this.propertiesTab.ShowQueryDetails(job); });
    }

    /// <summary>
    /// Asks, on the window's thread, what to do for an encrypted archive: the dialog's choice,
    /// the typed password and whether the answer holds for the other archives.
    /// </summary>
    private void OnPasswordRequested(string file, ref int settings, ref bool applyToAll, ref string password)
    {
        int choice = settings;
        bool remember = applyToAll;
        string text = password;
        MethodInvoker ask = delegate {
            using (SettingsDialog dialog = new SettingsDialog(file))
            {
                dialog.ShowDialog(this);
                choice = (int)dialog.SelectedChoice;
                remember = dialog.RememberChecked;
                text = dialog.InputText;
            }
        };
        if (this.InvokeRequired)
        {
            this.Invoke(ask);
        }
        else
        {
            ask();
        }
        settings = choice;
        applyToAll = remember;
        password = text;
    }

    /// <summary>
    /// Runs the action on the window's thread; the controller raises its events on workers.
    /// </summary>
    private void OnUi(MethodInvoker action)
    {
        if (this.IsDisposed || !this.IsHandleCreated)
        {
            return;
        }
        if (this.InvokeRequired)
        {
            this.BeginInvoke(action);
            return;
        }
        action();
    }

    private void OnMainFormClosing(object sender, FormClosingEventArgs e)
    {
        if (this.exiting)
        {
            return;
        }
        this.exiting = true;
        using (SplashDialog wait = new SplashDialog(e.CloseReason))
        {
            wait.ShowDialog(this);
        }
    }
}
