/*
 * Shows a modal picker over a three-level tree of groups, folders and items, and reports the
 * chosen node as an entry plus a slash-separated path. Every new node gets one IconTreeNode
 * placeholder child. Expanding a node whose only child is that placeholder loads its real
 * children. Groups are loaded through a single-worker WorkerPool whose callbacks are sent back to
 * the UI thread, while folders and items are filled at once from a cached catalog. Selecting a
 * node walks up to its group to rebuild Entry and CurrentPath, and the form is disabled while pool
 * jobs run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Timers;
using System.Windows.Forms;
using Ionic.Crc;
using Ionic.Zip;
using Ionic.Zlib;
using Newtonsoft.Json;
using System.Security.Cryptography;

public class EntryBrowserForm : PersistentForm {
  private WorkerPool workerPool;
  public TextPair Entry;
  public string CurrentPath;
  public TextPair InitialEntry;
  public string FilterPrefix;
  private new System.ComponentModel.IContainer components = null;
  private System.Windows.Forms.PictureBox pictureBox1;
  private System.Windows.Forms.Label lblFile2;
  private System.Windows.Forms.Label lblFile;
  private System.Windows.Forms.Button btnOk;
  private System.Windows.Forms.Button btnCancel;
  private BorderedUserControl shadowPanel;
  private HoverLinkLabel linkLabel;
  private System.Windows.Forms.Button btnNewFolder;
  private System.Windows.Forms.TreeView tree;
  private System.Windows.Forms.TextBox txtPath;
  private System.Windows.Forms.StatusStrip statusStrip;
  private System.Windows.Forms.ToolStripStatusLabel lblStatus;
  private System.Windows.Forms.PictureBox pbUpdating;
  private System.Windows.Forms.ImageList imageList;
  /// <summary>
  /// Built on first use with one worker, and only then is the closing handler attached, so the
  /// handlers are subscribed once per form.
  /// </summary>
  private WorkerPool Pool {
    get {
      if (this.workerPool == null)
      {
        this.workerPool = new WorkerPool(1);
        this.workerPool.JobCompleted += new WorkerPool.JobCallback(this.OnPoolJob);
        this.workerPool.Idle += new WorkerPool.IdleCallback(this.OnPoolIdle);
        base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HandleFormClosing);
      }
      return this.workerPool;
    }
  }
  /// <summary>
  /// Subscribes to the job's own callback so its later status changes reach OnJobUpdated, and stays
  /// busy until OnPoolIdle clears it.
  /// </summary>
  private void OnPoolJob(DownloadJob job)
  {
    // The pool may raise this from a worker thread, so the call is sent again through BeginInvoke
    // before any control is touched.
    if (this.InvokeRequired)
    {
      this.BeginInvoke((System.Delegate)(new WorkerPool.JobCallback(this.OnPoolJob)), new object[] {job});
      return;
    }
    job.a += new DownloadJob.CompletionCallback(this.OnJobUpdated);
    this.SetStatus(job.Status);
    this.SetBusy(true);
  }

  private void OnJobUpdated(DownloadJob job)
  {
    if (this.InvokeRequired)
    {
      this.BeginInvoke((System.Delegate)(new WorkerPool.JobCallback(this.OnJobUpdated)), new object[] {job});
      return;
    }
    this.SetStatus(job.Status);
  }

  private void OnPoolIdle()
  {
    if (this.InvokeRequired)
    {
      this.BeginInvoke((System.Delegate)(new WorkerPool.IdleCallback(this.OnPoolIdle)));
      return;
    }
    this.SetBusy(false);
    this.tree.Focus();
  }
  /// <summary>
  /// Slashes are trimmed so a prefix like "/a/b/" becomes "a/b", matching the trimmed paths
  /// ResolveNode builds. Events are wired before LoadGroups because selecting and expanding the
  /// initial group must raise AfterSelect and AfterExpand.
  /// </summary>
  public EntryBrowserForm(TextPair entry, string prefix, bool flag) : base(new Size(525, 600))
  {
    InitializeComponent();
    RestoreSizeAndPosition();
    this.InitialEntry = entry;
    this.FilterPrefix = prefix.Trim(new char[] {'/'});
    this.WireEvents();
    this.LoadGroups();
  }
  /// <summary>
  /// The node goes into cp so OnGroupLoaded knows which tree node to fill when the queued job
  /// reports back.
  /// </summary>
  private void LoadGroup(TreeNode node)
  {
    TaskItem item = new TaskItem(ProxyStore.Selected.d(node.Text));
    item.cp = node;
    ((DownloadJob)item).a += new DownloadJob.CompletionCallback(this.OnGroupLoaded);
    this.Pool.g(item);
  }
  /// <summary>
  /// Clears the placeholder first, so the node ends up with only loaded folders, or with none if an
  /// error is shown.
  /// </summary>
  private void OnGroupLoaded(DownloadJob job)
  {
    EntryRecord[] records;
    XmlEntry[] pending;
    if (this.InvokeRequired)
    {
      this.BeginInvoke((System.Delegate)(new DownloadJob.CompletionCallback(this.OnGroupLoaded)), new object[] {job});
      return;
    }
    TreeNode node = job.cp as TreeNode;
    node.Nodes.Clear();
    if (UploadStage.Aborted != job.a)
    {
      this.ShowError(job);
    }
    else
    {
      records = (job as TaskItem).a;
      for (int i = 0; i < records.Length; i++)
      {
        this.AddFolderNode(node, records[i]);
      }
      // Pending entries whose key matches this job's entry key are added with image 4 instead of
      // 1.
      pending = ProxyStore.Selected.l_;
      for (int i = 0; i < pending.Length; i++)
      {
        if (job.cj.FirstValue == ((TextPair)pending[i]).FirstValue)
        {
          this.AddPendingFolderNode(node, pending[i]);
        }
      }
    }
    // Adding folders may have selected the initial entry's node, so the selection is expanded to
    // load its children in turn.
    if (this.tree.SelectedNode != null)
    {
      this.tree.SelectedNode.Expand();
    }
  }
  /// <summary>
  /// Synchronous, unlike LoadGroup: the next path segment below the node's prefix becomes a child.
  /// For example, with prefix "a" the names "a/b/c.txt", "a/b/d" and "a/e" become "b/c.txt", "b/d"
  /// and "e". The first two give "b" once, and "e" is skipped because no slash follows it.
  /// </summary>
  private void LoadFolder(TreeNode node)
  {
    TextPair entry = null;
    string prefix = null;
    node.Nodes.Clear();
    this.ResolveNode(node, out entry, out prefix);
    Catalog catalog = FileCache.Load(ProxyStore.Selected.cmh, entry);
    List<string> names = new List<string>();
    CatalogEntry[] entries = catalog.Snapshot;
    for (int i = 0; i < entries.Length; i++)
    {
      string name = entries[i].Info.cm_;
      if (!string.IsNullOrEmpty(prefix))
      {
        if (!name.StartsWith(prefix + "/") || name == prefix)
        {
          continue;
        }
        name = name.Remove(0, prefix.Length + 1);
      }
      int num = name.IndexOf('/');
      // Names without a further slash, or that start with one, have no child segment and are
      // skipped.
      if (num <= 0)
      {
        continue;
      }
      // The substring keeps the slash and the trim drops it, giving the bare segment.
      name = name.Substring(0, num + 1).Trim(new char[] {'/'});
      if (!names.Contains(name))
      {
        names.Add(name);
      }
    }
    foreach (string name in names)
    {
      this.AddItemNode(node, name);
    }
  }
  /// <summary>
  /// Group nodes load through the pool, folder and item nodes synchronously.
  /// </summary>
  private void ReloadNode(TreeNode node)
  {
    EntryBrowserForm.NodeKind kind = (EntryBrowserForm.NodeKind)node.Tag;
    if (EntryBrowserForm.NodeKind.Group == kind)
    {
      this.LoadGroup(node);
    }
    else
    {
      this.LoadFolder(node);
    }
  }
  /// <summary>
  /// On OK the selected node is reloaded so any entries the dialog added appear.
  /// </summary>
  private void OnNewSubfolderClick(object sender, System.EventArgs e)
  {
    PageCacheForm form = new PageCacheForm(this.Entry, this.CurrentPath, FileCache.Load(
    ProxyStore.Selected.cmh, this.Entry));
    if (DialogResult.OK == form.ShowDialog())
    {
      this.ReloadNode(this.tree.SelectedNode);
    }
  }
  private void OnNewFolderClick(object sender, System.EventArgs e)
  {
    NamePromptDialog dialog = new NamePromptDialog(this.Entry.FirstValue, false);
    if (DialogResult.OK == dialog.ShowDialog())
    {
      this.ReloadNode(this.tree.SelectedNode);
    }
  }
  /// <summary>
  /// Climbs parents until a group node, so every chain must end at a root group. Starting from item
  /// y under item x, folder F and group G, it yields the key for G, entry (key, F) and path "x/y".
  /// A group node gives a null folder and an empty path.
  /// </summary>
  private void ResolveNode(TreeNode node, out TextPair entry, out string path)
  {
    entry = null;
    path = null;
    TreeNode current = node;
    string groupName = null;
    string folderName = null;
    string itemPath = string.Empty;
    EntryBrowserForm.NodeKind kind;
    while (true)
    {
      kind = (EntryBrowserForm.NodeKind)current.Tag;
      if (EntryBrowserForm.NodeKind.Item == kind)
      {
        itemPath = itemPath.Insert(0, current.Text + "/");
        itemPath = itemPath.Trim(new char[] {'/'});
      }
      else if (EntryBrowserForm.NodeKind.Folder == kind)
      {
        folderName = current.Text;
      }
      else if (EntryBrowserForm.NodeKind.Group == kind)
      {
        groupName = current.Text;
        break;
      }
      current = current.Parent;
    }
    string key = ProxyStore.Selected.d(groupName);
    entry = new TextPair(key, folderName);
    path = itemPath;
  }
  private void LoadGroups()
  {
    string[] groups;
    this.tree.Nodes.Clear();
    // The group to preselect comes from the initial entry's key, or from the default entry when
    // none was given.
    string selectedGroup = ProxyStore.Selected.e(null
    == this.InitialEntry ? AppConfig.DefaultEntry.aj.a : this.InitialEntry.FirstValue);
    groups = ProxyStore.Selected.p_;
    for (int i = 0; i < groups.Length; i++)
    {
      string group = groups[i];
      TreeNode groupNode = new TreeNode(group);
      groupNode.ImageIndex = 0;
      groupNode.SelectedImageIndex = 0;
      groupNode.Tag = EntryBrowserForm.NodeKind.Group;
      // The placeholder makes the expander show before children are known.
      groupNode.Nodes.Add(new IconTreeNode());
      this.tree.Nodes.Add(groupNode);
      if (group == selectedGroup)
      {
        this.tree.SelectedNode = groupNode;
      }
    }
    if (this.tree.SelectedNode != null)
    {
      this.tree.SelectedNode.Expand();
    }
  }
  private void WireEvents()
  {
    this.btnOk.Click += new System.EventHandler(this.OnOkClick);
    this.btnCancel.Click += new System.EventHandler(this.OnCancelClick);
    this.tree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnTreeMouseUp);
    this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeAfterSelect);
    this.tree.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeAfterExpand);
  }
  /// <summary>
  /// Both handlers are removed before one is added, so exactly one stays attached however often the
  /// selection changes.
  /// </summary>
  private void UpdateNewFolderButton()
  {
    EntryBrowserForm.NodeKind kind = (EntryBrowserForm.NodeKind)this.tree.SelectedNode.Tag;
    if (kind == EntryBrowserForm.NodeKind.Folder || kind == EntryBrowserForm.NodeKind.Item)
    {
      this.btnNewFolder.Text = StringTable.a(28345);
      this.btnNewFolder.Click -= new System.EventHandler(this.OnNewFolderClick);
      this.btnNewFolder.Click -= new System.EventHandler(this.OnNewSubfolderClick);
      this.btnNewFolder.Click += new System.EventHandler(this.OnNewSubfolderClick);
    }
    else if (kind == EntryBrowserForm.NodeKind.Group)
    {
      this.btnNewFolder.Text = StringTable.a(28303);
      this.btnNewFolder.Click -= new System.EventHandler(this.OnNewFolderClick);
      this.btnNewFolder.Click -= new System.EventHandler(this.OnNewSubfolderClick);
      this.btnNewFolder.Click += new System.EventHandler(this.OnNewFolderClick);
    }
  }
  private void ShowError(DownloadJob job)
  {
    string message = string.Format(StringTable.a(18757), job.Status,
    job.fy_, job.fz_, glacier_ui.Properties.Resources.Text006);
    this.SetStatus(message);
    System.Windows.Forms.MessageBox.Show(message, UiText.Title, System.Windows.Forms.MessageBoxButtons.OK,
    System.Windows.Forms.MessageBoxIcon.Exclamation);
  }
  /// <summary>
  /// Disables input so the selection cannot change while a job is filling nodes.
  /// </summary>
  private void SetBusy(bool busy)
  {
    this.pbUpdating.Visible = busy;
    this.txtPath.Enabled = !busy;
    this.tree.Enabled = !busy;
    this.btnNewFolder.Enabled = !busy;
    this.btnOk.Enabled = !busy;
  }
  private void SetStatus(string text)
  {
    this.lblStatus.Text = text;
  }
  private TreeNode AddFolderNode(TreeNode parent, TextPair entry)
  {
    return this.CreateFolderNode(parent, entry, 1);
  }
  private TreeNode AddPendingFolderNode(TreeNode parent, TextPair entry)
  {
    return this.CreateFolderNode(parent, entry, 4);
  }
  private TreeNode CreateFolderNode(TreeNode parent, TextPair entry, int imageIndex)
  {
    TreeNode folderNode = new TreeNode(entry.SecondValue);
    folderNode.ImageIndex = imageIndex;
    folderNode.SelectedImageIndex = imageIndex;
    folderNode.Tag = EntryBrowserForm.NodeKind.Folder;
    folderNode.Nodes.Add(new IconTreeNode());
    parent.Nodes.Add(folderNode);
    // A folder matching the initial entry is selected, and OnGroupLoaded then expands it.
    if (null != this.InitialEntry)
    {
      if (entry == this.InitialEntry)
      {
        this.tree.SelectedNode = folderNode;
      }
    }
    return folderNode;
  }
  private void AddItemNode(TreeNode parent, string name)
  {
    TextPair entry;
    string path;
    TreeNode itemNode = new TreeNode(name);
    itemNode.ImageIndex = 2;
    itemNode.SelectedImageIndex = 2;
    itemNode.Tag = EntryBrowserForm.NodeKind.Item;
    itemNode.Nodes.Add(new IconTreeNode());
    parent.Nodes.Add(itemNode);
    // Selects each item whose path begins FilterPrefix. With "a/b", item "a" is selected and
    // expanded, its children load at once, and then "a/b" is selected.
    if (!string.IsNullOrEmpty(this.FilterPrefix))
    {
      entry = null;
      path = null;
      this.ResolveNode(itemNode, out entry, out path);
      if (this.FilterPrefix.StartsWith(path))
      {
        this.tree.SelectedNode = itemNode;
      }
    }
    if (this.tree.SelectedNode != null)
    {
      this.tree.SelectedNode.Expand();
    }
  }
  protected override void Dispose(bool disposing)
  {
    if (disposing && this.components != null)
    {
      this.components.Dispose();
    }
    base.Dispose(disposing);
  }
  /// <summary>
  /// The image list order matters: index 0 marks groups, 1 folders, 2 items and 4 pending folders.
  /// OK starts disabled until a node is selected.
  /// </summary>
  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources;
    this.components = new System.ComponentModel.Container();
    resources = new System.ComponentModel.ComponentResourceManager(typeof(EntryBrowserForm));
    this.pictureBox1 = new System.Windows.Forms.PictureBox();
    this.lblFile2 = new System.Windows.Forms.Label();
    this.lblFile = new System.Windows.Forms.Label();
    this.btnOk = new System.Windows.Forms.Button();
    this.btnCancel = new System.Windows.Forms.Button();
    this.shadowPanel = new BorderedUserControl();
    this.linkLabel = new HoverLinkLabel();
    this.btnNewFolder = new System.Windows.Forms.Button();
    this.tree = new System.Windows.Forms.TreeView();
    this.imageList = new System.Windows.Forms.ImageList(this.components);
    this.txtPath = new System.Windows.Forms.TextBox();
    this.statusStrip = new System.Windows.Forms.StatusStrip();
    this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
    this.pbUpdating = new System.Windows.Forms.PictureBox();
    ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
    this.statusStrip.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(this.pbUpdating)).BeginInit();
    this.SuspendLayout();
    this.pictureBox1.Image = ((System.Drawing.Image)(glacier_ui.Properties.Resources.Image059));
    this.pictureBox1.Location = new System.Drawing.Point(16, 15);
    this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
    this.pictureBox1.Name = "pictureBox1";
    this.pictureBox1.Size = new System.Drawing.Size(48, 48);
    this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
    this.pictureBox1.TabIndex = 0;
    this.pictureBox1.TabStop = false;
    this.lblFile2.AutoSize = true;
    this.lblFile2.Location = new System.Drawing.Point(79, 47);
    this.lblFile2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
    this.lblFile2.Name = "lblFile2";
    this.lblFile2.Size = new System.Drawing.Size(428, 16);
    this.lblFile2.TabIndex = 4;
    this.lblFile2.Text = StringTable.a(28222);
    this.lblFile.AutoSize = true;
    this.lblFile.Font = new System.Drawing.Font(StringTable.a(29367), 9.75F,
    System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
    this.lblFile.Location = new System.Drawing.Point(79, 15);
    this.lblFile.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
    this.lblFile.Name = "lblFile";
    this.lblFile.Size = new System.Drawing.Size(130, 16);
    this.lblFile.TabIndex = 14;
    this.lblFile.Text = StringTable.a(28237);
    this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.btnOk.Enabled = false;
    this.btnOk.Image = ((System.Drawing.Image)(glacier_ui.Properties.Resources.Image074));
    this.btnOk.Location = new System.Drawing.Point(296, 500);
    this.btnOk.Margin = new System.Windows.Forms.Padding(4);
    this.btnOk.Name = "btnUp";
    this.btnOk.Size = new System.Drawing.Size(100, 36);
    this.btnOk.TabIndex = 3;
    this.btnOk.Text = StringTable.a(29395);
    this.btnOk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
    this.btnOk.UseVisualStyleBackColor = true;
    this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.btnCancel.Image = ((System.Drawing.Image)(glacier_ui.Properties.Resources.Image018));
    this.btnCancel.Location = new System.Drawing.Point(404, 500);
    this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
    this.btnCancel.Name = StringTable.a(28231);
    this.btnCancel.Size = new System.Drawing.Size(100, 36);
    this.btnCancel.TabIndex = 4;
    this.btnCancel.Text = StringTable.a(28883);
    this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
    this.btnCancel.UseVisualStyleBackColor = true;
    this.shadowPanel.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top |
    System.Windows.Forms.AnchorStyles.Left) 
    | System.Windows.Forms.AnchorStyles.Right)));
    this.shadowPanel.Location = new System.Drawing.Point(16, 81);
    this.shadowPanel.Name = "tableShadowPanel1";
    this.shadowPanel.Size = new System.Drawing.Size(491, 2);
    this.shadowPanel.TabIndex = 42;
    this.shadowPanel.TabStop = false;
    this.linkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
    this.linkLabel.AutoSize = true;
    this.linkLabel.Location = new System.Drawing.Point(437, 9);
    this.linkLabel.Name = "linkLabel1";
    this.linkLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.linkLabel.Size = new System.Drawing.Size(73, 16);
    this.linkLabel.TabIndex = 43;
    this.linkLabel.TabStop = true;
    this.linkLabel.Text = StringTable.a(25952);
    this.linkLabel.Visible = false;
    this.btnNewFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
    this.btnNewFolder.Enabled = false;
    this.btnNewFolder.Image = ((System.Drawing.Image)(glacier_ui.Properties.Resources.Image004));
    this.btnNewFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
    this.btnNewFolder.Location = new System.Drawing.Point(13, 500);
    this.btnNewFolder.Margin = new System.Windows.Forms.Padding(4);
    this.btnNewFolder.Name = "btnNewFolder";
    this.btnNewFolder.Size = new System.Drawing.Size(166, 36);
    this.btnNewFolder.TabIndex = 2;
    this.btnNewFolder.Text = StringTable.a(28345);
    this.btnNewFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    this.btnNewFolder.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
    this.btnNewFolder.UseVisualStyleBackColor = true;
    this.tree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
    | System.Windows.Forms.AnchorStyles.Left) 
    | System.Windows.Forms.AnchorStyles.Right)));
    this.tree.HideSelection = false;
    this.tree.ImageIndex = 0;
    this.tree.ImageList = this.imageList;
    this.tree.Location = new System.Drawing.Point(16, 137);
    this.tree.Name = "tv";
    this.tree.PathSeparator = "/";
    this.tree.SelectedImageIndex = 0;
    this.tree.Size = new System.Drawing.Size(488, 348);
    this.tree.TabIndex = 1;
    this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
    this.imageList.TransparentColor = System.Drawing.Color.Transparent;
    this.imageList.Images.SetKeyName(0, "folder.png");
    this.imageList.Images.SetKeyName(1, "folder_sub.png");
    this.imageList.Images.SetKeyName(2, "folder_subsub.png");
    this.imageList.Images.SetKeyName(3, "folder_sub_uploading.png");
    this.imageList.Images.SetKeyName(4, "folder_subsub_uploading.png");
    this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
    | System.Windows.Forms.AnchorStyles.Right))));
    this.txtPath.Location = new System.Drawing.Point(16, 98);
    this.txtPath.Name = "txtUrl";
    this.txtPath.ReadOnly = true;
    this.txtPath.Size = new System.Drawing.Size(488, 22);
    this.txtPath.TabIndex = 0;
    this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
    this.lblStatus});
    this.statusStrip.Location = new System.Drawing.Point(0, 549);
    this.statusStrip.Name = "statusStrip1";
    this.statusStrip.Size = new System.Drawing.Size(517, 22);
    this.statusStrip.TabIndex = 47;
    this.statusStrip.Text = "statusStrip1";
    this.lblStatus.Name = "lblStatus";
    this.lblStatus.Size = new System.Drawing.Size(502, 17);
    this.lblStatus.Spring = true;
    this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    this.pbUpdating.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.pbUpdating.Image = ((System.Drawing.Image)(glacier_ui.Properties.Resources.Image111));
    this.pbUpdating.Location = new System.Drawing.Point(264, 505);
    this.pbUpdating.Name = "pbUpdating";
    this.pbUpdating.Size = new System.Drawing.Size(25, 25);
    this.pbUpdating.TabIndex = 48;
    this.pbUpdating.TabStop = false;
    this.pbUpdating.Visible = false;
    this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.ClientSize = new System.Drawing.Size(517, 571);
    this.Controls.Add(this.pbUpdating);
    this.Controls.Add(this.statusStrip);
    this.Controls.Add(this.txtPath);
    this.Controls.Add(this.tree);
    this.Controls.Add(this.btnNewFolder);
    this.Controls.Add(this.linkLabel);
    this.Controls.Add(this.shadowPanel);
    this.Controls.Add(this.btnOk);
    this.Controls.Add(this.btnCancel);
    this.Controls.Add(this.lblFile);
    this.Controls.Add(this.lblFile2);
    this.Controls.Add(this.pictureBox1);
    this.Font = new System.Drawing.Font(StringTable.a(29367), 9.75F);
    this.Margin = new System.Windows.Forms.Padding(4);
    this.Name = "CloudPut1";
    this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
    this.Text = StringTable.a(28237);
    ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
    this.statusStrip.ResumeLayout(false);
    this.statusStrip.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)(this.pbUpdating)).EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();
  }

  /// <summary>
  /// Stops the pool so no job callbacks arrive after the form closes.
  /// </summary>
  private void HandleFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
  {
    this.workerPool.Stop();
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
  /// GetNodeAt matches the whole row, so the bounds check limits right-click selection to the
  /// node's label.
  /// </summary>
  private void OnTreeMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
  {
    System.Drawing.Rectangle bounds;
    if (e.Button != System.Windows.Forms.MouseButtons.Right)
    {
      return;
    }
    TreeNode node = this.tree.GetNodeAt(e.X, e.Y);
    if (node == null)
    {
      return;
    }
    bounds = node.Bounds;
    if (!bounds.Contains(e.X, e.Y))
    {
      return;
    }
    this.tree.SelectedNode = node;
  }
  private void OnTreeAfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
  {
    // A placeholder must not become the selection: selecting its parent raises AfterSelect again
    // for a real node.
    if ((e.Node as IconTreeNode) != null)
    {
      this.tree.SelectedNode = e.Node.Parent;
    }
    else
    {
      // FullPath joins texts with the "/" separator set in InitializeComponent.
      this.txtPath.Text = this.tree.SelectedNode.FullPath;
      this.UpdateNewFolderButton();
      this.btnOk.Enabled = this.tree.Nodes.Count > 0;
      this.ResolveNode(this.tree.SelectedNode, out this.Entry, out this.CurrentPath);
    }
  }
  private void OnTreeAfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
  {
    // Only a lone placeholder triggers loading, so a node already loaded is not reloaded when
    // expanded again.
    if (1 == e.Node.Nodes.Count && (e.Node.Nodes[0] as IconTreeNode
    ) != null)
    {
      this.ReloadNode(e.Node);
    }
  }
  /// <summary>
  /// Stored in each real node's Tag and read back by casting wherever a node's level decides what
  /// to do.
  /// </summary>
  public enum NodeKind
  {
    Group = 0,
    Folder = 1,
    Item = 2,
  }
}
