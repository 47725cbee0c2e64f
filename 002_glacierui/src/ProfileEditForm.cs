/*
 * A form that sorts file tree nodes into added, changed, removed, ignored and upload groups, shows
 * one group at a time in an ObjectTree, and hands the upload group and, depending on the options,
 * the removed group to FileTransfer. The constructor builds the designer controls, then the tree
 * and the bottom tool strip, and only then wires the resize handler. Work queued on the TaskQueue
 * reports back through events that may arrive off the UI thread, so each handler re-posts itself
 * with BeginInvoke before touching controls. SetBusy locks the editing controls while tasks run,
 * and UpdateGroups refreshes the button captions and picks which group is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public partial class ProfileEditForm : SettingsForm  {

    /// <summary>
    /// Created lazily by the TaskQueue property, which also hooks its events, so code should go
    /// through the property rather than this field.
    /// </summary>
    private Display taskQueue;
    private ObjectTree objectTree;
    private TaskContext uploadArchive;
    private FolderInfo vaultDescription;
    private string uploadArchiveName;
    private string uploadFileName;
    /// <summary>
    /// Root nodes of the groups; each Show*Nodes method and UpdateGroups renders one of these roots
    /// as the top of the tree, and SetBusy and StartUpload read them, so they must be set before
    /// those run.
    /// </summary>
    private TreeNode2 uploadNodes;
    private TreeNode2 unchangedNodes;
    private TreeNode2 changedNodes;
    private TreeNode2 addedNodes;
    private TreeNode2 ignoredNodes;
    private TreeNode2 removedNodes;
    /// <summary>
    /// Running jobs that StopTasks halts; any of them may be null when it was never started.
    /// </summary>
    private FileHashJob hashJob;
    private TreeScanTask scanTask;
    private TreeLoadTask loadTask;
    private IContainer components;
    private PictureBox iconPictureBox;
    private Label destinationLabel;
    private Label sourceLabel;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private DividerLine divider;
    private ActionHost helpLink;
    private Panel headerPanel;
    private TextBox descriptionTextBox;
    private PictureBox arrowPictureBox;
    private TextBox fileNameTextBox;

    /// <summary>
    /// Creates the queue on first access and subscribes the form's handlers and the Disposed hook
    /// at the same time, so the subscriptions happen once and OnDisposed never runs with a null
    /// queue.
    /// </summary>
    private Display TaskQueue {
        get {
            if (taskQueue == null)
            {
                taskQueue = new Display(1);
                taskQueue.TaskQueued += new Display.TaskHandler(this.OnTaskStarted);
                taskQueue.AllDone += new Display.IdleHandler(this.OnQueueIdle);
                this.Disposed += new EventHandler(this.OnDisposed);
            }
            return taskQueue;
        }
    }

    /// <summary>
    /// Runs when the queue takes a task; on the UI thread it subscribes OnTaskStatus to that task's
    /// Finished event, shows its current status and locks the form. Called from another thread, it
    /// posts itself to the UI thread and returns.
    /// </summary>
    private void OnTaskStarted (AppInfo task)
    {
        if (this.InvokeRequired)
        {
            Display.TaskHandler loadFilesCompleteDelegate = new Display.TaskHandler(this.OnTaskStarted);
            this.BeginInvoke(loadFilesCompleteDelegate, new object[] { task });
        }
        else
        {
            task.Finished += new AppInfo.ItemEventHandler(this.OnTaskStatus);
            this.SetStatus(task.Status);
            this.SetBusy(true);
        }
    }

    /// <summary>
    /// Shows a finished task's final status text, re-posting itself to the UI thread first when
    /// needed.
    /// </summary>
    private void OnTaskStatus(AppInfo task)
    {
        if (this.InvokeRequired)
        {
            Display.TaskHandler loadFilesCompleteDelegate = new Display.TaskHandler(this.OnTaskStatus);
            this.BeginInvoke(loadFilesCompleteDelegate, new object[] { task });
        }
        else
        {
            this.SetStatus(task.Status);
        }
    }

	/// <summary>
	/// Unlocks the form once the queue reports that all its tasks are done, marshalled to the UI
	/// thread in the same way as the other handlers.
	/// </summary>
	private void OnQueueIdle ()
    {
        if (this.InvokeRequired)
        {
            Display.IdleHandler loadFilesCompleteDelegate = new Display.IdleHandler(this.OnQueueIdle);
            this.BeginInvoke(loadFilesCompleteDelegate, new object[] {});
        }
        else
        {
            this.SetBusy(false);
        }
    }

	/// <summary>
	/// Tool strip items are created here at field initialisation, before the constructor body, so
	/// CreateToolStrip only configures and adds them.
	/// </summary>
	private ToolStrip toolStrip = new ToolStrip();
	private ToolStripButton scanButton = new ToolStripButton();
    private ToolStripButton uploadButton = new ToolStripButton();
	private ToolStripButton stopButton = new ToolStripButton();
	private LinkLabelHost optionsLink = new LinkLabelHost();
	private ToolStripButton addedButton = new ToolStripButton();
	private ToolStripButton changedButton = new ToolStripButton();
	private ToolStripButton removedButton = new ToolStripButton();
	private ToolStripButton ignoredButton = new ToolStripButton();
	private ToolStripButton uploadListButton = new ToolStripButton();

    /// <summary>
    /// Starts from the saved settings; ShowOptions replaces this value, and StartUpload reads it
    /// when building the transfer.
    /// </summary>
    private Options options = AppSettings.Instance.Culture;

    /// <summary>
    /// The order of steps matters: the layout code reads the designer's headerPanel and ClientSize,
    /// and the resize handler calls ArrangeControls, which needs objectTree, so events are attached
    /// only after BuildLayout.
    /// </summary>
    public ProfileEditForm(TaskContext session, String archiveName, String fileName)
                        : base(new global::System.Drawing.Size(800, 600))
    {
        InitializeComponent();

        // Done before BuildLayout so the tree is sized from the restored client area rather than
        // the designer size.
        RestoreSizeAndPosition();

        BuildLayout();
        AttachEvents();

        // The session is kept for StartUpload; the inventory is loaded once here and reused for
        // every transfer started from this form.
        uploadArchive = session;
        vaultDescription = VaultFileStore.LoadInventory(NameFormatter.SelectedAccount.li, session);
        uploadArchiveName = archiveName;
        uploadFileName = fileName;

        // The description box combines two values from the session with the archive name through a
        // format string from the string table.
        descriptionTextBox.Text = string.Format(StringTable2.a(32656), session.a, session.b, archiveName);
        fileNameTextBox.Text = fileName;

        d();
    }


    /// <summary>
    /// Same marshalling pattern as OnTaskStatus, writing the status label directly.
    /// </summary>
    private void ShowTaskStatus (AppInfo task)
    {
        if (this.InvokeRequired)
        {
            AppInfo.ItemEventHandler loadFilesCompleteDelegate = new AppInfo.ItemEventHandler(this.ShowTaskStatus);
            this.BeginInvoke(loadFilesCompleteDelegate, new object[] { task });
        }
        else
        {
            statusLabel.Text = task.Status;
        }
    }

    private void AddIgnoredNode(TreeNode2 node)
    {
        ignoredNodes.AddChild(node);
    }

    private void RebaseAddedNode(TreeNode2 node)
    {
        addedNodes.Rebase(node);
    }

    private void RebaseChangedNode(TreeNode2 node)
    {
        changedNodes.Rebase(node);
    }

    /// <summary>
    /// Leaves get a copy of themselves as Target and are rebased under removedNodes; folders are
    /// not moved themselves, only their descendants. AddTreeNode later shows a read-only node's
    /// data in the target columns only.
    /// </summary>
    private void MoveToRemoved(TreeNode2 node)
    {
        if (!node.HasChildren)
        {
            node.Target = new TreeNode2(node);
            removedNodes.Rebase(node);
        }
        else
        {
            // Marking each child read-only before recursing makes AddTreeNode blank its local
            // modified time and path, so removed entries show only their copied target side.
            foreach (TreeNode2 child in node.Children)
            {
                child.IsReadOnly = true;

                MoveToRemoved(child);
            }
        }
    }

    /// <summary>
    /// Refreshes the groups and writes a summary of added, changed and upload counts into the
    /// task's status and the status label.
    /// </summary>
    private void OnTaskCompleted(AppInfo task)
    {
        // The filter runs before marshalling, so tasks with any other ConfigFilePath value are
        // dropped on whatever thread raised the event.
        if (7 != task.ConfigFilePath) return;

        if (this.InvokeRequired)
        {
            AppInfo.ItemEventHandler loadFilesCompleteDelegate = new AppInfo.ItemEventHandler(this.OnTaskCompleted);
            this.BeginInvoke(loadFilesCompleteDelegate, new object[] { task });
        }
        else
        {
            UpdateGroups();
            task.Status = string.Format(StringTable2.a(32652), addedNodes.ItemCount, changedNodes.ItemCount, uploadNodes.ItemCount);
            SetStatus(task.Status);
        }
    }

    /// <summary>
    /// Sends the upload group to FileTransfer, optionally queues the removed group as well, and
    /// closes the form with OK.
    /// </summary>
    private void StartUpload()
    {
        // When this flag is set no transfer is started: the user sees a Yes/No message, and Yes
        // opens a mail link through the help launcher; the form stays open either way.
        if (AppState.gr_)
        {
            var result = MessageBox.Show(
                    glacier_ui.Properties.Resources.TextCb + StringTable2.a(20260) + glacier_ui.Properties.Resources.TextBx,
                    ReportStrings.DebugInfo,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Asterisk);
            if (DialogResult.Yes == result)
                HelpLauncher.ShowHelpFile(ReportStrings.Mailto(StringTable2.a(32719)));
            return;
        }

        // CollectNodes fills the list from the upload group's tree so it can be passed as an
        // array.
        List<TreeNode2> nodeList = new List<TreeNode2>();

        NodeCollector.CollectNodes(uploadNodes, ref nodeList);
        FileTransfer.ProcessEntries(uploadArchive, uploadArchiveName, nodeList.ToArray(), uploadFileName, vaultDescription, options);

        // Removed entries are queued only when the current options have Visible set; otherwise
        // they are left out of the transfer.
        if (options.Visible)
        {
            List<FileEntry> entryList = new List<FileEntry>();
            NodeCollector.CollectInfos(removedNodes, ref entryList);
            FileTransfer.EnqueueItems(uploadArchive, entryList.ToArray(), vaultDescription);
        }

        // Setting DialogResult tells a caller that used ShowDialog that the upload was started.
        DialogResult = DialogResult.OK;
        Close();
    }

	/// <summary>
	/// Asks each job that exists to stop; the form is unlocked later through OnQueueIdle, not here.
	/// </summary>
	private void StopTasks()
    {
        if (null != this.hashJob)
            this.hashJob.Stop();

        if (null != this.scanTask)
            this.scanTask.Stop();

        if (null != this.loadTask)
            this.loadTask.Stop();
    }

    /// <summary>
    /// The options dialog edits a copy; only on OK are the new settings stored both in the field
    /// and in AppSettings, so a cancelled dialog changes nothing.
    /// </summary>
    private void ShowOptions()
    {
        OptionsDialog uploadForm = new OptionsDialog(options);
        if (DialogResult.OK == uploadForm.ShowDialog())
        {
            options = uploadForm.Settings;
            AppSettings.Instance.Culture = options;
        }
    }

    private void SetStatus (string strStatus)
    {
        this.statusLabel.Text = strStatus;
    }

    /// <summary>
    /// While busy, the stop button is the only enabled control; when idle, upload is enabled only
    /// if at least one of the added, changed or removed groups has children, so an empty result
    /// cannot be uploaded.
    /// </summary>
    private void SetBusy(bool uploadUnderway)
    {
        this.fileNameTextBox.Enabled = !uploadUnderway;
        this.descriptionTextBox.Enabled = !uploadUnderway;
        this.scanButton.Enabled = !uploadUnderway;
        this.arrowPictureBox.Enabled = !uploadUnderway;
        this.objectTree.Enabled = !uploadUnderway;
        this.uploadButton.Enabled = !uploadUnderway && (addedNodes.HasChildren || changedNodes.HasChildren || removedNodes.HasChildren);
        this.ignoredButton.Enabled = !uploadUnderway;
        this.changedButton.Enabled = !uploadUnderway;
        this.removedButton.Enabled = !uploadUnderway;
        this.optionsLink.Enabled = !uploadUnderway;
        this.addedButton.Enabled = !uploadUnderway;
        this.stopButton.Enabled = uploadUnderway;
        this.uploadListButton.Enabled = !uploadUnderway;

        // Clears the check marks on the group buttons while tasks run.
        if (uploadUnderway)
        {
            this.addedButton.Checked = false;
            this.changedButton.Checked = false;
            this.ignoredButton.Checked = false;
            this.uploadListButton.Checked = false;
        }

    }

	/// <summary>
	/// CreateObjectTree must run before ArrangeControls, which positions the tree against the tool
	/// strip created in between.
	/// </summary>
	private void BuildLayout()
    {
        CreateObjectTree();
        CreateToolStrip();
        ArrangeControls();
    }

    /// <summary>
    /// Only the form resize and help link are wired here; the tool strip buttons are wired as they
    /// are built.
    /// </summary>
    private void AttachEvents()
    {
        this.SizeChanged += new EventHandler(this.Form_SizeChanged);
        this.helpLink.Click += new EventHandler(HelpLink_Click);
    }


    /// <summary>
    /// Builds the tree control below the header panel and filling the rest of the client area;
    /// ArrangeControls later shortens it to stop at the tool strip.
    /// </summary>
    private void CreateObjectTree ()
    {
        objectTree = new ObjectTree();
        objectTree.ff_ = new ScrollSynchronizer(objectTree);
        objectTree.fd_ = IconCache.Images;

        objectTree.Top = headerPanel.Bottom;

        Size wi = ClientSize;
        objectTree.Width = wi.Width;

        objectTree.Height = wi.Height - headerPanel.Bottom;

        // The value is 1.8 times the height of a sample string in the tree's font and is
        // truncated; a 16-pixel text height gives 28.8, stored as 28. The same value is copied to
        // b.b.
        objectTree.c.Size = (int)(System.Windows.Forms.TextRenderer.MeasureText(StringTable2.a(32708), objectTree.Font).Height * 1.8);

        objectTree.b.b = objectTree.c.Size;

        this.Controls.Add(objectTree);

        // Exactly eight Codes2 pairs are registered; ObjectTree_SizeChanged indexes entries 0 to 7
        // of objectTree.a, so adding or removing one here needs a matching change there.
        objectTree.a.h(new Codes2[]
                {
                    new Codes2(StringTable2.a(16537), StringTable2.a(16537)),
                    new Codes2(StringTable2.a(32761), StringTable2.a(32767)),
                    new Codes2(StringTable2.a(32758), StringTable2.a(32748)),
                    new Codes2(StringTable2.a(32739), StringTable2.a(31769)),
                    new Codes2(StringTable2.a(31760), glacier_ui.Properties.Resources.db),
                    new Codes2(StringTable2.a(31754), StringTable2.a(31744)),
                    new Codes2(StringTable2.a(31751), StringTable2.a(31805)),
                    new Codes2(StringTable2.a(31796), StringTable2.a(31786))
                });
        // Attached after the tree is added and populated, so later size changes set the entries' j
        // values from the tree width.
        objectTree.SizeChanged += new EventHandler(ObjectTree_SizeChanged);
    }

    /// <summary>
    /// Scan, upload, stop and the options link sit on the left; the four group buttons and the
    /// upload list button are right-aligned. Only scan starts enabled, and the others are enabled
    /// by SetBusy.
    /// </summary>
    private void CreateToolStrip()
    {
        toolStrip.Font = new Font(StringTable2.a(31777), 9.75F);
        toolStrip.ImageScalingSize = new Size(32, 32);
        toolStrip.Dock = DockStyle.Bottom;

        this.Controls.Add(toolStrip);

        scanButton.Text = StringTable2.a(31971);
        scanButton.ToolTipText = StringTable2.a(31862);
        scanButton.Enabled = true;
        scanButton.Image = glacier_ui.Properties.Resources.ImageCw;
        scanButton.ImageScaling = ToolStripItemImageScaling.None;
        scanButton.Padding = new Padding(5);
        scanButton.Margin = new System.Windows.Forms.Padding(2, 2, 3, 2);
        scanButton.Click += new EventHandler(ScanButton_Click);
        toolStrip.Items.Add(scanButton);

        uploadButton.Text = StringTable2.a(31832);
        uploadButton.ToolTipText = StringTable2.a(31828);
        uploadButton.Enabled = false;
        uploadButton.Image = glacier_ui.Properties.Resources.ImageCl;
        uploadButton.ImageScaling = ToolStripItemImageScaling.None;
        uploadButton.Padding = new Padding(5);
        uploadButton.Margin = new System.Windows.Forms.Padding(2, 2, 3, 2);
        uploadButton.Click += new EventHandler(UploadButton_Click);
        toolStrip.Items.Add(uploadButton);

        stopButton.Text = StringTable2.a(31880);
        stopButton.ToolTipText = StringTable2.a(31885);
        stopButton.Enabled = false;
        stopButton.Image = glacier_ui.Properties.Resources.ImageS;
        stopButton.ImageScaling = ToolStripItemImageScaling.None;
        stopButton.Padding = new Padding(5);
        stopButton.Margin = new System.Windows.Forms.Padding(2, 2, 3, 2);
        stopButton.Click += new EventHandler(StopButton_Click);
        toolStrip.Items.Add(stopButton);
        toolStrip.Items.Add(new ToolStripSeparator());

        optionsLink.AutoSize = true;
        optionsLink.Text = StringTable2.a(31917);
        optionsLink.Margin = new System.Windows.Forms.Padding(10, 10, 0, 0);
        optionsLink.Enabled = false;
        optionsLink.Click += new EventHandler(OptionsLink_Click);
        toolStrip.Items.Add(optionsLink);

        uploadListButton.Text = StringTable2.a(31909);
        uploadListButton.ToolTipText = StringTable2.a(31961);
        uploadListButton.Alignment = ToolStripItemAlignment.Right;
        uploadListButton.Enabled = false;
        uploadListButton.Image = glacier_ui.Properties.Resources.ImageDe;
        uploadListButton.ImageScaling = ToolStripItemImageScaling.None;
        uploadListButton.Padding = new Padding(5);
        uploadListButton.Margin = new System.Windows.Forms.Padding(2, 2, 3, 2);
        uploadListButton.Click += new EventHandler(UploadListButton_Click);
        toolStrip.Items.Add(uploadListButton);

        ignoredButton.Text = StringTable2.a(31980);
        ignoredButton.ToolTipText = StringTable2.a(31937);
        ignoredButton.Alignment = ToolStripItemAlignment.Right;
        // The ignored button is hidden rather than disabled, and UpdateGroups shows it only when
        // the ignored group has children.
        ignoredButton.Visible = false;
        ignoredButton.Image = glacier_ui.Properties.Resources.ImageDh;
        ignoredButton.ImageScaling = ToolStripItemImageScaling.None;
        ignoredButton.Padding = new Padding(5);
        ignoredButton.Margin = new System.Windows.Forms.Padding(2, 2, 3, 2);
        ignoredButton.Click += new EventHandler(IgnoredButton_Click);
        toolStrip.Items.Add(ignoredButton);

        removedButton.Text = StringTable2.a(32027);
        removedButton.ToolTipText = StringTable2.a(32019);
        removedButton.Alignment = ToolStripItemAlignment.Right;
        removedButton.Enabled = false;
        removedButton.Image = glacier_ui.Properties.Resources.ImageDg;
        removedButton.ImageScaling = ToolStripItemImageScaling.None;
        removedButton.Padding = new Padding(5);
        removedButton.Margin = new System.Windows.Forms.Padding(2, 2, 3, 2);
        removedButton.Click += new EventHandler(RemovedButton_Click);
        toolStrip.Items.Add(removedButton);

        changedButton.Text = StringTable2.a(32431);
        changedButton.ToolTipText = StringTable2.a(32039);
        changedButton.Alignment = ToolStripItemAlignment.Right;
        changedButton.Enabled = false;
        changedButton.Image = glacier_ui.Properties.Resources.ImageDf;
        changedButton.ImageScaling = ToolStripItemImageScaling.None;
        changedButton.Padding = new Padding(5);
        changedButton.Margin = new System.Windows.Forms.Padding(2, 2, 3, 2);
        changedButton.Click += new EventHandler(ChangedButton_Click);
        toolStrip.Items.Add(changedButton);

        addedButton.Text = StringTable2.a(32427);
        addedButton.ToolTipText = StringTable2.a(32063);
        addedButton.Alignment = ToolStripItemAlignment.Right;
        addedButton.Enabled = false;
        addedButton.Image = glacier_ui.Properties.Resources.ImageDi;
        addedButton.ImageScaling = ToolStripItemImageScaling.None;
        addedButton.Padding = new Padding(5);
        addedButton.Margin = new System.Windows.Forms.Padding(2, 2, 3, 2);
        addedButton.Click += new EventHandler(AddedButton_Click);
        toolStrip.Items.Add(addedButton);

        // Brought to the front so the docked strip is not covered by the tree added earlier.
        toolStrip.BringToFront();
    }

	/// <summary>
	/// Each Show*Nodes method does nothing when its group is empty, so the tree and check marks
	/// keep their previous state; otherwise it checks only its own button and rebuilds the tree
	/// from that group's root.
	/// </summary>
	private void ShowAddedNodes()
    {
        if (addedNodes.HasChildren)
        {
            addedButton.Checked = true;
            changedButton.Checked = false;
            removedButton.Checked = false;
            uploadListButton.Checked = false;
            ignoredButton.Checked = false;

            // The rebuild sits between objectTree.x() and objectTree.y(), as every rebuild in this
            // form does.
            objectTree.x();
            AddTreeNode(null, addedNodes);
            objectTree.y();
        }
    }

	private void ShowChangedNodes()
    {
        if (changedNodes.HasChildren)
        {
            addedButton.Checked = false;
            changedButton.Checked = true;
            removedButton.Checked = false;
            uploadListButton.Checked = false;
            ignoredButton.Checked = false;

            objectTree.x();
            AddTreeNode(null, changedNodes);
            objectTree.y();
        }
    }

	private void ShowRemovedNodes()
    {
        if (removedNodes.HasChildren)
        {
            addedButton.Checked = false;
            changedButton.Checked = false;
            removedButton.Checked = true;
            uploadListButton.Checked = false;
            ignoredButton.Checked = false;

            objectTree.x();
            AddTreeNode(null, removedNodes);
            objectTree.y();
        }
    }

	private void ShowUploadNodes()
    {
        if (uploadNodes.HasChildren)
        {
            addedButton.Checked = false;
            changedButton.Checked = false;
            removedButton.Checked = false;
            uploadListButton.Checked = true;
            ignoredButton.Checked = false;

            objectTree.x();
            AddTreeNode(null, uploadNodes);
            objectTree.y();
        }
    }

	private void ShowIgnoredNodes()
    {
        if (ignoredNodes.HasChildren)
        {
            addedButton.Checked = false;
            changedButton.Checked = false;
            removedButton.Checked = false;
            uploadListButton.Checked = false;
            ignoredButton.Checked = true;

            objectTree.x();
            AddTreeNode(null, ignoredNodes);
            objectTree.y();
        }
    }

	/// <summary>
	/// Recursively turns a TreeNode2 subtree into RecordTreeNode rows; a null parent means the node
	/// is a new root and replaces the tree's current contents.
	/// </summary>
	private void AddTreeNode(RecordTreeNode parent, TreeNode2 node)
    {
        // Clearing happens only at the root call, so recursive calls append to the rows being
        // built.
        if (null == parent) objectTree.fe_.Clear();

        RecordTreeNode vn = new RecordTreeNode(node);
        // Folders show their item count; files show their modified time unless read-only, in which
        // case the cell is null.
        vn[1] = node.HasChildren ? string.Format(StringTable2.a(32067), node.ItemCount) : (node.IsReadOnly ? null : node.Modified.ToString());
        // Size is shown for folders and for files that are not read-only; a read-only file's size
        // column stays unset.
        if (node.HasChildren || !node.IsReadOnly) vn[2] = ByteSizeFormatter.FormatSize(node.TotalSize, true);
        vn[3] = node.IsReadOnly ? null : node.Path;
        // Target data, such as the copy made by MoveToRemoved, fills cells 5 to 7 with the same
        // count-or-time, size and path rules.
        if (null != node.Target)
        {
            vn[5] = node.Target.HasChildren ? string.Format(StringTable2.a(32067), node.Target.ItemCount) : node.Target.Modified.ToString();
            vn[6] = ByteSizeFormatter.FormatSize(node.Target.TotalSize, true);
            vn[7] = node.Target.Path;
        }
        // Folders use image index 0; files look up an icon from their name.
        vn.Index = node.HasChildren ? 0 : IconCache.GetImageIndex(node.Name);
        if (null == parent)
        {
            vn.IsExpanded = true;
            objectTree.fe_.c(vn);
        }
        else
            parent.Nodes.c(vn);

        // Two passes list each folder's subfolders before its files, whatever order the children
        // are stored in.
        foreach (TreeNode2 child in node.Children)
        {
            if (child.HasChildren)
                this.AddTreeNode(vn, child);
        }

        foreach (TreeNode2 child in node.Children)
        {
            if (!child.HasChildren)
                this.AddTreeNode(vn, child);
        }

    }

	/// <summary>
	/// Recalculates totals and updates captions for each non-empty group, and shows the first
	/// non-empty group in the order added, changed, removed, upload. For example, with no added
	/// nodes and three changed nodes, the changed group is checked and shown and the removed and
	/// upload groups only get new captions.
	/// </summary>
	private void UpdateGroups()
    {
        if (addedNodes.HasChildren)
        {
            TreeNode2.RecalculateTotals(addedNodes);
            addedButton.Checked = true;
            addedButton.Text = String.Format(StringTable2.a(32112), addedNodes.ItemCount);
            objectTree.x();
            AddTreeNode(null, addedNodes);
            objectTree.y();
        }
        else
        {
            addedButton.Checked = false;
            addedButton.Text = StringTable2.a(32427);
        }

        // The changed group is shown only when the added group is empty, so it never replaces the
        // added view built just above.
        if (changedNodes.HasChildren)
        {
            TreeNode2.RecalculateTotals(changedNodes);
            changedButton.Text = String.Format(StringTable2.a(32106), changedNodes.ItemCount);
            if (!addedNodes.HasChildren)
            {
                changedButton.Checked = true;
                objectTree.x();
                AddTreeNode(null, changedNodes);
                objectTree.y();
            }
        }
        else
        {
            changedButton.Checked = false;
            changedButton.Text = StringTable2.a(32431);
        }

        if (removedNodes.HasChildren)
        {
            TreeNode2.RecalculateTotals(removedNodes);
            removedButton.Text = String.Format(StringTable2.a(32152), removedNodes.ItemCount);
            if (!addedNodes.HasChildren && !changedNodes.HasChildren)
            {
                removedButton.Checked = true;
                objectTree.x();
                AddTreeNode(null, removedNodes);
                objectTree.y();
            }
        }
        else
        {
            removedButton.Checked = false;
            removedButton.Text = StringTable2.a(32027);
        }

        if (uploadNodes.HasChildren)
        {
            TreeNode2.RecalculateTotals(uploadNodes);
            uploadListButton.Text = String.Format(StringTable2.a(32150), uploadNodes.ItemCount);
            // The upload group is shown only when the three groups before it are all empty.
            if (false == addedNodes.HasChildren && false == changedNodes.HasChildren && false == removedNodes.HasChildren)
            {
                uploadListButton.Checked = true;
                objectTree.x();
                AddTreeNode(null, uploadNodes);
                objectTree.y();
            }
        }
        else
        {
            uploadListButton.Checked = false;
            uploadListButton.Text = StringTable2.a(31909);
        }

        // The ignored group never takes over the tree here; it only toggles the button's
        // visibility and caption.
        if (ignoredNodes.HasChildren)
        {
            ignoredButton.Visible = true;
            TreeNode2.RecalculateTotals(ignoredNodes);
            ignoredButton.Text = String.Format(StringTable2.a(32128), ignoredNodes.ItemCount);
        }
        else
            ignoredButton.Visible = false;

    }

	/// <summary>
	/// Centres the arrow and gives the two text boxes equal widths on either side with a 15-pixel
	/// gap. With a client width of 661 and a 32-pixel arrow, center is 330, the arrow sits at 314,
	/// the file name box is 299 wide, and the description box starts at 361 with the same width.
	/// </summary>
	private void ArrangeControls()
    {
        Size wi = ClientSize;
        int center = wi.Width / 2;

        arrowPictureBox.Left = center - arrowPictureBox.Width / 2;
        fileNameTextBox.Left = 0;
        fileNameTextBox.Width = arrowPictureBox.Left - 15;
        descriptionTextBox.Left = center + arrowPictureBox.Width / 2 + 15;
        descriptionTextBox.Width = fileNameTextBox.Width;

        objectTree.Top = headerPanel.Bottom;
        objectTree.Width = ClientSize.Width;
        // The tree fills the space from the header panel down to the top of the docked tool strip.
        if (null != toolStrip)
            objectTree.Height = toolStrip.Top - objectTree.Top;
    }

	/// <summary>
	/// Standard designer disposal of the components container before the base class disposes the
	/// form.
	/// </summary>
	protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Designer layout of the header, labels, icons, status strip and help link; the tree and tool
    /// strip are added in code by BuildLayout.
    /// </summary>
    private void InitializeComponent()
    {
			this.iconPictureBox = new global::System.Windows.Forms.PictureBox();
			this.destinationLabel = new global::System.Windows.Forms.Label();
			this.sourceLabel = new global::System.Windows.Forms.Label();
			this.statusStrip = new global::System.Windows.Forms.StatusStrip();
			this.statusLabel = new global::System.Windows.Forms.ToolStripStatusLabel();
			this.divider = new DividerLine();
			this.helpLink = new ActionHost();
			this.headerPanel = new global::System.Windows.Forms.Panel();
			this.descriptionTextBox = new global::System.Windows.Forms.TextBox();
			this.arrowPictureBox = new global::System.Windows.Forms.PictureBox();
			this.fileNameTextBox = new global::System.Windows.Forms.TextBox();
			((global::System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
			this.statusStrip.SuspendLayout();
			this.headerPanel.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.arrowPictureBox)).BeginInit();
			this.SuspendLayout();
			this.iconPictureBox.Image = global::glacier_ui.Properties.Resources.ImageBm;
			this.iconPictureBox.Location = new global::System.Drawing.Point(16, 15);
			this.iconPictureBox.Margin = new global::System.Windows.Forms.Padding(4);
			this.iconPictureBox.Name = StringTable2.a(21996);
			this.iconPictureBox.Size = new global::System.Drawing.Size(48, 48);
			this.iconPictureBox.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.iconPictureBox.TabIndex = 0;
			this.iconPictureBox.TabStop = false;
			this.destinationLabel.AutoSize = true;
			this.destinationLabel.Location = new global::System.Drawing.Point(79, 47);
			this.destinationLabel.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
			this.destinationLabel.Name = StringTable2.a(21016);
			this.destinationLabel.Size = new global::System.Drawing.Size(475, 16);
			this.destinationLabel.TabIndex = 4;
			this.destinationLabel.Text = StringTable2.a(32175);
			this.sourceLabel.AutoSize = true;
			this.sourceLabel.Font = new global::System.Drawing.Font(StringTable2.a(21969), 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.sourceLabel.Location = new global::System.Drawing.Point(79, 15);
			this.sourceLabel.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
			this.sourceLabel.Name = StringTable2.a(21146);
			this.sourceLabel.Size = new global::System.Drawing.Size(127, 16);
			this.sourceLabel.TabIndex = 14;
			this.sourceLabel.Text = StringTable2.a(31261);
			this.statusStrip.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
			this.statusStrip.Location = new global::System.Drawing.Point(0, 478);
			this.statusStrip.Name = StringTable2.a(27825);
			this.statusStrip.Size = new global::System.Drawing.Size(661, 22);
			this.statusStrip.TabIndex = 41;
			this.statusStrip.Text = StringTable2.a(27825);
			this.statusLabel.Name = StringTable2.a(27680);
			this.statusLabel.Size = new global::System.Drawing.Size(646, 17);
			this.statusLabel.Spring = true;
			this.statusLabel.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.divider.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
			this.divider.Location = new global::System.Drawing.Point(16, 81);
			this.divider.Name = StringTable2.a(20487);
			this.divider.Size = new global::System.Drawing.Size(635, 2);
			this.divider.TabIndex = 42;
			this.divider.TabStop = false;
			this.helpLink.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right)));
			this.helpLink.AutoSize = true;
			this.helpLink.Location = new global::System.Drawing.Point(581, 9);
			this.helpLink.Name = StringTable2.a(21918);
			this.helpLink.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.helpLink.Size = new global::System.Drawing.Size(73, 16);
			this.helpLink.TabIndex = 43;
			((global::System.Windows.Forms.Label)(this.helpLink)).TabStop = true;
			this.helpLink.Text = StringTable2.a(26398);
			this.headerPanel.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
			this.headerPanel.Controls.Add(this.descriptionTextBox);
			this.headerPanel.Controls.Add(this.arrowPictureBox);
			this.headerPanel.Controls.Add(this.fileNameTextBox);
			this.headerPanel.Location = new global::System.Drawing.Point(12, 89);
			this.headerPanel.Name = StringTable2.a(31317);
			this.headerPanel.Size = new global::System.Drawing.Size(637, 33);
			this.headerPanel.TabIndex = 44;
			this.descriptionTextBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right)));
			this.descriptionTextBox.Location = new global::System.Drawing.Point(393, 3);
			this.descriptionTextBox.Name = StringTable2.a(32189);
			this.descriptionTextBox.ReadOnly = true;
			this.descriptionTextBox.Size = new global::System.Drawing.Size(241, 22);
			this.descriptionTextBox.TabIndex = 17;
			this.arrowPictureBox.Anchor = global::System.Windows.Forms.AnchorStyles.Top;
			this.arrowPictureBox.Image = global::glacier_ui.Properties.Resources.ImageCd;
			this.arrowPictureBox.Location = new global::System.Drawing.Point(285, 6);
			this.arrowPictureBox.Name = StringTable2.a(31281);
			this.arrowPictureBox.Size = new global::System.Drawing.Size(32, 16);
			this.arrowPictureBox.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.arrowPictureBox.TabIndex = 16;
			this.arrowPictureBox.TabStop = false;
			this.fileNameTextBox.Location = new global::System.Drawing.Point(3, 3);
			this.fileNameTextBox.Name = StringTable2.a(31268);
			this.fileNameTextBox.ReadOnly = true;
			this.fileNameTextBox.Size = new global::System.Drawing.Size(179, 22);
			this.fileNameTextBox.TabIndex = 15;
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new global::System.Drawing.Size(661, 500);
			this.Controls.Add(this.headerPanel);
			this.Controls.Add(this.helpLink);
			this.Controls.Add(this.divider);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.sourceLabel);
			this.Controls.Add(this.destinationLabel);
			this.Controls.Add(this.iconPictureBox);
			this.Font = new global::System.Drawing.Font(StringTable2.a(21969), 9.75F);
			this.Margin = new global::System.Windows.Forms.Padding(4);
			this.Name = StringTable2.a(31246);
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.Manual;
			this.Text = StringTable2.a(31261);
			((global::System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.headerPanel.ResumeLayout(false);
			this.headerPanel.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.arrowPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();


    }

    #endregion

	/// <summary>
	/// Cancels every queued task when the form is disposed; this handler is attached only when the
	/// queue is created, so taskQueue is set here.
	/// </summary>
	private void OnDisposed(Object sender, EventArgs e)
    {
        taskQueue.CancelAll();
    }

    /// <summary>
    /// Keeps the header boxes and tree laid out to the new client size.
    /// </summary>
    private void Form_SizeChanged(Object sender, System.EventArgs e)
    {
        ArrangeControls();
    }

    private static void HelpLink_Click(Object sender, System.EventArgs e)
    {
        HelpLauncher.ShowHelpFile(ReportStrings.Tip);
    }

    /// <summary>
    /// Splits the tree's client width among the eight entries by fixed fractions that sum to 0.98;
    /// a 1000-pixel width gives 250, 110, 100, 130, 50, 110, 100 and 130, with 20 pixels left over.
    /// </summary>
    private void ObjectTree_SizeChanged(Object sender, EventArgs e)
    {
        Codes2 column = objectTree.a[0];
        Size wi = objectTree.ClientSize;
        // Each value is cast to int, so fractions of a pixel are dropped.
        column.j = (int) (wi.Width * (0.25));
        column = objectTree.a[1];
        wi = objectTree.ClientSize;
        column.j = (int) (wi.Width * (0.11));
        column = objectTree.a[2];
        wi = objectTree.ClientSize;
        column.j = (int) (wi.Width * (0.1));
        column = objectTree.a[3];
        wi = objectTree.ClientSize;
        column.j = (int) (wi.Width * (0.13));
        column = objectTree.a[4];
        wi = objectTree.ClientSize;
        column.j = (int) (wi.Width * (0.05));
        column = objectTree.a[5];
        wi = objectTree.ClientSize;
        column.j = (int) (wi.Width * (0.11));
        column = objectTree.a[6];
        wi = objectTree.ClientSize;
        column.j = (int) (wi.Width * (0.1));
        column = objectTree.a[7];
        wi = objectTree.ClientSize;
        column.j = (int) (wi.Width * (0.13));
    }

	private void ScanButton_Click(Object sender, System.EventArgs e)
    {
        d();
    }

	private void UploadButton_Click(Object sender, System.EventArgs e)
    {
        StartUpload();
    }

	private void StopButton_Click(Object sender, System.EventArgs e)
    {
        StopTasks();
    }

	private void OptionsLink_Click(Object sender, System.EventArgs e)
    {
        ShowOptions();
    }

	private void UploadListButton_Click(Object sender, System.EventArgs e)
    {
        ShowUploadNodes();
    }

	private void IgnoredButton_Click(Object sender, System.EventArgs e)
    {
        ShowIgnoredNodes();
    }

	private void RemovedButton_Click(Object sender, System.EventArgs e)
    {
        ShowRemovedNodes();
    }

	private void ChangedButton_Click(Object sender, System.EventArgs e)
    {
        ShowChangedNodes();
    }

	private void AddedButton_Click(Object sender, System.EventArgs e)
    {
        ShowAddedNodes();
    }
}
