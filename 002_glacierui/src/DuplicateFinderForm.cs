/*
 * Finds entries in a loaded inventory that share the same Payload.dh_ value or the same Text
 * value, shows them in groups, and passes the rows the user selects to FileTransfer.EnqueueItems.
 * The constructor builds the controls and loads the inventory, and the Shown event then calls
 * GatherDuplicates, which fills the two duplicate dictionaries and hands off to UpdateCommands.
 * UpdateCommands closes the form when both dictionaries are empty; otherwise it sets up the
 * toolbar buttons and fills the list. The toolbar buttons switch between the two grouped views.
 * The delete command queues the selected entries, adds their names to excludedNames so later
 * passes skip them, and gathers again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Form for managing duplicate archive records
/// </summary>
public class DuplicateFinderForm : SettingsForm
{
    /// <summary>
    /// ListView control for the archives
    /// </summary>
    private ListView archiveListView;

    /// <summary>
    /// Vault context to check for duplicates
    /// </summary>
    private TaskContext taskContext;

    /// <summary>
    /// Inventory bound to the form
    /// </summary>
    private FolderInfo folderInfo;

    /// <summary>
    /// Current text of the filter search box
    /// </summary>
    private string filterText;

    /// <summary>
    /// Toolstrip for buttons
    /// </summary>
    private ToolStrip commandStrip = new ToolStrip();

    /// <summary>
    /// Button to delete duplicate records
    /// </summary>
    private ToolStripButton deleteButton = new ToolStripButton();

    /// <summary>
    /// Button to show duplicate filenames
    /// </summary>
    private ToolStripButton filenameButton = new ToolStripButton();

    /// <summary>
    /// Button to show duplicate archive IDs
    /// </summary>
    private ToolStripButton archiveIdButton = new ToolStripButton();

    /// <summary>
    /// Dictionary maintaining duplicate filenames
    /// </summary>
    private Dictionary<string, List<FileEntry>> filenameDuplicates = new Dictionary<string, List<FileEntry>>();

    /// <summary>
    /// Dictionary maintaining duplicate archive IDs
    /// </summary>
    private Dictionary<string, List<FileEntry>> archiveIdDuplicates = new Dictionary<string, List<FileEntry>>();

    /// <summary>
    /// List of entry names that should be ignored during the duplication check
    /// </summary>
    private List<string> excludedNames = new List<string>();

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// 
    /// **GUI Variables** 
    /// 
    /// </summary>
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private DividerLine panel1;
    private ActionHost linkLabel1;
    /// <summary>
    /// Panel hosting FilterBox; UpdateLayout places the list view directly below its bottom edge
    /// and gives it the panel's left edge and width.
    /// </summary>
    private System.Windows.Forms.Panel panel3;
    /// <summary>
    /// Read-only box showing the formatted filter description built in the constructor;
    /// UpdateLayout stretches it to the full client width.
    /// </summary>
    private System.Windows.Forms.TextBox FilterBox;

    /// <summary>
    /// Form for managing duplicate archive records
    /// </summary>
    /// <param name="context">Vault context to work with</param>
    /// <param name="filter">Initial filter text</param>
    public DuplicateFinderForm(TaskContext context, string filter) : base(new Size(800, 600))
    {
        // Must run first, because SetupGui and UpdateLayout read panel3 and FilterBox, which are
        // created here.
        InitializeComponent();

        RestoreSizeAndPosition();
        this.SetupGui();
        // Hooked after SetupGui, so the UpdateLayout call made during setup happens directly and
        // not through HandleSizeChanged.
        SetupEventHandlers();

        // The context and inventory are stored after the controls exist; nothing reads them until
        // HandleShown calls GatherDuplicates.
        taskContext = context;

        folderInfo = VaultFileStore.LoadInventory(NameFormatter.SelectedAccount.li, context);

        // Kept as a prefix filter for GatherDuplicates; null or empty means every entry is
        // considered.
        filterText = filter;

        FilterBox.Text = string.Format(StringTable2.a(32656), context.a, context.b, filterText);
    }

    /// <summary>
    /// Populates duplicate records
    /// </summary>
    private void GatherDuplicates()
    {
        Dictionary<string, List<FileEntry>> byFilename = new Dictionary<string, List<FileEntry>>();
        Dictionary<string, List<FileEntry>> byArchiveId = new Dictionary<string, List<FileEntry>>();

        FileEntry[] entries = folderInfo.Entries;
        for (int i = 0; i < entries.Length; i++)
        {
            FileEntry entry = entries[i];
            bool noFilter = string.IsNullOrEmpty(filterText);
            // Prefix match on Payload.dh_: with a non-empty filter, only entries whose dh_ begins
            // with filterText are grouped.
            if (!noFilter && !entry.Payload.dh_.StartsWith(filterText))
            {
                continue;
            }

            // Entries already handed to FileTransfer by ProcessSelected are excluded by name, as
            // are entries for which FileWriter.EndsWithBackslash returns true for dh_.
            if (excludedNames.Contains(entry.Name) || FileWriter.EndsWithBackslash(entry.Payload.dh_))
            {
                continue;
            }

            // Each entry is grouped independently by dh_ and by Text, so an entry with an empty
            // dh_ can still appear in an archive-ID group and the reverse. Keys use the default
            // case-sensitive comparer, so values that differ only in case form separate groups.
            if (!string.IsNullOrEmpty(entry.Payload.dh_))
            {
                if (byFilename.ContainsKey(entry.Payload.dh_))
                {
                    byFilename[entry.Payload.dh_].Add(entry);
                }
                else
                {
                    byFilename.Add(entry.Payload.dh_, new List<FileEntry>(new FileEntry[] { entry }));
                }
            }

            if (!string.IsNullOrEmpty(entry.Text))
            {
                if (byArchiveId.ContainsKey(entry.Text))
                {
                    byArchiveId[entry.Text].Add(entry);
                }
                else
                {
                    byArchiveId.Add(entry.Text, new List<FileEntry>(new FileEntry[] { entry }));
                }
            }
        }

        // Only groups with two or more members are kept. For example, three entries sharing one
        // dh_ give one key with a list of 3, while a dh_ seen once is dropped.
        filenameDuplicates.Clear();
        foreach (var key in byFilename.Keys)
        {
            if (byFilename[key].Count >= 2)
            {
                filenameDuplicates.Add(key, byFilename[key]);
            }
        }

        archiveIdDuplicates.Clear();
        foreach (var key in byArchiveId.Keys)
        {
            if (byArchiveId[key].Count >= 2)
            {
                archiveIdDuplicates.Add(key, byArchiveId[key]);
            }
        }

        byFilename.Clear();

        byArchiveId.Clear();

        // Refreshes buttons and list from the new dictionaries, and may close the form if no
        // duplicates remain.
        UpdateCommands();
    }

    /// <summary>
    /// Queues the selected duplicate records, excludes them and re-gathers the duplicate list
    /// </summary>
    private void ProcessSelected()
    {
        List<FileEntry> selected = new List<FileEntry>();
        // Header rows are expected to be absent here because HandleSelectionChanged deselects any
        // item without a Tag.
        foreach (ListViewItem item in archiveListView.SelectedItems)
        {
            FileEntry entry = item.Tag as FileEntry;
            selected.Add(entry);
            // Excluding by Name keeps these entries out of every later GatherDuplicates pass for
            // the life of the form.
            excludedNames.Add(entry.Name);
        }
        FileTransfer.EnqueueItems(taskContext, selected.ToArray(), folderInfo);
        // Regrouping after queueing can shrink or remove groups. A group of 3 with 2 queued drops
        // to 1 member and disappears from the view.
        this.GatherDuplicates();
    }

    /// <summary>
    /// Set up GUI
    /// </summary>
    private void SetupGui()
    {
        this.SetupCommandStrip();
        this.SetupListView();
        // Runs after both setup calls because it sizes archiveListView and its three columns,
        // which exist only after SetupListView.
        UpdateLayout();
    }

    /// <summary>
    /// Set up event handlers
    /// </summary>
    private void SetupEventHandlers()
    {
        Shown += new System.EventHandler(this.HandleShown);
        SizeChanged += new System.EventHandler(this.HandleSizeChanged);
        linkLabel1.Click += new System.EventHandler(HandleHelpClick);
    }

    /// <summary>
    /// Set up main content view (ListView)
    /// </summary>
    private void SetupListView()
    {
        archiveListView = new ListView();

        {
            // Rows get icons from IconCache.Images through indexes returned by
            // IconCache.GetImageIndex when the rows are built.
            archiveListView.SmallImageList = IconCache.Images;
            archiveListView.View = View.Details;
            archiveListView.ShowItemToolTips = true;
            archiveListView.FullRowSelect = true;
            archiveListView.GridLines = true;

            this.Controls.Add(archiveListView);

            // Three columns follow the row layout used by both Populate methods: the main text,
            // then entry.Size, then Payload.ana.
            archiveListView.Columns.Add(StringTable2.a(2000));
            archiveListView.Columns.Add(StringTable2.a(2011));
            archiveListView.Columns.Add(StringTable2.a(1965));
            archiveListView.SelectedIndexChanged += new System.EventHandler(this.HandleSelectionChanged);
        }
    }

    /// <summary>
    /// Set up footer command strip
    /// </summary>
    private void SetupCommandStrip()
    {
        commandStrip.Font = new Font(StringTable2.a(31777), 9.75f);

        commandStrip.ImageScalingSize = new Size(32, 32);
        commandStrip.Dock = DockStyle.Bottom;
        commandStrip.Padding = new Padding(11, 3, 8, 3);
        commandStrip.GripStyle = ToolStripGripStyle.Hidden;

        {
            this.Controls.Add(commandStrip);

            deleteButton.Text = StringTable2.a(1044);
            deleteButton.ToolTipText = StringTable2.a(1090);
            // Stays disabled until HandleSelectionChanged sees a non-empty selection.
            deleteButton.Enabled = false;
            deleteButton.Image = glacier_ui.Properties.Resources.ImageAk;
            deleteButton.ImageScaling = ToolStripItemImageScaling.None;
            deleteButton.Padding = new Padding(5);
            deleteButton.Margin = new Padding(2, 2, 3, 2);
            deleteButton.Click += new System.EventHandler(this.HandleDeleteClick);
            // Delete goes on the left, and the two view buttons below are right-aligned.
            commandStrip.Items.Add(deleteButton);
        }

        {
            archiveIdButton.Text = StringTable2.a(1996);
            archiveIdButton.ToolTipText = StringTable2.a(2035);
            archiveIdButton.Alignment = ToolStripItemAlignment.Right;
            archiveIdButton.Enabled = true;
            archiveIdButton.Image = glacier_ui.Properties.Resources.ImageDj;
            archiveIdButton.ImageScaling = ToolStripItemImageScaling.None;
            archiveIdButton.Padding = new Padding(5);
            archiveIdButton.Margin = new Padding(2, 2, 3, 2);
            archiveIdButton.Click += new System.EventHandler(this.HandleArchiveIdClick);
            commandStrip.Items.Add(archiveIdButton);
        }

        {
            filenameButton.Text = StringTable2.a(1082);
            filenameButton.ToolTipText = StringTable2.a(1057);
            filenameButton.Alignment = ToolStripItemAlignment.Right;
            filenameButton.Enabled = true;
            filenameButton.Image = glacier_ui.Properties.Resources.ImageDk;
            filenameButton.ImageScaling = ToolStripItemImageScaling.None;
            filenameButton.Padding = new Padding(5);
            filenameButton.Margin = new Padding(2, 2, 3, 2);
            filenameButton.Click += new System.EventHandler(this.HandleFilenameClick);
            commandStrip.Items.Add(filenameButton);
        }

        commandStrip.BringToFront();
    }

    /// <summary>
    /// Filename Duplicates command - click action
    /// </summary>
    private void ShowFilenameDuplicates()
    {
        // Does nothing when there are no filename groups, so the current view and check states
        // stay as they are.
        if (filenameDuplicates.Count > 0)
        {
            // The two view buttons are kept mutually exclusive by setting both Checked flags
            // together.
            filenameButton.Checked = true;
            archiveIdButton.Checked = false;
            PopulateFilenameDuplicates();
        }
    }

    /// <summary>
    /// Archive ID Duplicates command - click action
    /// </summary>
    private void ShowArchiveIdDuplicates()
    {
        if (archiveIdDuplicates.Count > 0)
        {
            filenameButton.Checked = false;
            archiveIdButton.Checked = true;
            PopulateArchiveIdDuplicates();
        }
    }

    /// <summary>
    /// Populates the filename duplicate ListView
    /// </summary>
    private void PopulateFilenameDuplicates()
    {
        archiveListView.Items.Clear();

        List<ListViewItem> items = new List<ListViewItem>();
        foreach (var key in filenameDuplicates.Keys)
        {
            // Each group starts with a grey header row holding the shared dh_ key and no Tag; the
            // Tag check in HandleSelectionChanged and ProcessSelected relies on this.
            ListViewItem header = new ListViewItem(key, IconCache.GetImageIndex(key));
            header.BackColor = Color.LightGray;
            items.Add(header);

            foreach (var entry in filenameDuplicates[key])
            {
                ListViewItem item = new ListViewItem(entry.Text);
                item.SubItems.Add(entry.Size.ToString());
                item.SubItems.Add(entry.Payload.ana.ToString());
                // Every entry row starts selected...
                item.Selected = true;
                item.Tag = entry;

                items.Add(item);

            }
            // ...then the last row of the group is deselected, so all but one copy is
            // pre-selected. For a group of 3, rows 1 and 2 are selected and row 3 is not. Every
            // group has at least 2 entries, so the last item here is always an entry row, never
            // the header.
            items[items.Count - 1].Selected = false;
        }
        // BeginUpdate and EndUpdate wrap the bulk add, so the list repaints once rather than for
        // each item.
        archiveListView.BeginUpdate();
        archiveListView.Items.AddRange(items.ToArray());
        archiveListView.EndUpdate();
        // Gives the list focus so the pre-selected rows show as the active selection.
        archiveListView.Select();
    }

    /// <summary>
    /// Populates the archive ID duplicate ListView
    /// </summary>
    private void PopulateArchiveIdDuplicates()
    {
        archiveListView.Items.Clear();

        List<ListViewItem> items = new List<ListViewItem>();
        foreach (var key in archiveIdDuplicates.Keys)
        {
            // Headers hold the shared Text value, and each row below shows its own Payload.dh_
            // instead.
            ListViewItem header = new ListViewItem(key, IconCache.GetImageIndex(key));
            header.BackColor = Color.LightGray;
            items.Add(header);

            // Unlike the filename view, no rows are pre-selected here; the user picks entries
            // manually.
            foreach (var entry in archiveIdDuplicates[key])
            {
                ListViewItem item = new ListViewItem(entry.Payload.dh_, IconCache.GetImageIndex(entry.Payload.dh_));
                item.SubItems.Add(entry.Size.ToString());
                item.SubItems.Add(entry.Payload.ana.ToString());
                item.Tag = entry;

                items.Add(item);
            }
        }
        archiveListView.BeginUpdate();
        archiveListView.Items.AddRange(items.ToArray());
        archiveListView.EndUpdate();
    }

    /// <summary>
    /// Closes the form if there are no duplicates, otherwise sets the commands
    /// according to the duplicates found and shows them
    /// </summary>
    private void UpdateCommands()
    {
        archiveListView.Items.Clear();

        if (filenameDuplicates.Count == 0 && archiveIdDuplicates.Count == 0)
        {
            // Reached on the first gather when nothing is found, and after ProcessSelected once
            // the last group is cleared; the form closes after the message is dismissed.
            MessageBox.Show(StringTable2.a(1126), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            Close();
            return;
        }

        // The filename view takes priority: when both kinds exist, it is checked and shown, and
        // the archive-ID view waits for its button.
        if (filenameDuplicates.Count > 0)
        {
            filenameButton.Checked = true;
            // The count is the number of groups, not entries: two dh_ values each shared by 3
            // entries give 2.
            filenameButton.Text = string.Format(StringTable2.a(1163), filenameDuplicates.Count);
            PopulateFilenameDuplicates();
        }
        else
        {
            // When this kind of group runs out, the button is disabled and its text reset; nothing
            // in this form enables it again.
            filenameButton.Enabled = false;
            filenameButton.Checked = false;
            filenameButton.Text = StringTable2.a(1082);
        }

        if (archiveIdDuplicates.Count > 0)
        {
            archiveIdButton.Text = string.Format(StringTable2.a(1204), archiveIdDuplicates.Count);
            // The archive-ID list is shown automatically only when there are no filename groups to
            // show first.
            if (filenameDuplicates.Count == 0)
            {
                archiveIdButton.Checked = true;
                PopulateArchiveIdDuplicates();
            }
        }
        else
        {
            archiveIdButton.Enabled = false;

            archiveIdButton.Checked = false;
            archiveIdButton.Text = StringTable2.a(1996);
        }
    }

    /// <summary>
    /// Updates layout
    /// </summary>
    private void UpdateLayout()
    {
        FilterBox.Left = 0;
        FilterBox.Width = ClientSize.Width;

        archiveListView.Left = panel3.Left;
        archiveListView.Top = panel3.Bottom;
        archiveListView.Width = panel3.Width;
        if (commandStrip != null)
        {
            // Leaves a 3-pixel gap above the bottom command strip.
            archiveListView.Height = commandStrip.Top - archiveListView.Top - 3;
        }

        // Columns take 66%, 16% and 16% of the list's client width. At 600 pixels this gives 396,
        // 96 and 96, and the last 2% stays unused.
        archiveListView.Columns[0].Width = (int)(archiveListView.ClientSize.Width * 0.66);
        archiveListView.Columns[1].Width = (int)(archiveListView.ClientSize.Width * 0.16);
        archiveListView.Columns[2].Width = (int)(archiveListView.ClientSize.Width * 0.16);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Standard designer disposal of the component container before the base class disposes the
        // form.
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        pictureBox1 = new System.Windows.Forms.PictureBox();
        label1 = new System.Windows.Forms.Label();
        label2 = new System.Windows.Forms.Label();
        panel1 = new DividerLine();
        linkLabel1 = new ActionHost();
        panel3 = new System.Windows.Forms.Panel();
        FilterBox = new System.Windows.Forms.TextBox();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
        panel3.SuspendLayout();
        this.SuspendLayout();
        // 
        // pictureBox1
        // 
        this.pictureBox1.Image = global::glacier_ui.Properties.Resources.ImageAr;
        this.pictureBox1.Location = new System.Drawing.Point(16, 15);
        this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
        this.pictureBox1.Name = "pictureBox1";
        this.pictureBox1.Size = new System.Drawing.Size(48, 48);
        this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBox1.TabIndex = 0;
        this.pictureBox1.TabStop = false;
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(79, 47);
        this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(402, 16);
        this.label1.TabIndex = 4;
        this.label1.Text = "Managing duplicate archives due to multiple uploads with the same filename:";
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.label2.Location = new System.Drawing.Point(79, 15);
        this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(122, 16);
        this.label2.TabIndex = 14;
        this.label2.Text = "Manage Duplicates";
        // 
        // panel1
        // 
        this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.panel1.Location = new System.Drawing.Point(16, 81);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(635, 2);
        this.panel1.TabIndex = 42;
        this.panel1.TabStop = false;
        // 
        // linkLabel1
        // 
        this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.linkLabel1.AutoSize = true;
        this.linkLabel1.Location = new System.Drawing.Point(581, 9);
        this.linkLabel1.Name = "linkLabel1";
        this.linkLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.linkLabel1.Size = new System.Drawing.Size(73, 16);
        this.linkLabel1.TabIndex = 43;
        this.linkLabel1.TabStop = true;
        this.linkLabel1.Text = "Help Topic";
        // 
        // panel3
        // 
        this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.panel3.Controls.Add(this.FilterBox);
        this.panel3.Location = new System.Drawing.Point(12, 89);
        this.panel3.Name = "panel3";
        this.panel3.Size = new System.Drawing.Size(637, 33);
        this.panel3.TabIndex = 44;
        // 
        // FilterBox
        // 
        this.FilterBox.Location = new System.Drawing.Point(3, 3);
        this.FilterBox.Name = "FilterBox";
        this.FilterBox.ReadOnly = true;
        this.FilterBox.Size = new System.Drawing.Size(179, 22);
        this.FilterBox.TabIndex = 15;
        // 
        // DuplicateManager
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(661, 500);
        this.Controls.Add(this.panel3);
        this.Controls.Add(this.linkLabel1);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.pictureBox1);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "DuplicateManager";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Manage Duplicates";
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        this.panel3.ResumeLayout(false);
        this.panel3.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Shown event handler
    /// </summary>
    /// <param name="sender">object that generated the event</param>
    /// <param name="e">arguments generated by the event</param>
    private void HandleShown(object sender, System.EventArgs e)
    {
        // Duplicates are gathered only after the form is shown, so the message box and Close in
        // UpdateCommands act on a visible form.
        this.GatherDuplicates();
    }

    /// <summary>
    /// Size Changed event handler
    /// </summary>
    /// <param name="sender">object that generated the event</param>
    /// <param name="e">arguments generated by the event</param>
    private void HandleSizeChanged(object sender, System.EventArgs e)
    {
        // Recomputes positions and column widths, because the list view and filter box are placed
        // by hand and not anchored.
        this.UpdateLayout();
    }

    /// <summary>
    /// Opens the help topic named by ReportStrings.Help through HelpLauncher.
    /// </summary>
    private static void HandleHelpClick(object sender, System.EventArgs e)
    {
        HelpLauncher.ShowHelpFile(ReportStrings.Help);
    }

    /// <summary>
    /// Event handler for selection change in the ListView
    /// </summary>
    /// <param name="sender">object that generated the event</param>
    /// <param name="e">arguments generated by the event</param>
    private void HandleSelectionChanged(object sender, System.EventArgs e)
    {
        bool hasSelection = archiveListView.SelectedItems != null && archiveListView.SelectedItems.Count > 0;

        // Delete is enabled whenever anything is selected, including while a header row is still
        // in the selection.
        deleteButton.Enabled = hasSelection;
        if (!hasSelection)
        {
            return;
        }

        // Header rows have a null Tag and are deselected here, so only FileEntry rows stay
        // selected for ProcessSelected.
        foreach (ListViewItem item in archiveListView.SelectedItems)
        {
            if (item.Tag is null)
            {
                item.Selected = false;
            }
        }
    }

    /// <summary>
    /// Click handler for the Delete command 
    /// </summary>
    /// <param name="sender">object that generated the event</param>
    /// <param name="e">arguments generated by the event</param>
    private void HandleDeleteClick(object sender, System.EventArgs e)
    {
        // Queues the selected entries and regroups; see ProcessSelected.
        this.ProcessSelected();
    }

    /// <summary>
    /// Click handler for Archive ID duplication check command 
    /// </summary>
    /// <param name="sender">object that generated the event</param>
    /// <param name="e">arguments generated by the event</param>
    private void HandleArchiveIdClick(object sender, System.EventArgs e)
    {
        // Switches to the archive-ID view if any such groups exist.
        this.ShowArchiveIdDuplicates();
    }

    /// <summary>
    /// Click handler for Filename duplication check command 
    /// </summary>
    /// <param name="sender">object that generated the event</param>
    /// <param name="e">arguments generated by the event</param>
    private void HandleFilenameClick(object sender, System.EventArgs e)
    {
        // Switches to the filename view if any such groups exist.
        this.ShowFilenameDuplicates();
    }
}
