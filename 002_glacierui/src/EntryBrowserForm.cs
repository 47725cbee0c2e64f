/// <summary>
/// A dialog for picking a vault and folder from a tree. The top-level nodes come from the selected
/// account's region names, with vault nodes and then folder nodes beneath them. Children load only
/// on demand: each new node gets a TreeEntryNode placeholder, and expanding a node whose only child
/// is that placeholder calls LoadChildren. For top-level nodes that queues a VaultListTask; for
/// other nodes it builds folder nodes from the cached inventory. Queue events are posted back to
/// the UI thread and switch the busy state and status text. Each selection is resolved by
/// ResolveNode into selectedEntry and selectedPath.
/// </summary>
public class EntryBrowserForm : SettingsForm {
    /// <summary>
    /// Node kinds stored in TreeNode.Tag. ResolveNode, LoadChildren and UpdateActionButton unbox
    /// and switch on these values, and every non-placeholder node built here is given one.
    /// </summary>
    private const int AccountNode = 0;
    private const int VaultNode = 1;
    private const int FolderNode = 2;
    /// <summary>
    /// Created on first use by the Queue property.
    /// </summary>
    private Display taskQueue = null;
    /// <summary>
    /// Refreshed by ResolveNode on each AfterSelect, together with selectedPath.
    /// </summary>
    public TaskContext selectedEntry = null;
    public string selectedPath = null;
    /// <summary>
    /// When non-null, it chooses which region node starts selected and which vault node
    /// AddContextNode selects.
    /// </summary>
    public TaskContext rootEntry = null;
    /// <summary>
    /// Initial path with outer backslashes trimmed. AddFolderNode selects each folder whose
    /// resolved path is a prefix of it.
    /// </summary>
    public string searchText = null;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.PictureBox logo;
    private System.Windows.Forms.Label locationLabel;
    private System.Windows.Forms.Label titleLabel;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private DividerLine divider;
    private ActionHost link;
    private System.Windows.Forms.Button addButton;
    private System.Windows.Forms.TreeView treeView;
    private System.Windows.Forms.TextBox pathTextBox;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.ToolStripStatusLabel statusLabel;
    private System.Windows.Forms.PictureBox waitPicture;
    private System.Windows.Forms.ImageList imageList;
    /// <summary>
    /// The first access creates the queue and subscribes its events and FormClosing, so these
    /// handlers are attached exactly once.
    /// </summary>
    private Display Queue
    {
        get
        {
            if ((this.taskQueue == null))
            {
                this.taskQueue = new Display(1);
                this.taskQueue.AllDone += new Display.IdleHandler(this.OnQueueIdle);
                this.taskQueue.TaskQueued += new Display.TaskHandler(this.OnTaskQueued);
                this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HandleFormClosing);
            }
            return this.taskQueue;
        }
    }
    /// <summary>
    /// May be raised off the UI thread, so it re-posts itself with BeginInvoke. It hooks the task's
    /// Finished event to show the final status, and disables the controls until OnQueueIdle runs.
    /// </summary>
    private void OnTaskQueued(AppInfo task)
    {
        if (this.InvokeRequired)
        {
            Display.TaskHandler evt = new Display.TaskHandler(this.OnTaskQueued);
            object[] p = new object[1];
            p[0] = task;
            this.BeginInvoke(evt, p);
            return;
        }
        task.Finished += new AppInfo.ItemEventHandler(this.OnTaskStatusChanged);
        this.SetStatus(task.Status);
        this.SetBusy(true);
    }
    private void OnTaskStatusChanged(AppInfo task)
    {
        if (this.InvokeRequired)
        {
            Display.TaskHandler evt = new Display.TaskHandler(this.OnTaskStatusChanged);
            object[] p = new object[1];
            p[0] = task;
            this.BeginInvoke(evt, p);
            return;
        }
        this.SetStatus(task.Status);
    }
    /// <summary>
    /// Re-enables the controls once the queue reports it is idle, and returns focus to the tree.
    /// </summary>
    private void OnQueueIdle()
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new Display.IdleHandler(this.OnQueueIdle));
            return;
        }
        this.SetBusy(false);
        this.treeView.Focus();
    }
    /// <summary>
    /// path must be non-null because Trim is called on it; for example "\\a\\b\\" becomes "a\\b".
    /// Controls must exist before AttachEvents runs, and the handlers must be attached before
    /// PopulateAccounts selects and expands a node. rootEntry is set first because PopulateAccounts
    /// reads it.
    /// </summary>
    public EntryBrowserForm(TaskContext root, string path, bool flag) : 
            base(new System.Drawing.Size(525, 600))
    {
        this.InitializeComponent();
        this.rootEntry = root;
        this.searchText = path.Trim('\\');
        this.AttachEvents();
        this.PopulateAccounts();
        this.RestoreSizeAndPosition();
    }
    /// <summary>
    /// Builds a context from the region code of the node's text and queues the vault listing. tag
    /// carries the node so OnFetchCompleted knows where to add results.
    /// </summary>
    private void FetchVaults(System.Windows.Forms.TreeNode node)
    {
        VaultListTask fetch = new VaultListTask(new TaskContext(NameFormatter.SelectedAccount.GetGlacierRegionCode(node.Text)));
        fetch.Finished += new AppInfo.ItemEventHandler(this.OnFetchCompleted);
        this.Queue.Enqueue(fetch);
        fetch.tag = node;
    }
    /// <summary>
    /// Clears the placeholder, then fills the node only when ConfigFilePath equals 7; any other
    /// value goes to ShowTaskError. It adds one node per returned vault, then adds each account
    /// entry whose Key matches the task's config key, using the root image. Finally it expands the
    /// selected node, which may have been set by AddContextNode.
    /// </summary>
    private void OnFetchCompleted(AppInfo task)
    {
        if (this.InvokeRequired)
        {
            AppInfo.ItemEventHandler evt = new AppInfo.ItemEventHandler(this.OnFetchCompleted);
            object[] p = new object[1];
            p[0] = task;
            this.BeginInvoke(evt, p);
            return;
        }
        System.Windows.Forms.TreeNode treeNode =
                (task.tag as System.Windows.Forms.TreeNode);
        treeNode.Nodes.Clear();
        if ((task.ConfigFilePath == 7))
        {
            Result[] results = (task as VaultListTask).Vaults;
            int index = 0;
            while ((index < results.Length))
            {
                this.AddVaultNode(treeNode, results[index]);
                index = (index + 1);
            }
            Entry[] entries = NameFormatter.SelectedAccount.Entries;
            int j = 0;
            while ((j < entries.Length))
            {
                Entry entry = entries[j];
                if ((task.config.Key == ((TaskContext)entry).Key))
                {
                    this.AddRootVaultNode(treeNode, entry);
                }
                j = (j + 1);
            }
        }
        else
        {
            this.ShowTaskError(task);
        }
        if ((this.treeView.SelectedNode != null))
        {
            this.treeView.SelectedNode.Expand();
        }
    }
    /// <summary>
    /// Rebuilds a node's children as the distinct first-level subfolders found in the cached
    /// inventory. Example with folder "a": "a\\b\\c.txt" strips to "b\\c.txt", j is 1, and
    /// Substring(0, 2) trimmed gives "b". "a\\x.txt" leaves no backslash and is skipped, so files
    /// never become nodes. "ab\\y" fails because path[1] is 'b', not '\\'. At vault level the
    /// folder is empty, so every archive name is considered whole.
    /// </summary>
    private void ListFolders(System.Windows.Forms.TreeNode node)
    {
        TaskContext context = null;
        string folder = null;
        System.Collections.Generic.List<string> names = 
                new System.Collections.Generic.List<string>();
        node.Nodes.Clear();
        this.ResolveNode(node, out context, out folder);
        FolderInfo inventory = FileCache.Load(NameFormatter.SelectedAccount.label, context);
        FileEntry[] files = inventory.Snapshot;
        int i = 0;
        while ((i < files.Length))
        {
            FileEntry file = files[i];
            string path = file.Info.ArchiveName;
            bool inFolder = true;
            if (!string.IsNullOrEmpty(folder))
            {
                // path != folder guarantees path is longer than folder, so path[folder.Length] is
                // in range.
                if ((path.StartsWith(folder) && (path != folder) && (path[folder.Length] == '\\')))
                {
                    path = path.Remove(0, (folder.Length + 1));
                }
                else
                {
                    inFolder = false;
                }
            }
            int j = path.IndexOf('\\');
            // j > 0 also rejects names that start with a backslash, which would give an empty
            // folder name.
            if ((inFolder && (j > 0)))
            {
                path = path.Substring(0, (j + 1)).Trim('\\');
                if (!names.Contains(path))
                {
                    names.Add(path);
                }
            }
            i = (i + 1);
        }
        // Nodes are added in first-seen order from the snapshot.
        foreach (string name in names)
        {
            this.AddFolderNode(node, name);
        }
    }
    /// <summary>
    /// Top-level nodes load asynchronously through the queue; vault and folder nodes load
    /// synchronously from the file cache.
    /// </summary>
    private void LoadChildren(System.Windows.Forms.TreeNode node)
    {
        int tag = ((int)(node.Tag));
        if ((tag == AccountNode))
        {
            this.FetchVaults(node);
            return;
        }
        this.ListFolders(node);
    }
    /// <summary>
    /// On OK the selected node's children are rebuilt, so a newly created folder appears.
    /// </summary>
    private void OnCreateFolderClick(object sender, System.EventArgs e)
    {
        PageCacheForm dialog = new PageCacheForm(this.selectedEntry, this.selectedPath, FileCache.Load(NameFormatter.SelectedAccount.label, this.selectedEntry));
        if ((System.Windows.Forms.DialogResult.OK == dialog.ShowDialog()))
        {
            this.LoadChildren(this.treeView.SelectedNode);
        }
    }
    /// <summary>
    /// On OK the selected top-level node is reloaded, which refetches its vaults.
    /// </summary>
    private void OnAccountSettingsClick(object sender, System.EventArgs e)
    {
        ProfileForm form = new ProfileForm(this.selectedEntry.Key, false);
        if ((System.Windows.Forms.DialogResult.OK == form.ShowDialog()))
        {
            this.LoadChildren(this.treeView.SelectedNode);
        }
    }
    /// <summary>
    /// Walks up through the parents until it reaches the top-level node, prepending folder names as
    /// it goes. Example, starting at b under R &gt; V &gt; a &gt; b: folder becomes "b", then
    /// "a\\b\\" trimmed to "a\\b", vault is V and region is R. The result is a context of (R's
    /// code, V) and a path of "a\\b". Starting at a vault gives an empty path; starting at a region
    /// leaves the vault null.
    /// </summary>
    private void ResolveNode(System.Windows.Forms.TreeNode start, out TaskContext context, out string path)
    {
        System.Windows.Forms.TreeNode node = start;
        context = null;
        path = null;
        string account = null;
        string vault = null;
        string folder = string.Empty;
        while (true)
        {
            int tag = ((int)(node.Tag));
            if ((tag == FolderNode))
            {
                folder = folder.Insert(0, (node.Text + '\\'));
                folder = folder.Trim('\\');
            }
            else if ((tag == VaultNode))
            {
                vault = node.Text;
            }
            else if ((tag == AccountNode))
            {
                account = node.Text;
                break;
            }
            node = node.Parent;
        }
        string key = NameFormatter.SelectedAccount.GetGlacierRegionCode(account);
        context = new TaskContext(key, vault);
        path = folder;
    }
    /// <summary>
    /// The initially selected region comes from rootEntry's key, or from AppSettings' Theme value
    /// when rootEntry is null. Each node gets a placeholder so it shows an expand button. Expanding
    /// the selected node triggers AfterExpand, which starts the vault fetch.
    /// </summary>
    private void PopulateAccounts()
    {
        System.Windows.Forms.TreeNodeCollection nodes = 
                this.treeView.Nodes;
        nodes.Clear();
        string current = NameFormatter.SelectedAccount.GetRegionName(((null == this.rootEntry) ? AppSettings.Instance.Theme.Value : this.rootEntry.Key));
        string[] names = NameFormatter.SelectedAccount.RegionNames;
        int i = 0;
        while ((i < names.Length))
        {
            string name = names[i];
            System.Windows.Forms.TreeNode treeNode = new System.Windows.Forms.TreeNode(name);
            treeNode.ImageIndex = 0;
            treeNode.SelectedImageIndex = 0;
            treeNode.Tag = AccountNode;
            treeNode.Nodes.Add(new TreeEntryNode());
            this.treeView.Nodes.Add(treeNode);
            if ((name == current))
            {
                this.treeView.SelectedNode = treeNode;
            }
            i = (i + 1);
        }
        if ((this.treeView.SelectedNode != null))
        {
            this.treeView.SelectedNode.Expand();
        }
    }
    private void AttachEvents()
    {
        this.okButton.Click += new System.EventHandler(this.OnOkClick);
        this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
        this.treeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnTreeMouseUp);
        this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeAfterSelect);
        this.treeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeAfterExpand);
    }
    /// <summary>
    /// Both handlers are removed before one is added, so repeated selections never stack handlers.
    /// Removing a delegate that is not attached does nothing.
    /// </summary>
    private void UpdateActionButton()
    {
        int tag = ((int)(this.treeView.SelectedNode.Tag));
        switch (tag)
        {
            case VaultNode:
            case FolderNode:
                this.addButton.Text = glacier_ui.Properties.Resources.fj;
                this.addButton.Click -= new System.EventHandler(this.OnAccountSettingsClick);
                this.addButton.Click -= new System.EventHandler(this.OnCreateFolderClick);
                this.addButton.Click += new System.EventHandler(this.OnCreateFolderClick);
                break;

            case AccountNode:
                this.addButton.Text = glacier_ui.Properties.Resources.fc;
                this.addButton.Click -= new System.EventHandler(this.OnAccountSettingsClick);
                this.addButton.Click -= new System.EventHandler(this.OnCreateFolderClick);
                this.addButton.Click += new System.EventHandler(this.OnAccountSettingsClick);
                break;

            default:
                break;
        }
    }
    private void ShowTaskError(AppInfo task)
    {
        // The concatenated format takes status, label, message and title as placeholders {0} to
        // {3}.
        string message = (glacier_ui.Properties.Resources.fk + glacier_ui.Properties.Resources.fv);
        string text = string.Format(message, task.Status, task.Label, task.Message, glacier_ui.Properties.Resources.TextBy);
        this.SetStatus(text);
        System.Windows.Forms.MessageBox.Show(text, ReportStrings.DebugInfo, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
    }
    /// <summary>
    /// While busy, the tree, path box, OK and add buttons are disabled and the wait image is shown.
    /// </summary>
    private void SetBusy(bool busy)
    {
        this.treeView.Enabled = (busy == false);
        this.pathTextBox.Enabled = (busy == false);
        this.okButton.Enabled = (busy == false);
        this.addButton.Enabled = (busy == false);
        this.waitPicture.Visible = busy;
    }
    private void SetStatus(string status)
    {
        this.statusLabel.Text = status;
    }
    private System.Windows.Forms.TreeNode AddVaultNode(System.Windows.Forms.TreeNode parent, TaskContext context)
    {
        // Index 1 in imageList is "folder.ico".
        return this.AddContextNode(parent, context, 1);
    }
    private System.Windows.Forms.TreeNode AddRootVaultNode(System.Windows.Forms.TreeNode parent, TaskContext context)
    {
        // Index 4 in imageList is "root.ico".
        return this.AddContextNode(parent, context, 4);
    }
    /// <summary>
    /// Adds a vault-tagged node with a placeholder child. It selects the node when context ==
    /// rootEntry, which lets the initial vault be preselected after a fetch.
    /// </summary>
    private System.Windows.Forms.TreeNode AddContextNode(System.Windows.Forms.TreeNode parent, TaskContext context, int imageIndex)
    {
        System.Windows.Forms.TreeNode treeNode = new System.Windows.Forms.TreeNode(context.VaultName);
        parent.Nodes.Add(treeNode);
        treeNode.Nodes.Add(new TreeEntryNode());
        treeNode.Tag = VaultNode;
        treeNode.ImageIndex = imageIndex;
        treeNode.SelectedImageIndex = imageIndex;
        if ((null != this.rootEntry))
        {
            if ((context == this.rootEntry))
            {
                this.treeView.SelectedNode = treeNode;
            }
        }
        return treeNode;
    }
    /// <summary>
    /// During navigation toward searchText, each matching folder is selected and the selected node
    /// is expanded. That expansion loads the next level, where the next segment can match. Example:
    /// with searchText "a\\b", folder "a" matches and is expanded, which loads "b", which also
    /// matches.
    /// </summary>
    private void AddFolderNode(System.Windows.Forms.TreeNode parent, string name)
    {
        System.Windows.Forms.TreeNode treeNode = new System.Windows.Forms.TreeNode(name);
        parent.Nodes.Add(treeNode);
        treeNode.Nodes.Add(new TreeEntryNode());
        treeNode.Tag = FolderNode;
        treeNode.ImageIndex = 2;
        treeNode.SelectedImageIndex = 2;
        if (!string.IsNullOrEmpty(this.searchText))
        {
            TaskContext context = null;
            string path = null;
            this.ResolveNode(treeNode, out context, out path);
            if (this.searchText.StartsWith(path))
            {
                this.treeView.SelectedNode = treeNode;
            }
        }
        if ((this.treeView.SelectedNode != null))
        {
            this.treeView.SelectedNode.Expand();
        }
    }
    /// <summary>
    /// Disposes the designer container, which owns imageList.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if ((disposing && (this.components != null)))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Designer layout. The OK and add buttons start disabled and are enabled by the first
    /// AfterSelect.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(EntryBrowserForm));
        this.components = new System.ComponentModel.Container();
        this.divider = new DividerLine();
        this.link = new ActionHost();
        this.addButton = new System.Windows.Forms.Button();
        this.treeView = new System.Windows.Forms.TreeView();
        this.imageList = new System.Windows.Forms.ImageList(this.components);
        this.pathTextBox = new System.Windows.Forms.TextBox();
        this.statusStrip = new System.Windows.Forms.StatusStrip();
        this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.logo = new System.Windows.Forms.PictureBox();
        this.locationLabel = new System.Windows.Forms.Label();
        this.titleLabel = new System.Windows.Forms.Label();
        this.okButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.waitPicture = new System.Windows.Forms.PictureBox();
        ((System.ComponentModel.ISupportInitialize)(this.logo)).BeginInit();
        this.statusStrip.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.waitPicture)).BeginInit();
        this.SuspendLayout();
        this.logo.Image = glacier_ui.Properties.Resources.ImageBl;
        this.logo.Location = new System.Drawing.Point(16, 15);
        this.logo.Margin = new System.Windows.Forms.Padding(4);
        this.logo.Name = "logo";
        this.logo.Size = new System.Drawing.Size(48, 48);
        this.logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.logo.TabIndex = 0;
        this.logo.TabStop = false;
        this.locationLabel.AutoSize = true;
        this.locationLabel.Location = new System.Drawing.Point(79, 47);
        this.locationLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.locationLabel.Name = "loc";
        this.locationLabel.Size = new System.Drawing.Size(428, 16);
        this.locationLabel.TabIndex = 4;
        this.locationLabel.Text = glacier_ui.Properties.Resources.fl;
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.titleLabel.Location = new System.Drawing.Point(79, 15);
        this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.titleLabel.Name = "lnm";
        this.titleLabel.Size = new System.Drawing.Size(130, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = glacier_ui.Properties.Resources.TextBy;
        this.okButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
        this.okButton.Enabled = false;
        this.okButton.Image = glacier_ui.Properties.Resources.ImageCf;
        this.okButton.Location = new System.Drawing.Point(296, 500);
        this.okButton.Margin = new System.Windows.Forms.Padding(4);
        this.okButton.Name = "ok";
        this.okButton.Size = new System.Drawing.Size(100, 36);
        this.okButton.TabIndex = 3;
        this.okButton.Text = glacier_ui.Properties.Resources.gd;
        this.okButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cancelButton.Image = glacier_ui.Properties.Resources.ImageS;
        this.cancelButton.Location = new System.Drawing.Point(404, 500);
        this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
        this.cancelButton.Name = "cancel";
        this.cancelButton.Size = new System.Drawing.Size(100, 36);
        this.cancelButton.TabIndex = 4;
        this.cancelButton.Text = glacier_ui.Properties.Resources.hk;
        this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        this.divider.Anchor = (System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
        this.divider.Location = new System.Drawing.Point(16, 81);
        this.divider.Name = "hbar";
        this.divider.Size = new System.Drawing.Size(491, 2);
        this.divider.TabIndex = 42;
        this.divider.TabStop = false;
        this.link.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
        this.link.AutoSize = true;
        this.link.Location = new System.Drawing.Point(437, 9);
        this.link.Name = "link";
        this.link.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.link.Size = new System.Drawing.Size(73, 16);
        this.link.TabIndex = 43;
        this.link.TabStop = true;
        this.link.Text = glacier_ui.Properties.Resources.gc;
        this.link.Visible = false;
        this.addButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
        this.addButton.Enabled = false;
        this.addButton.Image = glacier_ui.Properties.Resources.ImageF;
        this.addButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.addButton.Location = new System.Drawing.Point(13, 500);
        this.addButton.Margin = new System.Windows.Forms.Padding(4);
        this.addButton.Name = "add";
        this.addButton.Size = new System.Drawing.Size(166, 36);
        this.addButton.TabIndex = 2;
        this.addButton.Text = glacier_ui.Properties.Resources.fj;
        this.addButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.addButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.addButton.UseVisualStyleBackColor = true;
        this.treeView.Anchor = (System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Bottom | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.treeView.HideSelection = false;
        this.treeView.ImageIndex = 0;
        this.treeView.ImageList = this.imageList;
        this.treeView.Location = new System.Drawing.Point(16, 137);
        this.treeView.Name = "tview";
        this.treeView.PathSeparator = "\\";
        this.treeView.SelectedImageIndex = 0;
        this.treeView.Size = new System.Drawing.Size(488, 348);
        this.treeView.TabIndex = 1;
        this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tview.ImageStream")));
        this.imageList.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList.Images.SetKeyName(0, "connect.ico");
        this.imageList.Images.SetKeyName(1, "folder.ico");
        this.imageList.Images.SetKeyName(2, "file.ico");
        this.imageList.Images.SetKeyName(3, "placement.ico");
        this.imageList.Images.SetKeyName(4, "root.ico");
        this.pathTextBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
        this.pathTextBox.Location = new System.Drawing.Point(16, 98);
        this.pathTextBox.Name = "tvpath";
        this.pathTextBox.ReadOnly = true;
        this.pathTextBox.Size = new System.Drawing.Size(488, 22);
        this.pathTextBox.TabIndex = 0;
        this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
        this.statusStrip.Location = new System.Drawing.Point(0, 549);
        this.statusStrip.Name = "ssInfo";
        this.statusStrip.Size = new System.Drawing.Size(517, 22);
        this.statusStrip.TabIndex = 47;
        this.statusStrip.Text = "statusStrip1";
        this.statusLabel.Name = "lssInfo";
        this.statusLabel.Size = new System.Drawing.Size(502, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.waitPicture.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
        this.waitPicture.Image = glacier_ui.Properties.Resources.ImageDr;
        this.waitPicture.Location = new System.Drawing.Point(264, 505);
        this.waitPicture.Name = "upWait";
        this.waitPicture.Size = new System.Drawing.Size(25, 25);
        this.waitPicture.TabIndex = 48;
        this.waitPicture.TabStop = false;
        this.waitPicture.Visible = false;
        this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(517, 571);
        this.Controls.Add(this.waitPicture);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.pathTextBox);
        this.Controls.Add(this.treeView);
        this.Controls.Add(this.addButton);
        this.Controls.Add(this.link);
        this.Controls.Add(this.divider);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.locationLabel);
        this.Controls.Add(this.logo);
        this.Font = new System.Drawing.Font("Arial", 9.75f);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "frmSelectDir";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = glacier_ui.Properties.Resources.bd;
        ((System.ComponentModel.ISupportInitialize)(this.logo)).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.waitPicture)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    /// <summary>
    /// Cancels queued tasks when the form closes.
    /// </summary>
    private void HandleFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
        this.Queue.CancelAll();
    }
    private void OnOkClick(object sender, System.EventArgs e)
    {
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.Close();
    }
    private void OnCancelClick(object sender, System.EventArgs e)
    {
        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.Close();
    }
    /// <summary>
    /// A right-click selects the node only when the pointer is inside the node's bounds, not in
    /// empty space on its row.
    /// </summary>
    private void OnTreeMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        System.Drawing.Rectangle rectangle = default(System.Drawing.Rectangle);
        if ((e.Button != System.Windows.Forms.MouseButtons.Right))
        {
            return;
        }
        System.Windows.Forms.TreeNode treeNode = this.treeView.GetNodeAt(e.X, e.Y);
        if ((null == treeNode))
        {
            return;
        }
        rectangle = treeNode.Bounds;
        if (!rectangle.Contains(e.X, e.Y))
        {
            return;
        }
        this.treeView.SelectedNode = treeNode;
    }
    /// <summary>
    /// Selecting a placeholder moves the selection to its parent, which raises AfterSelect again.
    /// FullPath uses the "\\" PathSeparator set in InitializeComponent. OK is enabled only when the
    /// tree has any nodes.
    /// </summary>
    private void OnTreeAfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
        if ((e.Node as TreeEntryNode) != null)
        {
            this.treeView.SelectedNode = e.Node.Parent;
            return;
        }
        this.pathTextBox.Text = this.treeView.SelectedNode.FullPath;
        this.UpdateActionButton();
        this.okButton.Enabled = (this.treeView.Nodes.Count > 0);
        this.ResolveNode(this.treeView.SelectedNode, out this.selectedEntry, out this.selectedPath);
    }
    /// <summary>
    /// The loop body runs at most once, only when the node has exactly one child. It loads children
    /// only if that child is still the placeholder, so re-expanding a loaded node does nothing.
    /// With a count of 0 or 2 the condition i == count is false from the start.
    /// </summary>
    private void OnTreeAfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
        int count = e.Node.Nodes.Count;
        int i = 1;
        while ((i == count))
        {
            if ((e.Node.Nodes[0] as TreeEntryNode) != null)
            {
                this.LoadChildren(e.Node);
            }
            i = (i + 1);
        }
    }
}
