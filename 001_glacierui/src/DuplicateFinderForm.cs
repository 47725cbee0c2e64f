/*
 * Finds catalog entries that share a path or a tag and lists them in groups, so the user can
 * select copies and hide them. When the form is first shown, SelectDuplicates scans the catalog
 * snapshot, limited to the given path prefixes if there are any, and gathers groups of two or more
 * into duplicatesByPath and duplicatesByTag. ShowResults then picks which grouping to display, and
 * two toolbar buttons switch between them. Hiding selected rows records their names, passes the
 * entries to FileOperations.k and rescans. CutItemsInEective lays out the list between the summary
 * panel and the bottom toolbar at startup and on every resize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using glacier_ui.Properties;

public class DuplicateFinderForm : PersistentForm {
	private ToolStrip toolStrip = new ToolStrip();
	private ToolStripButton hideButton = new ToolStripButton();
	private ToolStripButton samePathButton = new ToolStripButton();
	private ToolStripButton sameTagButton = new ToolStripButton();
	private ListView itemsListView;
	/// <summary>
	/// Starts as an empty array rather than null, so the Length checks in the constructor and
	/// SelectDuplicates never need a null test.
	/// </summary>
	private string[] selectedPaths = new string[0];
	private TextPair pair;
	private Catalog catalog;
	/// <summary>
	/// Cumulative across all scanned prefixes: key is a path, value is every entry sharing it, and
	/// only groups of two or more are stored.
	/// </summary>
	private Dictionary<string, List<CatalogEntry>> duplicatesByPath = new Dictionary<string, List<CatalogEntry>>();
	private Dictionary<string, List<CatalogEntry>> duplicatesByTag = new Dictionary<string, List<CatalogEntry>>();
	/// <summary>
	/// Grows with each hide for the life of the form; every rescan skips entries whose Name is
	/// listed here.
	/// </summary>
	private List<string> hiddenNames = new List<string>();

	/// <summary>
	/// InitializeComponent must run before InitializeControls, because layout reads summaryPanel
	/// and summaryTextBox, and the list view must exist before CutItemsInEective reads its columns.
	/// </summary>
	public DuplicateFinderForm(TextPair target, string[] paths)
		: base(new Size(800, 600)) {

		InitializeComponent();
		RestoreSizeAndPosition();
		InitializeControls();
		AttachEventHandlers();
		pair = target;
		catalog = FileCache.Load(ProxyStore.Selected.cmh, target);
		if (paths != null) {
			this.selectedPaths = paths;
		}
		// Picks the summary text by path count: more than one path, none, or exactly one, where
		// the single path itself is shown.
		if (this.selectedPaths.Length > 1) {
			summaryTextBox.Text = string.Format(StringTable.a(1039), target.FirstValue, target.SecondValue, selectedPaths.Length);
		} else if (this.selectedPaths.Length == 0) {
			summaryTextBox.Text = string.Format(StringTable.a(1138), target.FirstValue, target.SecondValue);
		} else {
			summaryTextBox.Text = string.Format(StringTable.a(27029), target.FirstValue, target.SecondValue, selectedPaths[0]);
		}
	}
	private void SelectDuplicates() {
		duplicatesByPath.Clear(); duplicatesByTag.Clear();
		if (selectedPaths.Length > 0) {
			for (int i = 0; i < selectedPaths.Length; i++) {
				ExpandFolders(selectedPaths[i]);
			}
		} else {
			// A null prefix makes ExpandFolders scan the whole catalog.
			ExpandFolders(null);
		}
		ShowResults();
	}
	private void ExpandFolders(string prefix)
	{
		// These maps are local to a single prefix and are merged into the form-level maps only
		// after the scan.
		Dictionary<string, List<CatalogEntry>> byPath = new Dictionary<string, List<CatalogEntry>>();
		Dictionary<string, List<CatalogEntry>> byTag = new Dictionary<string, List<CatalogEntry>>();
		foreach (CatalogEntry entry in catalog.Snapshot)
		{
			if (!string.IsNullOrEmpty(prefix) && !entry.Info.cm_.StartsWith(prefix))
				continue;
			// Entries whose path ends in a slash are never grouped.
			if (hiddenNames.Contains(entry.Name) || PathHelper.HasTrailingSlash(entry.Info.cm_))
				continue;
			// An entry with an empty path is left out of path grouping but can still be grouped by
			// its tag below.
			if (!string.IsNullOrEmpty(entry.Info.cm_))
			{
				if (byPath.ContainsKey(entry.Info.cm_)) { byPath[entry.Info.cm_].Add(entry); } else { byPath.Add(entry.Info.cm_, new List<CatalogEntry>(new CatalogEntry[] { entry })); }
			}
			if (string.IsNullOrEmpty(entry.Tag))
				continue;
			if (byTag.ContainsKey(entry.Tag)) { byTag[entry.Tag].Add(entry); } else { byTag.Add(entry.Tag, new List<CatalogEntry>(new CatalogEntry[] { entry })); }
		}
		// Keeps only groups with at least two entries; for example, a path seen once is dropped,
		// and one seen three times is merged as a group of three.
		foreach (string key in byPath.Keys)
			if (byPath[key].Count >= 2)
				MergeGroup(duplicatesByPath, key, byPath[key]);
		foreach (string key in byTag.Keys)
			if (byTag[key].Count >= 2)
				MergeGroup(duplicatesByTag, key, byTag[key]);
	}
	/// <summary>
	/// The first group for a key is stored as is; later groups for the same key, from overlapping
	/// prefixes, add only entries not already present, so an entry never appears twice in a group.
	/// </summary>
	private static void MergeGroup(Dictionary<string, List<CatalogEntry>> target, string key, List<CatalogEntry> group)
	{
		if (!target.ContainsKey(key)) { target.Add(key, group); return; }
		foreach (CatalogEntry item in group)
			if (!target[key].Contains(item))
				target[key].Add(item);
	}
	private void HideSelected() {
		List<CatalogEntry> hidden = new List<CatalogEntry>();
		foreach (ListViewItem item in itemsListView.SelectedItems)
		{
			CatalogEntry entry = item.Tag as CatalogEntry;
			hidden.Add(entry);
			hiddenNames.Add(entry.Name);
		}
		// The catalog is passed along with the entries, and the rescan then excludes every
		// recorded name.
		FileOperations.k(pair, hidden.ToArray(), catalog);
		SelectDuplicates();
	}
	private void InitializeControls() {
		InitializeSelectionToolbar();
		InitializeView();
		CutItemsInEective();
	}
	private void AttachEventHandlers() {
		Shown += new EventHandler(DuplicateFinderForm_Shown);
		SizeChanged += new EventHandler(DuplicateFinderForm_SizeChanged);
		helpLinkLabel.Click += new EventHandler(delegate (object sender, EventArgs e) { HelpLauncher.ShowHelpTopic(UiText.m); });
	}
	private void InitializeView() {
		itemsListView = new ListView();
		itemsListView.View = View.Details;
		itemsListView.FullRowSelect = true;
		itemsListView.GridLines = true;
		itemsListView.ShowItemToolTips = true;
		itemsListView.SelectedIndexChanged += new EventHandler(delegate(object sender, EventArgs e) {
			bool hasSelection = (itemsListView.SelectedItems != null && itemsListView.SelectedItems.Count > 0);
			hideButton.Enabled = hasSelection; if (!hasSelection) return;
			foreach (ListViewItem item in itemsListView.SelectedItems)
				if (item.Tag == null)
					item.Selected = false;
		}); // Keep group header rows unselected and enable the hide button only while something is selected.
		// Three columns, matching the text plus the two sub-items that ItemList and
		// ItemsInSameDirectory add to each row.
		itemsListView.Columns.Add(StringTable.a(1102));
		itemsListView.Columns.Add(StringTable.a(1093));
		itemsListView.Columns.Add(StringTable.a(1147));
		itemsListView.SmallImageList = IconCache.Images;
		Controls.Add(itemsListView);
	}
	private void InitializeSelectionToolbar() {
		toolStrip.Font = new Font(StringTable.a(26945), 9.75f);
		Controls.Add(toolStrip);
		// Item 1.
		hideButton.Text = StringTable.a(914);
		hideButton.Image = Resources.Image032;
		hideButton.ImageScaling = ToolStripItemImageScaling.None;
		hideButton.Margin = new Padding(2, 2, 3, 2);
		hideButton.Padding = new Padding(5);
		hideButton.Click += new EventHandler(delegate (object sender, EventArgs e) { HideSelected(); });
		hideButton.ToolTipText = StringTable.a(996);
		hideButton.Enabled = false;
		toolStrip.Items.Add(hideButton);
		// Item 2.
		sameTagButton.Text = StringTable.a(1114);
		sameTagButton.Image = Resources.Image103;
		sameTagButton.ImageScaling = ToolStripItemImageScaling.None;
		sameTagButton.Margin = new Padding(2, 2, 3, 2);
		sameTagButton.Padding = new Padding(5);
		sameTagButton.Click += new EventHandler(delegate (object sender, EventArgs e) { SelectItemsInSameFolder(); });
		sameTagButton.ToolTipText = StringTable.a(941);
		sameTagButton.Alignment = ToolStripItemAlignment.Right;
		sameTagButton.Enabled = true;
		toolStrip.Items.Add(sameTagButton);
		// Item 3.
		samePathButton.Text = StringTable.a(968);
		samePathButton.Image = Resources.Image104;
		samePathButton.ImageScaling = ToolStripItemImageScaling.None;
		samePathButton.Margin = new Padding(2, 2, 3, 2);
		samePathButton.Padding = new Padding(5);
		samePathButton.Click += new EventHandler(delegate (object sender, EventArgs e) { SelectFilesWithExactDuplicates(); });
		samePathButton.ToolTipText = StringTable.a(803);
		samePathButton.Alignment = ToolStripItemAlignment.Right;
		samePathButton.Enabled = true;
		toolStrip.Items.Add(samePathButton);

		toolStrip.ImageScalingSize = new Size(32, 32);
		toolStrip.Padding = new Padding(11, 3, 8, 3);
		toolStrip.Dock = DockStyle.Bottom;
		toolStrip.GripStyle = ToolStripGripStyle.Hidden;
		toolStrip.BringToFront();
	}
	/// <summary>
	/// Does nothing when there are no path groups, so the checked state never points at an empty
	/// grouping.
	/// </summary>
	private void SelectFilesWithExactDuplicates() {
		if (duplicatesByPath.Count > 0)
		{
			samePathButton.Checked = true;
			sameTagButton.Checked = false;
			ItemList();
		}
	}
	private void SelectItemsInSameFolder() {
		if (duplicatesByTag.Count > 0)
		{
			sameTagButton.Checked = true;
			samePathButton.Checked = false;
			ItemsInSameDirectory();
		}
	}
	/// <summary>
	/// Rebuilds the list from duplicatesByPath: a grey header row with no Tag for each path, then
	/// one row per entry showing its Tag. The header's null Tag lets the selection handler deselect
	/// it and lets HideSelected tell entries from headers.
	/// </summary>
	private void ItemList() {
		itemsListView.Items.Clear();
		List<ListViewItem> rows = new List<ListViewItem>();
		foreach (string key in duplicatesByPath.Keys)
		{
			ListViewItem header = new ListViewItem(key, IconCache.GetIconIndex(key));
			rows.Add(header); header.BackColor = Color.LightGray;
			foreach (CatalogEntry entry in duplicatesByPath[key])
			{
				ListViewItem row = new ListViewItem(entry.Tag);
				// Every entry starts selected, but the last row of each group is deselected after
				// the loop. For a group of three, two rows are selected and one remains
				// unselected.
				row.Tag = entry; row.Selected = true;
				row.SubItems.Add(entry.Size.ToString());
				row.SubItems.Add(entry.Info.cyt.ToString());
				rows.Add(row);
			}
			rows[rows.Count - 1].Selected = false;
		}
		itemsListView.BeginUpdate();
		// Rows are gathered first and added in one AddRange between BeginUpdate and EndUpdate, so
		// the list redraws once.
		itemsListView.Items.AddRange(rows.ToArray());
		itemsListView.EndUpdate();
		itemsListView.Select();
	}
	/// <summary>
	/// Same layout as ItemList, but grouped by tag, and each entry row shows the entry's path with
	/// that path's icon.
	/// </summary>
	private void ItemsInSameDirectory() {
		itemsListView.Items.Clear();
		List<ListViewItem> rows = new List<ListViewItem>();
		foreach (string key in duplicatesByTag.Keys)
		{
			ListViewItem header = new ListViewItem(key, IconCache.GetIconIndex(key));
			rows.Add(header); header.BackColor = Color.LightGray;
			foreach (CatalogEntry entry in duplicatesByTag[key])
			{
				ListViewItem row = new ListViewItem(entry.Info.cm_, IconCache.GetIconIndex(entry.Info.cm_));
				row.Tag = entry; row.Selected = true;
				row.SubItems.Add(entry.Size.ToString());
				row.SubItems.Add(entry.Info.cyt.ToString());
				rows.Add(row);
			}
			rows[rows.Count - 1].Selected = false;
		}
		itemsListView.BeginUpdate();
		itemsListView.Items.AddRange(rows.ToArray());
		itemsListView.EndUpdate();
		itemsListView.Select();
	}
	private void ShowResults() {
		itemsListView.Items.Clear();
		// With no groups of either kind, the user is told and the form closes, so no empty list is
		// left open.
		if (duplicatesByPath.Count == 0 && duplicatesByTag.Count == 0) {
			MessageBox.Show(StringTable.a(768), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			Close();
			return;
		}
		// Path grouping is shown first when both kinds exist; the tag list is drawn only when
		// there are no path groups.
		if (duplicatesByPath.Count > 0) {
			samePathButton.Checked = true;
			samePathButton.Text = string.Format(StringTable.a(789), duplicatesByPath.Count);
			ItemList();
		} else {
			// A grouping with no groups gets its button disabled and its text reset to the plain
			// label without a count.
			samePathButton.Enabled = false;
			samePathButton.Checked = false;
			samePathButton.Text = StringTable.a(968);
		}
		if (duplicatesByTag.Count > 0) {
			sameTagButton.Text = string.Format(StringTable.a(882), duplicatesByTag.Count);
			if (duplicatesByPath.Count == 0) {
				sameTagButton.Checked = true;
				ItemsInSameDirectory();
			}
		} else {
			sameTagButton.Enabled = false;
			sameTagButton.Checked = false;
			sameTagButton.Text = StringTable.a(1114);
		}
	}
	protected override void Dispose(bool disposing) {
		if (disposing && (components != null)) { components.Dispose(); }
		base.Dispose(disposing);
	}
	private IContainer components;
	private PictureBox iconPictureBox;
	private Label descriptionLabel;
	private Label titleLabel;
	private BorderedUserControl separator;
	private HoverLinkLabel helpLinkLabel;
	private Panel summaryPanel;
	private TextBox summaryTextBox;
	/// <summary>
	/// Builds the header area: icon, title, description, separator, help link and summary box. The
	/// list view and toolbar are added afterwards by InitializeControls.
	/// </summary>
	private void InitializeComponent() {
		iconPictureBox = new PictureBox();
		descriptionLabel = new Label();
		titleLabel = new Label();
		separator = new BorderedUserControl();
		this.helpLinkLabel = new HoverLinkLabel();
		this.summaryPanel = new Panel();
		this.summaryTextBox = new TextBox();
		((ISupportInitialize)(iconPictureBox)).BeginInit();
		this.summaryPanel.SuspendLayout();
		this.SuspendLayout();
		iconPictureBox.Image = Resources.Image039;
		iconPictureBox.Location = new Point(16, 15);
		iconPictureBox.Margin = new Padding(4);
		iconPictureBox.Name = StringTable.a(29189);
		iconPictureBox.Size = new Size(48, 48);
		iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
		iconPictureBox.TabIndex = 0;
		iconPictureBox.TabStop = false;
		descriptionLabel.AutoSize = true;
		descriptionLabel.Location = new Point(79, 47);
		descriptionLabel.Margin = new Padding(4, 0, 4, 0);
		descriptionLabel.Name = StringTable.a(29334);
		descriptionLabel.Size = new Size(402, 16);
		descriptionLabel.TabIndex = 4;
		descriptionLabel.Text = StringTable.a(856);
		titleLabel.AutoSize = true;
		titleLabel.Location = new Point(79, 15);
		titleLabel.Margin = new Padding(4, 0, 4, 0);
		titleLabel.Name = StringTable.a(29398);
		titleLabel.Font = new Font(StringTable.a(29367), 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(204)));
		titleLabel.Size = new Size(122, 16);
		titleLabel.TabIndex = 14;
		titleLabel.Text = StringTable.a(843);
		separator.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
					| AnchorStyles.Right)));
		separator.Location = new Point(16, 81);
		separator.Name = StringTable.a(32673);
		separator.Size = new Size(635, 2);
		separator.TabIndex = 42;
		separator.TabStop = false;
		this.helpLinkLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Right))));
		this.helpLinkLabel.AutoSize = true;
		this.helpLinkLabel.Location = new Point(581, 9);
		this.helpLinkLabel.Name = StringTable.a(25675);
		this.helpLinkLabel.RightToLeft = RightToLeft.No;
		this.helpLinkLabel.Size = new Size(73, 16);
		this.helpLinkLabel.TabIndex = 43;
		this.helpLinkLabel.TabStop = true;
		this.helpLinkLabel.Text = StringTable.a(25952);
		this.summaryPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
					| AnchorStyles.Right)));
		this.summaryPanel.Controls.Add(this.summaryTextBox);
		this.summaryPanel.Location = new Point(12, 89);
		this.summaryPanel.Name = StringTable.a(6125);
		this.summaryPanel.Size = new Size(637, 33);
		this.summaryPanel.TabIndex = 44;
		this.summaryTextBox.Location = new System.Drawing.Point(3, 3);
		this.summaryTextBox.Name = StringTable.a(5991);
		this.summaryTextBox.ReadOnly = true;
		this.summaryTextBox.Size = new System.Drawing.Size(179, 22);
		this.summaryTextBox.TabIndex = 15;
		this.AutoScaleDimensions = new SizeF(8F, 16F);
		this.AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(661, 500);
		this.Controls.Add(this.summaryPanel);
		this.Controls.Add(this.helpLinkLabel);
		this.Controls.Add(separator);
		this.Controls.Add(titleLabel);
		this.Controls.Add(descriptionLabel);
		this.Controls.Add(iconPictureBox);
		this.Font = new Font(StringTable.a(29367), 9.75f);
		this.Margin = new Padding(4);
		this.Name = StringTable.a(669);
		StartPosition = FormStartPosition.Manual;
		this.Text = StringTable.a(843);
		((ISupportInitialize)(iconPictureBox)).EndInit();
		this.summaryPanel.ResumeLayout(false);
		this.summaryPanel.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	/// <summary>
	/// Scanning is done on Shown rather than in the constructor, so ShowResults can show its
	/// message box and close a form that is already visible.
	/// </summary>
	private void DuplicateFinderForm_Shown(object sender, EventArgs e) {
		SelectDuplicates();
	}
	private void DuplicateFinderForm_SizeChanged(object sender, EventArgs e) {
		CutItemsInEective();
	}
	private void CutItemsInEective() {
		summaryTextBox.Left = 0;
		// The summary box is widened to the form's client width, and the list is placed directly
		// under the summary panel.
		summaryTextBox.Width = ClientSize.Width;
		itemsListView.Left = summaryPanel.Left;
		itemsListView.Top = summaryPanel.Bottom;
		itemsListView.Width = summaryPanel.Width;
		// Leaves a 3 pixel gap above the bottom-docked toolbar.
		if (toolStrip != null) { itemsListView.Height = toolStrip.Top - itemsListView.Top - 3; }
		// Columns take 66%, 16% and 16% of the list's client width; for example, 600 pixels gives
		// 396, 96 and 96.
		itemsListView.Columns[0].Width = (int)(itemsListView.ClientSize.Width * 0.66);
		itemsListView.Columns[2].Width = (int)(itemsListView.ClientSize.Width * 0.16);
		itemsListView.Columns[1].Width = (int)(itemsListView.ClientSize.Width * 0.16);
	}
}
