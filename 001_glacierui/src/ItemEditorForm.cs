/*
 * Compares a local folder with a remote listing for a pair of text values and sorts the resulting
 * file nodes into five groups: changed, unmatched, orphaned, new and extra. It shows one group at
 * a time as a tree in the grid and can upload or delete items when the user applies. Background
 * worker callbacks may arrive on other threads, so each handler reposts itself to the UI thread
 * with BeginInvoke before it touches a control. SetRunning locks the inputs while work is in
 * progress and unlocks them on idle. RefreshGroups then relabels the group buttons and picks which
 * group the grid shows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public partial class ItemEditorForm : PersistentForm {
    /// <summary>
    /// Stays null until the Workers property first reads it; that property creates it and wires its
    /// events.
    /// </summary>
    private WorkerPool workerPool;
    private DataGrid grid;
    private TextPair pair;
    private Catalog catalog;
    private string remoteName;
    private string localFolder;
    /// <summary>
    /// Each group field is a root node; the OnItem handlers move or add nodes under these roots,
    /// and AddRows renders the selected one.
    /// </summary>
    private FileNode newItems;
    private FileNode rootNode;
    private FileNode unmatchedItems;
    private FileNode changedItems;
    private FileNode extraItems;
    private FileNode orphanedItems;
    /// <summary>
    /// These workers may be null; StopWorkers checks each one before stopping it.
    /// </summary>
    private FileLoadWorker loadWorker;
    private ImportJob importJob;
    private TreeSyncWorker syncWorker;
    private System.ComponentModel.IContainer components;
    private PictureBox iconPicture;
    private Label descriptionLabel;
    private Label titleLabel;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private BorderedUserControl separator;
    private HoverLinkLabel helpLink;
    private Panel headerPanel;
    private TextBox remoteTextBox;
    private PictureBox arrowPicture;
    private TextBox localTextBox;

    /// <summary>
    /// The tool strip items are built at field initialisation, so they already exist when
    /// CreateToolStrip configures them and when SetRunning toggles them.
    /// </summary>
    private ToolStrip toolStrip = new ToolStrip();
    private ToolStripButton scanButton = new ToolStripButton();
    private ToolStripButton applyButton = new ToolStripButton();
    private ToolStripButton stopButton = new ToolStripButton();
    private ToolStripLinkLabelHost optionsLink = new ToolStripLinkLabelHost();
    private ToolStripButton changedButton = new ToolStripButton();
    private ToolStripButton unmatchedButton = new ToolStripButton();
    private ToolStripButton orphanedButton = new ToolStripButton();
    private ToolStripButton extraButton = new ToolStripButton();
    private ToolStripButton newButton = new ToolStripButton();
    /// <summary>
    /// Starts from the default config entry; ShowOptions replaces it and writes it back, and
    /// ApplyChanges reads OptionC from it.
    /// </summary>
    private ProfileSettings settings = AppConfig.DefaultEntry.ProfileSettings;

    /// <summary>
    /// Lazily creates a pool with one worker and subscribes its JobCompleted and Idle events, plus
    /// this form's Disposed event, exactly once, because all of these happen only inside the null
    /// check.
    /// </summary>
    private WorkerPool Workers {
        get {
            if (workerPool == null) {
                workerPool = new WorkerPool(1);
                workerPool.JobCompleted += new WorkerPool.JobCallback(OnJobCompleted);
                workerPool.Idle += new WorkerPool.IdleCallback(OnIdle);
                Disposed += new EventHandler(OnDisposed);
            }
            return workerPool;
        }
    }

    /// <summary>
    /// InitializeComponent must run before BuildLayout, because CreateGrid and ArrangeControls read
    /// headerPanel and arrowPicture. RestoreSizeAndPosition runs before layout, so the grid is
    /// sized from whatever client size it leaves.
    /// </summary>
    public ItemEditorForm(TextPair pair, string remoteName, string localFolder) : base(new Size(800, 600)) {
        InitializeComponent();
        RestoreSizeAndPosition();
        BuildLayout();
        HookEvents();
        this.pair = pair;
        // The catalog is loaded by the selected proxy store's name and the pair, and is later
        // passed to both the upload and the delete calls in ApplyChanges.
        catalog = FileCache.Load(ProxyStore.Selected.Name, pair);
        this.remoteName = remoteName;
        this.localFolder = localFolder;
        // The format arguments are, in order, the pair's first value, its second value and the
        // remote name.
        remoteTextBox.Text = string.Format(StringTable.Get(27029), pair.FirstValue, pair.SecondValue, remoteName);
        localTextBox.Text = localFolder;
        StartComparison();
    }

    /// <summary>
    /// After moving to the UI thread, subscribes OnJobStatus to the job's later status changes,
    /// shows its current status and puts the form into the running state.
    /// </summary>
    private void OnJobCompleted(DownloadJob job) {
        if (InvokeRequired) {
            BeginInvoke(new WorkerPool.JobCallback(OnJobCompleted), new object[] { job });
            return;
        }
        job.StatusChanged += new DownloadJob.CompletionCallback(OnJobStatus);
        ShowStatus(job.Status);
        SetRunning(true);
    }

    private void OnJobStatus(DownloadJob job) {
        if (InvokeRequired) {
            BeginInvoke(new WorkerPool.JobCallback(OnJobStatus), new object[] { job });
            return;
        }
        ShowStatus(job.Status);
    }

    /// <summary>
    /// Runs when the pool has no more work and unlocks the controls that SetRunning(true) disabled.
    /// </summary>
    private void OnIdle() {
        if (InvokeRequired) {
            BeginInvoke(new WorkerPool.IdleCallback(OnIdle));
            return;
        }
        SetRunning(false);
    }

    /// <summary>
    /// Writes the status text directly; unlike OnJobStatus, it does not go through ShowStatus.
    /// </summary>
    private void OnJobStatusChanged(DownloadJob job) {
        if (InvokeRequired) {
            BeginInvoke(new DownloadJob.CompletionCallback(OnJobStatusChanged), new object[] { job });
            return;
        }
        statusLabel.Text = job.Status;
    }

    /// <summary>
    /// Uses AddChild on the extra group, while the other item handlers call Reparent on their
    /// group.
    /// </summary>
    private void OnItemAdded(FileNode node) {
        extraItems.AddChild(node);
    }

    private void OnItemChanged(FileNode node) {
        changedItems.Reparent(node);
    }

    private void OnItemUnmatched(FileNode node) {
        unmatchedItems.Reparent(node);
    }

    /// <summary>
    /// Walks down a folder, setting IsMarked on every child and recursing, so only leaf nodes reach
    /// orphanedItems. For a folder A holding file b and subfolder C with file d, the nodes b, C and
    /// d are marked, and b and d are reparented. Folders stay where they are. Each moved leaf gets
    /// a Target built from itself, which AddRows uses to fill the right-hand columns.
    /// </summary>
    private void OnItemOrphaned(FileNode node) {
        if (node.HasChildren) {
            FileNode[] children = node.ChildArray;
            for (int i = 0; i < children.Length; i++) {
                FileNode child = children[i];
                child.IsMarked = true;
                OnItemOrphaned(child);
            }
            return;
        }
        node.Target = new FileNode(node);
        orphanedItems.Reparent(node);
    }

    /// <summary>
    /// The stage check runs on the caller's thread before marshalling, so jobs in any other stage
    /// return at once without touching the UI.
    /// </summary>
    private void OnJobFinished(DownloadJob job) {
        if (UploadStage.Aborted != job.Stage) {
            return;
        }
        if (InvokeRequired) {
            BeginInvoke(new DownloadJob.CompletionCallback(OnJobFinished), new object[] { job });
            return;
        }
        RefreshGroups();
        // The status shows three counts: changed, unmatched and new items. Orphaned and extra
        // counts are not included.
        job.Status = string.Format(StringTable.Get(27105), changedItems.ItemCount, unmatchedItems.ItemCount, newItems.ItemCount);
        ShowStatus(job.Status);
    }

    /// <summary>
    /// Collects file nodes from the new group and uploads them from the local folder. When OptionC
    /// is set, it also collects catalog entries from the orphaned group and deletes them. After
    /// those calls return, it closes the form with DialogResult.OK.
    /// </summary>
    private void ApplyChanges() {
        List<FileNode> files = new List<FileNode>();
        NodeCollector.CollectFiles(newItems, ref files);
        FileOperations.UploadFiles(pair, remoteName, files.ToArray(), localFolder, catalog, settings);
        if (settings.OptionC) {
            List<CatalogEntry> entries = new List<CatalogEntry>();
            NodeCollector.CollectEntries(orphanedItems, ref entries);
            FileOperations.DeleteEntries(pair, entries.ToArray(), catalog);
        }
        DialogResult = DialogResult.OK;
        Close();
    }

    private void StopWorkers() {
        if (loadWorker != null) {
            loadWorker.Stop();
        }
        if (importJob != null) {
            importJob.Stop();
        }
        if (syncWorker != null) {
            syncWorker.Stop();
        }
    }

    /// <summary>
    /// Settings change only when the dialog returns OK. The new settings are stored both in this
    /// form and in the default config entry.
    /// </summary>
    private void ShowOptions() {
        OptionsDialog dialog = new OptionsDialog(settings);
        if (DialogResult.OK == dialog.ShowDialog()) {
            settings = dialog.Settings;
            AppConfig.DefaultEntry.ProfileSettings = settings;
        }
    }

    private void ShowStatus(string text) {
        statusLabel.Text = text;
    }

    /// <summary>
    /// Every input is disabled while running and the stop button is enabled, so exactly one of scan
    /// and stop is usable. Apply also needs at least one of the changed, unmatched or orphaned
    /// groups to have children. For example, if only the new group has items, apply stays disabled
    /// even when idle.
    /// </summary>
    private void SetRunning(bool running) {
        localTextBox.Enabled = !running;
        remoteTextBox.Enabled = !running;
        arrowPicture.Enabled = !running;
        grid.Enabled = !running;
        scanButton.Enabled = !running;
        applyButton.Enabled = !running && (changedItems.HasChildren || unmatchedItems.HasChildren || orphanedItems.HasChildren);
        stopButton.Enabled = running;
        optionsLink.Enabled = !running;
        changedButton.Enabled = !running;
        unmatchedButton.Enabled = !running;
        orphanedButton.Enabled = !running;
        newButton.Enabled = !running;
        extraButton.Enabled = !running;
        // On entering the running state, unchecks the changed, unmatched, new and extra buttons so
        // no group appears selected during a scan.
        if (running) {
            changedButton.Checked = false;
            unmatchedButton.Checked = false;
            newButton.Checked = false;
            extraButton.Checked = false;
        }
    }

    /// <summary>
    /// The grid must exist before ArrangeControls positions it, and the tool strip must be docked
    /// first so its Top can bound the grid's height.
    /// </summary>
    private void BuildLayout() {
        CreateGrid();
        CreateToolStrip();
        ArrangeControls();
    }

    private void HookEvents() {
        SizeChanged += new EventHandler(OnFormSizeChanged);
        helpLink.Click += (sender, e) => HelpLauncher.ShowHelpTopic(UiText.ComparisonHelp);
    }

    private void CreateGrid() {
        grid = new DataGrid();
        grid.CellPainter = new IconCellPainter(grid);
        grid.ImageList = IconCache.Images;
        grid.Top = headerPanel.Bottom;
        grid.Width = ClientSize.Width;
        grid.Height = ClientSize.Height - headerPanel.Bottom;
        // The row height is 1.8 times the measured text height, truncated to an int. For example,
        // a height of 16 gives 28. The header uses the same height.
        grid.RowTemplate.Height = (int)(TextRenderer.MeasureText(StringTable.Get(26916), grid.Font).Height * 1.8);
        grid.Header.Height = grid.RowTemplate.Height;
        Controls.Add(grid);
        // These eight columns are indexed 0 to 7. AddRows fills indexes 1 to 3 and 5 to 7, and
        // OnGridSizeChanged sizes all eight by position, so adding or reordering columns must
        // update both methods.
        grid.Columns.AddRange(new ColumnHeader2[] {
            new ColumnHeader2(StringTable.Get(16595), StringTable.Get(16595)),
            new ColumnHeader2(StringTable.Get(26921), StringTable.Get(26931)),
            new ColumnHeader2(StringTable.Get(26938), StringTable.Get(26940)),
            new ColumnHeader2(StringTable.Get(26887), StringTable.Get(26889)),
            new ColumnHeader2(StringTable.Get(26896), ""),
            new ColumnHeader2(StringTable.Get(26910), StringTable.Get(26976)),
            new ColumnHeader2(StringTable.Get(26987), StringTable.Get(26989)),
            new ColumnHeader2(StringTable.Get(26996), StringTable.Get(27006))
        });
        // Column widths are fractions of the grid width, so they are recomputed whenever the grid
        // resizes.
        grid.SizeChanged += new EventHandler(OnGridSizeChanged);
    }

    private void CreateToolStrip() {
        toolStrip.Font = new Font(StringTable.Get(26945), 9.75f);
        // With ImageScaling set to None on each button, images are drawn at their own size instead
        // of being scaled to 32 by 32.
        toolStrip.ImageScalingSize = new Size(32, 32);
        toolStrip.Dock = DockStyle.Bottom;
        Controls.Add(toolStrip);

        scanButton.Text = StringTable.Get(26628);
        scanButton.ToolTipText = StringTable.Get(26689);
        scanButton.Enabled = true;
        scanButton.Image = glacier_ui.Properties.Resources.Image090;
        scanButton.ImageScaling = ToolStripItemImageScaling.None;
        scanButton.Padding = new Padding(5);
        scanButton.Margin = new Padding(2, 2, 3, 2);
        scanButton.Click += new EventHandler(OnScanClick);
        toolStrip.Items.Add(scanButton);

        applyButton.Text = StringTable.Get(26636);
        applyButton.ToolTipText = StringTable.Get(26648);
        applyButton.Enabled = false;
        applyButton.Image = glacier_ui.Properties.Resources.Image079;
        applyButton.ImageScaling = ToolStripItemImageScaling.None;
        applyButton.Padding = new Padding(5);
        applyButton.Margin = new Padding(2, 2, 3, 2);
        applyButton.Click += new EventHandler(OnApplyClick);
        toolStrip.Items.Add(applyButton);

        stopButton.Text = StringTable.Get(26848);
        stopButton.ToolTipText = StringTable.Get(26853);
        stopButton.Enabled = false;
        stopButton.Image = glacier_ui.Properties.Resources.Image018;
        stopButton.ImageScaling = ToolStripItemImageScaling.None;
        stopButton.Padding = new Padding(5);
        stopButton.Margin = new Padding(2, 2, 3, 2);
        stopButton.Click += new EventHandler(OnStopClick);
        toolStrip.Items.Add(stopButton);
        toolStrip.Items.Add(new ToolStripSeparator());

        optionsLink.AutoSize = true;
        optionsLink.Text = StringTable.Get(26776);
        optionsLink.Margin = new Padding(10, 10, 0, 0);
        optionsLink.Enabled = false;
        optionsLink.Click += new EventHandler(OnOptionsClick);
        toolStrip.Items.Add(optionsLink);

        // The five group buttons are right-aligned. A ToolStrip places right-aligned items from
        // the right edge in the order they are added, so they read from left to right as changed,
        // unmatched, orphaned, extra and new.
        newButton.Text = StringTable.Get(26952);
        newButton.ToolTipText = StringTable.Get(26956);
        newButton.Alignment = ToolStripItemAlignment.Right;
        newButton.Enabled = false;
        newButton.Image = glacier_ui.Properties.Resources.Image098;
        newButton.ImageScaling = ToolStripItemImageScaling.None;
        newButton.Padding = new Padding(5);
        newButton.Margin = new Padding(2, 2, 3, 2);
        newButton.Click += new EventHandler(OnNewClick);
        toolStrip.Items.Add(newButton);

        extraButton.Text = StringTable.Get(26750);
        extraButton.ToolTipText = StringTable.Get(26665);
        extraButton.Alignment = ToolStripItemAlignment.Right;
        // Unlike the other group buttons, the extra button is hidden rather than disabled;
        // RefreshGroups shows it only when the extra group has children.
        extraButton.Visible = false;
        extraButton.Image = glacier_ui.Properties.Resources.Image101;
        extraButton.ImageScaling = ToolStripItemImageScaling.None;
        extraButton.Padding = new Padding(5);
        extraButton.Margin = new Padding(2, 2, 3, 2);
        extraButton.Click += new EventHandler(OnExtraClick);
        toolStrip.Items.Add(extraButton);

        orphanedButton.Text = StringTable.Get(26821);
        orphanedButton.ToolTipText = StringTable.Get(26829);
        orphanedButton.Alignment = ToolStripItemAlignment.Right;
        orphanedButton.Enabled = false;
        orphanedButton.Image = glacier_ui.Properties.Resources.Image100;
        orphanedButton.ImageScaling = ToolStripItemImageScaling.None;
        orphanedButton.Padding = new Padding(5);
        orphanedButton.Margin = new Padding(2, 2, 3, 2);
        orphanedButton.Click += new EventHandler(OnOrphanedClick);
        toolStrip.Items.Add(orphanedButton);

        unmatchedButton.Text = StringTable.Get(27332);
        unmatchedButton.ToolTipText = StringTable.Get(26788);
        unmatchedButton.Alignment = ToolStripItemAlignment.Right;
        unmatchedButton.Enabled = false;
        unmatchedButton.Image = glacier_ui.Properties.Resources.Image099;
        unmatchedButton.ImageScaling = ToolStripItemImageScaling.None;
        unmatchedButton.Padding = new Padding(5);
        unmatchedButton.Margin = new Padding(2, 2, 3, 2);
        unmatchedButton.Click += new EventHandler(OnUnmatchedClick);
        toolStrip.Items.Add(unmatchedButton);

        changedButton.Text = StringTable.Get(27328);
        changedButton.ToolTipText = StringTable.Get(26752);
        changedButton.Alignment = ToolStripItemAlignment.Right;
        changedButton.Enabled = false;
        changedButton.Image = glacier_ui.Properties.Resources.Image102;
        changedButton.ImageScaling = ToolStripItemImageScaling.None;
        changedButton.Padding = new Padding(5);
        changedButton.Margin = new Padding(2, 2, 3, 2);
        changedButton.Click += new EventHandler(OnChangedClick);
        toolStrip.Items.Add(changedButton);
        toolStrip.BringToFront();
    }

    /// <summary>
    /// Each Show method does nothing for an empty group, leaving the grid and the checked button as
    /// they were. Otherwise it checks only its own button and rebuilds the grid inside
    /// BeginUpdate/EndUpdate so the rows repaint once.
    /// </summary>
    private void ShowChangedItems() {
        if (!changedItems.HasChildren) {
            return;
        }
        changedButton.Checked = true;
        unmatchedButton.Checked = false;
        orphanedButton.Checked = false;
        newButton.Checked = false;
        extraButton.Checked = false;
        grid.BeginUpdate();
        AddRows(null, changedItems);
        grid.EndUpdate();
    }

    private void ShowUnmatchedItems() {
        if (!unmatchedItems.HasChildren) {
            return;
        }
        changedButton.Checked = false;
        unmatchedButton.Checked = true;
        orphanedButton.Checked = false;
        newButton.Checked = false;
        extraButton.Checked = false;
        grid.BeginUpdate();
        AddRows(null, unmatchedItems);
        grid.EndUpdate();
    }

    private void ShowOrphanedItems() {
        if (!orphanedItems.HasChildren) {
            return;
        }
        changedButton.Checked = false;
        unmatchedButton.Checked = false;
        orphanedButton.Checked = true;
        newButton.Checked = false;
        extraButton.Checked = false;
        grid.BeginUpdate();
        AddRows(null, orphanedItems);
        grid.EndUpdate();
    }

    private void ShowNewItems() {
        if (!newItems.HasChildren) {
            return;
        }
        changedButton.Checked = false;
        unmatchedButton.Checked = false;
        orphanedButton.Checked = false;
        newButton.Checked = true;
        extraButton.Checked = false;
        grid.BeginUpdate();
        AddRows(null, newItems);
        grid.EndUpdate();
    }

    private void ShowExtraItems() {
        if (!extraItems.HasChildren) {
            return;
        }
        changedButton.Checked = false;
        unmatchedButton.Checked = false;
        orphanedButton.Checked = false;
        newButton.Checked = false;
        extraButton.Checked = true;
        grid.BeginUpdate();
        AddRows(null, extraItems);
        grid.EndUpdate();
    }

    /// <summary>
    /// Builds one row per node, recursing through the tree. A null parent clears the grid and adds
    /// the node as an expanded top-level row; otherwise the row becomes a child of parent.
    /// </summary>
    private void AddRows(NodeItem parent, FileNode node) {
        if (parent == null) {
            grid.Rows.Clear();
        }
        NodeItem row = new NodeItem(node);
        string first;
        // Column 1 holds a formatted child count for folders, nothing for marked leaves, and the
        // timestamp for other leaves.
        if (node.HasChildren) {
            first = string.Format(StringTable.Get(6055), node.ItemCount);
        } else if (node.IsMarked) {
            first = null;
        } else {
            first = node.Timestamp.ToString();
        }
        row[1] = first;
        // Marked leaves leave their size and category blank, so their data appears only through
        // Target in columns 5 to 7. Column 4 is never filled here.
        if (node.HasChildren || !node.IsMarked) {
            row[2] = ByteSizeFormatter.Format(node.TotalSize, true);
        }
        row[3] = node.IsMarked ? null : node.Category;
        if (node.Target != null) {
            row[5] = node.Target.HasChildren
                ? string.Format(StringTable.Get(6055), node.Target.ItemCount)
                : node.Target.Timestamp.ToString();
            row[6] = ByteSizeFormatter.Format(node.Target.TotalSize, true);
            row[7] = node.Target.Category;
        }
        // Level is used as the icon index: 0 for folders, and for files the IconCache index found
        // from the file name.
        row.Level = node.HasChildren ? 0 : IconCache.GetIconIndex(node.Name);
        if (parent == null) {
            row.IsExpanded = true;
            grid.Rows.Add(row);
        } else {
            parent.Nodes.Add(row);
        }
        // Children are added in two passes, folders first and then files, each in ChildArray
        // order. For example, children [x.txt, Sub, y.txt] give the rows Sub (with its subtree),
        // x.txt, y.txt.
        FileNode[] children = node.ChildArray;
        for (int i = 0; i < children.Length; i++) {
            if (children[i].HasChildren) {
                AddRows(row, children[i]);
            }
        }
        children = node.ChildArray;
        for (int i = 0; i < children.Length; i++) {
            if (!children[i].HasChildren) {
                AddRows(row, children[i]);
            }
        }
    }

    /// <summary>
    /// Recalculates totals and puts counts in the labels for each non-empty group, and restores the
    /// plain label for empty ones. Only the first non-empty group, in the order changed, unmatched,
    /// orphaned, new, is drawn into the grid. For example, with no changed items and three
    /// unmatched ones, unmatched is checked and shown, while orphaned and new only get their
    /// counts.
    /// </summary>
    private void RefreshGroups() {
        if (changedItems.HasChildren) {
            FileNode.RecalculateTotals(changedItems);
            changedButton.Checked = true;
            changedButton.Text = string.Format(StringTable.Get(6064), changedItems.ItemCount);
            grid.BeginUpdate();
            AddRows(null, changedItems);
            grid.EndUpdate();
        } else {
            changedButton.Checked = false;
            changedButton.Text = StringTable.Get(27328);
        }

        if (unmatchedItems.HasChildren) {
            FileNode.RecalculateTotals(unmatchedItems);
            unmatchedButton.Text = string.Format(StringTable.Get(6078), unmatchedItems.ItemCount);
            if (!changedItems.HasChildren) {
                unmatchedButton.Checked = true;
                grid.BeginUpdate();
                AddRows(null, unmatchedItems);
                grid.EndUpdate();
            }
        } else {
            unmatchedButton.Checked = false;
            unmatchedButton.Text = StringTable.Get(27332);
        }

        if (orphanedItems.HasChildren) {
            FileNode.RecalculateTotals(orphanedItems);
            orphanedButton.Text = string.Format(StringTable.Get(6024), orphanedItems.ItemCount);
            if (!changedItems.HasChildren && !unmatchedItems.HasChildren) {
                orphanedButton.Checked = true;
                grid.BeginUpdate();
                AddRows(null, orphanedItems);
                grid.EndUpdate();
            }
        } else {
            orphanedButton.Checked = false;
            orphanedButton.Text = StringTable.Get(26821);
        }

        if (newItems.HasChildren) {
            FileNode.RecalculateTotals(newItems);
            newButton.Text = string.Format(StringTable.Get(6042), newItems.ItemCount);
            if (!changedItems.HasChildren && !unmatchedItems.HasChildren && !orphanedItems.HasChildren) {
                newButton.Checked = true;
                grid.BeginUpdate();
                AddRows(null, newItems);
                grid.EndUpdate();
            }
        } else {
            newButton.Checked = false;
            newButton.Text = StringTable.Get(26952);
        }

        // The extra group is never drawn automatically; it only sets the button's visibility and
        // label.
        if (extraItems.HasChildren) {
            extraButton.Visible = true;
            FileNode.RecalculateTotals(extraItems);
            extraButton.Text = string.Format(StringTable.Get(6112), extraItems.ItemCount);
            return;
        }
        extraButton.Visible = false;
    }

    /// <summary>
    /// Centres the arrow on the form's client width and places the two text boxes 15 pixels to
    /// either side with equal widths. For a width of 661 and an arrow 32 wide: centre 330, arrow
    /// left 314, local width 299, remote left 361.
    /// </summary>
    private void ArrangeControls() {
        Size size = ClientSize;
        int center = size.Width / 2;
        arrowPicture.Left = center - arrowPicture.Width / 2;
        localTextBox.Left = 0;
        localTextBox.Width = arrowPicture.Left - 15;
        remoteTextBox.Left = center + arrowPicture.Width / 2 + 15;
        remoteTextBox.Width = localTextBox.Width;
        grid.Top = headerPanel.Bottom;
        grid.Width = ClientSize.Width;
        // The grid fills the space from the header's bottom down to the tool strip's top.
        if (toolStrip != null) {
            grid.Height = toolStrip.Top - grid.Top;
        }
    }

    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent() {
        iconPicture = new PictureBox();
        descriptionLabel = new Label();
        titleLabel = new Label();
        statusStrip = new StatusStrip();
        statusLabel = new ToolStripStatusLabel();
        separator = new BorderedUserControl();
        helpLink = new HoverLinkLabel();
        headerPanel = new Panel();
        remoteTextBox = new TextBox();
        arrowPicture = new PictureBox();
        localTextBox = new TextBox();
        ((System.ComponentModel.ISupportInitialize)iconPicture).BeginInit();
        statusStrip.SuspendLayout();
        headerPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)arrowPicture).BeginInit();
        SuspendLayout();
        //
        // iconPicture
        //
        iconPicture.Image = glacier_ui.Properties.Resources.Image060;
        iconPicture.Location = new Point(16, 15);
        iconPicture.Margin = new Padding(4);
        iconPicture.Name = StringTable.Get(29189);
        iconPicture.Size = new Size(48, 48);
        iconPicture.SizeMode = PictureBoxSizeMode.AutoSize;
        iconPicture.TabIndex = 0;
        iconPicture.TabStop = false;
        //
        // descriptionLabel
        //
        descriptionLabel.AutoSize = true;
        descriptionLabel.Location = new Point(79, 47);
        descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        descriptionLabel.Name = StringTable.Get(29334);
        descriptionLabel.Size = new Size(475, 16);
        descriptionLabel.TabIndex = 4;
        descriptionLabel.Text = StringTable.Get(6101);
        //
        // titleLabel
        //
        titleLabel.AutoSize = true;
        titleLabel.Font = new Font(StringTable.Get(29367), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
        titleLabel.Location = new Point(79, 15);
        titleLabel.Margin = new Padding(4, 0, 4, 0);
        titleLabel.Name = StringTable.Get(29398);
        titleLabel.Size = new Size(127, 16);
        titleLabel.TabIndex = 14;
        titleLabel.Text = StringTable.Get(6084);
        //
        // statusStrip
        //
        statusStrip.Items.AddRange(new ToolStripItem[] { statusLabel });
        statusStrip.Location = new Point(0, 478);
        statusStrip.Name = StringTable.Get(31689);
        statusStrip.Size = new Size(661, 22);
        statusStrip.TabIndex = 41;
        statusStrip.Text = StringTable.Get(31689);
        //
        // statusLabel
        //
        statusLabel.Name = StringTable.Get(31706);
        statusLabel.Size = new Size(646, 17);
        statusLabel.Spring = true;
        statusLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // separator
        //
        separator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        separator.Location = new Point(16, 81);
        separator.Name = StringTable.Get(32673);
        separator.Size = new Size(635, 2);
        separator.TabIndex = 42;
        separator.TabStop = false;
        //
        // helpLink
        //
        helpLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        helpLink.AutoSize = true;
        helpLink.Location = new Point(581, 9);
        helpLink.Name = StringTable.Get(25675);
        helpLink.RightToLeft = RightToLeft.No;
        helpLink.Size = new Size(73, 16);
        helpLink.TabIndex = 43;
        helpLink.TabStop = true;
        helpLink.Text = StringTable.Get(25952);
        //
        // headerPanel
        //
        headerPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        headerPanel.Controls.Add(remoteTextBox);
        headerPanel.Controls.Add(arrowPicture);
        headerPanel.Controls.Add(localTextBox);
        headerPanel.Location = new Point(12, 89);
        headerPanel.Name = StringTable.Get(6125);
        headerPanel.Size = new Size(637, 33);
        headerPanel.TabIndex = 44;
        //
        // remoteTextBox
        //
        remoteTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        remoteTextBox.Location = new Point(393, 3);
        remoteTextBox.Name = StringTable.Get(5963);
        remoteTextBox.ReadOnly = true;
        remoteTextBox.Size = new Size(241, 22);
        remoteTextBox.TabIndex = 17;
        //
        // arrowPicture
        //
        arrowPicture.Anchor = AnchorStyles.Top;
        arrowPicture.Image = glacier_ui.Properties.Resources.Image072;
        arrowPicture.Location = new Point(285, 6);
        arrowPicture.Name = StringTable.Get(6004);
        arrowPicture.Size = new Size(32, 16);
        arrowPicture.SizeMode = PictureBoxSizeMode.AutoSize;
        arrowPicture.TabIndex = 16;
        arrowPicture.TabStop = false;
        //
        // localTextBox
        //
        localTextBox.Location = new Point(3, 3);
        localTextBox.Name = StringTable.Get(5991);
        localTextBox.ReadOnly = true;
        localTextBox.Size = new Size(179, 22);
        localTextBox.TabIndex = 15;
        //
        // ItemEditorForm
        //
        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(661, 500);
        Controls.Add(headerPanel);
        Controls.Add(helpLink);
        Controls.Add(separator);
        Controls.Add(statusStrip);
        Controls.Add(titleLabel);
        Controls.Add(descriptionLabel);
        Controls.Add(iconPicture);
        Font = new Font(StringTable.Get(29367), 9.75f);
        Margin = new Padding(4);
        Name = StringTable.Get(5977);
        StartPosition = FormStartPosition.Manual;
        Text = StringTable.Get(6084);
        ((System.ComponentModel.ISupportInitialize)iconPicture).EndInit();
        statusStrip.ResumeLayout(false);
        statusStrip.PerformLayout();
        headerPanel.ResumeLayout(false);
        headerPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)arrowPicture).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Subscribed only inside Workers, when the pool is created, so workerPool is set whenever this
    /// runs.
    /// </summary>
    private void OnDisposed(object sender, EventArgs e) {
        workerPool.Stop();
    }

    private void OnFormSizeChanged(object sender, EventArgs e) {
        ArrangeControls();
    }

    /// <summary>
    /// The fractions add up to 98 percent of the client width. For a width of 1000 the columns get
    /// 250, 110, 100, 130, 50, 110, 100 and 130 pixels, a total of 980.
    /// </summary>
    private void OnGridSizeChanged(object sender, EventArgs e) {
        int width = grid.ClientSize.Width;
        grid.Columns[0].Width = (int)(width * 0.25);
        grid.Columns[1].Width = (int)(grid.ClientSize.Width * 0.11);
        grid.Columns[2].Width = (int)(grid.ClientSize.Width * 0.1);
        grid.Columns[3].Width = (int)(grid.ClientSize.Width * 0.13);
        grid.Columns[4].Width = (int)(grid.ClientSize.Width * 0.05);
        grid.Columns[5].Width = (int)(grid.ClientSize.Width * 0.11);
        grid.Columns[6].Width = (int)(grid.ClientSize.Width * 0.1);
        grid.Columns[7].Width = (int)(grid.ClientSize.Width * 0.13);
    }

    /// <summary>
    /// Starts a fresh comparison, the same call the constructor makes.
    /// </summary>
    private void OnScanClick(object sender, EventArgs e) {
        StartComparison();
    }

    private void OnApplyClick(object sender, EventArgs e) {
        ApplyChanges();
    }

    private void OnStopClick(object sender, EventArgs e) {
        StopWorkers();
    }

    private void OnOptionsClick(object sender, EventArgs e) {
        ShowOptions();
    }

    private void OnNewClick(object sender, EventArgs e) {
        ShowNewItems();
    }

    private void OnExtraClick(object sender, EventArgs e) {
        ShowExtraItems();
    }

    private void OnOrphanedClick(object sender, EventArgs e) {
        ShowOrphanedItems();
    }

    private void OnUnmatchedClick(object sender, EventArgs e) {
        ShowUnmatchedItems();
    }

    private void OnChangedClick(object sender, EventArgs e) {
        ShowChangedItems();
    }
}
