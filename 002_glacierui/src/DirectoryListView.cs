/*
 * Turns a flat list of named entries into a folder view that can be browsed, shown in a
 * five-column details list. Populate takes the current prefix and a FolderInfo. It keeps only
 * entries under that prefix and merges names that go past the StringTable2.a(22957) delimiter into
 * one summary row per subfolder. All other entries get one row per FileEntry, optionally filtered
 * by a wildcard query. Double-click, Return and the mouse back button call navigate or
 * navigate_up, which report the new prefix through DirectoryChanged and push the entered folder
 * onto m_folder_history so the next Populate can reselect it. ColumnSorter orders rows on header
 * clicks, StatusBanner shows timed messages at the bottom, and dropped files are passed to
 * FileTransfer.w.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

internal sealed class DirectoryListView : BaseListView {
	public delegate void DirectoryChangedHandler(string _new_directory);
	public event DirectoryChangedHandler DirectoryChanged;
	public delegate void SelectionChangedHandler();
	public event SelectionChangedHandler SelectionChanged;

	/// <summary>
	/// Timed banner docked inside this view; Populate hides it so old messages do not outlive a
	/// reload.
	/// </summary>
	private StatusBanner m_dinTooltip;
	/// <summary>
	/// The last arguments given to Populate, kept so ApplyFilter can rebuild the same listing with
	/// a new query.
	/// </summary>
	private FolderInfo m_CurrentGlacierResult;
	private string m_CurrentWorkingDirectory;
	private string m_FilterQueryString;
	/// <summary>
	/// Names of folders entered by navigate, newest on top; 8 is only the starting capacity and the
	/// stack grows as needed.
	/// </summary>
	private Stack m_folder_history = new Stack(8);

	/// <summary>
	/// Only rows tagged with a single FileEntry count, so the up row (null tag) and subfolder rows
	/// (tagged FileEntry[]) are left out.
	/// </summary>
	public FileEntry[] FileEntries {
		get {
			List<FileEntry> temp = new List<FileEntry>();
			foreach (ListViewItem i in this.Items) {
				if (null == i.Tag)
					continue;
				if (i.Tag is FileEntry) {
					temp.Add((FileEntry)i.Tag);
				}
			}
			return temp.ToArray();
		}
	}
	public DirectoryListView() : base() {
		this.init();
		this.m_dinTooltip = new StatusBanner(this);
	}

	/// <summary>
	/// Replaces all rows with one message row using image index 2; that row has no Tag, so
	/// FileEntries returns nothing.
	/// </summary>
	public void ShowEmptyMessage() {
		this.Items.Clear();
		this.Items.Add(StringTable2.a(15217), 2);
	}
	/// <summary>
	/// Rebuilds every row from scratch inside BeginUpdate/EndUpdate; subfolders are added first,
	/// then single entries, and both groups are ordered by SortedDictionary key.
	/// </summary>
	public void Populate(string cwd, FolderInfo result) {
		this.m_CurrentWorkingDirectory = cwd;
		this.m_CurrentGlacierResult = result;
		this.BeginUpdate();
		this.Items.Clear();
		this.m_dinTooltip.Hide();

		// The up row is added only below a non-empty prefix; its four empty subitems fill the
		// remaining columns so the sorter can index any column.
		if (false == String.IsNullOrEmpty(cwd)) {
			ListViewItem item = new ListViewItem(StringTable2.a(15205), 0);
			item.SubItems.Add(String.Empty);
			item.SubItems.Add(String.Empty);
			item.SubItems.Add(String.Empty);
			item.SubItems.Add(String.Empty);
			this.Items.Add(item);
		}

		// Peeked, not popped, here; it is popped further down only when a row with this name is
		// actually found.
		string focused_item = this.m_folder_history.Count > 0 ? (string)this.m_folder_history.Peek() : null;
		ListViewItem focus_this_item = null;

		WildcardRegex DirDateSizeMap = null;

		// Query and names are both upper-cased before matching, so the filter ignores case; it
		// applies only to single entries, never to subfolder rows.
		if (false == String.IsNullOrEmpty(this.m_FilterQueryString)) {
			DirDateSizeMap = new WildcardRegex(this.m_FilterQueryString.ToUpper());
		}
		SortedDictionary<string, List<FileEntry>> groupContainer = new SortedDictionary<string, List<FileEntry>>();
		SortedDictionary<string, List<FileEntry>> remainder = new SortedDictionary<string, List<FileEntry>>();

		foreach (FileEntry c in result.dd_) {
			string objectName = c.amu.dh_;
			// Entries outside the prefix are skipped, and so is an entry whose name equals the
			// prefix exactly, so a folder does not list itself.
			if (false == String.IsNullOrEmpty(cwd)) {
				if (objectName.StartsWith(cwd) && objectName != cwd) {
					objectName = objectName.Remove(0, cwd.Length);
				} else {
					continue;
				}
			}
			int pivot = objectName.IndexOf(StringTable2.a(22957));
			// pivot > 0 means the delimiter appears after at least one character; for example,
			// pivot 3 gives the key made of the first 4 characters, and every entry under it joins
			// that key's list, while a name that starts with the delimiter (pivot 0) stays a
			// single row.
			if (pivot > 0) {
				objectName = objectName.Substring(0, pivot + 1);
				if (false == groupContainer.ContainsKey(objectName)) {
					groupContainer.Add(objectName, new List<FileEntry>());
				}
				groupContainer[objectName].Add(c);
			} else {
				if (null != DirDateSizeMap) {
					if (DirDateSizeMap.IsMatch(objectName.ToUpper()) == false) {
						continue;
					}
				}
				if (false == remainder.ContainsKey(objectName)) {
					remainder.Add(objectName, new List<FileEntry>());
				}
				remainder[objectName].Add(c);
			}
		}
		List<ListViewItem> viewItems = new List<ListViewItem>();

		// Each subfolder row shows the total of e over its entries, the entry count and the newest
		// amu.ana; starting from DateTime.MinValue means any real date replaces it.
		foreach (string k in groupContainer.Keys) {
			long GroupSize = 0L;
			DateTime GroupNewestFileDate = DateTime.MinValue;
			foreach (FileEntry x in groupContainer[k]) {
				GroupSize += x.e;
				if (x.amu.ana > GroupNewestFileDate) {
					GroupNewestFileDate = x.amu.ana;
				}
			}

			ListViewItem groupObject = new ListViewItem(k, 0);
			groupObject.SubItems.Add(ByteSizeFormatter.FormatSize(GroupSize, false));
			groupObject.SubItems.Add(string.Format(StringTable2.a(32067), groupContainer[k].Count));
			groupObject.SubItems.Add(GroupNewestFileDate.ToString());
			// Timestamps not later than DateTime.MinValue are shown as the StringTable2.a(22258)
			// text instead of a date.
			if (result.amr.ToUniversalTime() > DateTime.MinValue) {
				groupObject.SubItems.Add(result.amr.ToString());
			} else {
				groupObject.SubItems.Add(StringTable2.a(22258));
			}
			if (null != focused_item) {
				if (focused_item == k) {
					focus_this_item = groupObject;
				}
			}
			// The whole entry array goes into Tag so ColumnSorter can sum sizes and find the
			// newest date again without parsing text.
			groupObject.Tag = groupContainer[k].ToArray();
			viewItems.Add(groupObject);
		}
		if (viewItems.Count > 0) {
			this.Items.AddRange(viewItems.ToArray());
		}
		List<ListViewItem> remainderlist = new List<ListViewItem>();
		// Each FileEntry under a name gets its own row, so duplicate names produce several rows
		// with the same text.
		foreach (string k in remainder.Keys) {
			foreach (FileEntry x in remainder[k]) {
				ListViewItem remainderListItem = new ListViewItem(k);
				remainderListItem.SubItems.Add(ByteSizeFormatter.FormatSize(x.e, false));
				remainderListItem.SubItems.Add(FileNameCache.GetCachedFileName(k));
				if (x.amu.ana.ToUniversalTime() > DateTime.MinValue) {
					remainderListItem.SubItems.Add(x.amu.ana.ToString());
				} else {
					remainderListItem.SubItems.Add(StringTable2.a(22258));
				}
				if (result.amr.ToUniversalTime() > DateTime.MinValue) {
					remainderListItem.SubItems.Add(result.amr.ToString());
				} else {
					remainderListItem.SubItems.Add(StringTable2.a(22258));
				}
				remainderListItem.ImageIndex = IconCache.a(k);
				remainderListItem.Tag = x;
				remainderlist.Add(remainderListItem);
			}
		}
		if (remainderlist.Count > 0) {
			this.Items.AddRange(remainderlist.ToArray());
		}
		// Reselecting the folder just left and popping its name means going back up restores the
		// highlight exactly once; otherwise, if the list has focus, the up row is selected.
		if (null != focus_this_item) {
			this.m_folder_history.Pop();
			focus_this_item.Selected = true;
			focus_this_item.Focused = true;
			focus_this_item.EnsureVisible();
		} else if (this.Items.Count > 0) {
			if (this.Focused) {
				if (StringTable2.a(15205) == this.Items[0].Text) {
					this.Items[0].Selected = true;
					this.Items[0].Focused = true;
					this.Items[0].EnsureVisible();
				}
			}
		}
		this.notify_selection();
		this.EndUpdate();
	}
	/// <summary>
	/// Needs an earlier Populate call, because it reuses the stored prefix and result.
	/// </summary>
	public void ApplyFilter(string query) {
		this.m_FilterQueryString = query;
		this.Populate(this.m_CurrentWorkingDirectory, this.m_CurrentGlacierResult);
	}
	/// <summary>
	/// Hides Control.Refresh with new: it clears the rows instead of repainting, but calls made
	/// through a Control reference still reach the base method.
	/// </summary>
	public new void Refresh() {
		this.Items.Clear();
		this.notify_selection();
	}
	public void SelectAll() {
		this.BeginUpdate();
		// Selection changes are batched inside BeginUpdate/EndUpdate, and listeners are told once
		// afterwards.
		for (int i = 0; i < this.Items.Count; i++) {
			this.Items[i].Selected = true;
		}
		this.EndUpdate();
		this.notify_selection();
	}
	public void InvertSelection() {
		this.BeginUpdate();
		for (int i = 0; i < this.Items.Count; i++) {
			ListViewItem li = this.Items[i];
			li.Selected = !li.Selected;
		}
		this.EndUpdate();
		this.notify_selection();
	}
	public void ShowStatus(string new_cwd, int time) {
		this.m_dinTooltip.ShowMessage(new_cwd, time);
	}
	private void init() {
		this.AllowDrop = true;
		this.Dock = DockStyle.Fill;
		this.FullRowSelect = true;
		this.GridLines = true;
		this.HideSelection = false;
		this.ShowItemToolTips = true;
		this.UseCompatibleStateImageBehavior = false;
		// Adds the folder image to the list taken from IconCache.b, so the image is added each
		// time a view is built.
		this.SmallImageList = IconCache.b;
		this.SmallImageList.Images.Add(glacier_ui.Properties.Resources.folder);
		this.View = View.Details;

		// Column order must match the order in which Populate adds subitems and the indexes 0–3
		// that ColumnSorter switches on.
		ColumnHeader columnHeader1 = new ColumnHeader();
		columnHeader1.Name = StringTable2.a(15279);
		columnHeader1.Text = StringTable2.a(16537);
		columnHeader1.Width = 115;
		this.Columns.Add(columnHeader1);

		ColumnHeader columnHeader2 = new ColumnHeader();
		columnHeader2.Name = StringTable2.a(15239);
		columnHeader2.Text = StringTable2.a(2011);
		columnHeader2.Width = 110;
		this.Columns.Add(columnHeader2);

		ColumnHeader columnHeader3 = new ColumnHeader();
		columnHeader3.Name = StringTable2.a(15283);
		columnHeader3.Text = StringTable2.a(19822);
		columnHeader3.Width = 120;
		this.Columns.Add(columnHeader3);

		ColumnHeader columnHeader4 = new ColumnHeader();
		columnHeader4.Name = StringTable2.a(15256);
		columnHeader4.Text = StringTable2.a(1965);
		columnHeader4.Width = 145;
		this.Columns.Add(columnHeader4);

		ColumnHeader columnHeader5 = new ColumnHeader();
		columnHeader5.Name = StringTable2.a(8798);
		columnHeader5.Text = StringTable2.a(15240);
		columnHeader5.Width = 145;
		this.Columns.Add(columnHeader5);
	}
	private void navigate(ListViewItem target) {
		// The up row never counts as a folder; it always goes to navigate_up.
		if (StringTable2.a(15205) == target.Text) {
			this.navigate_up();
			return;
		}
		if (FileWriter.b(target.Text) == false) {
			return;
		}
		// push once in case user enters (follows) folder, we can joint back to entry point.
		m_folder_history.Push(target.Text);
		// The new prefix is FileWriter.axl followed by the row text; the view does not reload
		// itself and relies on a subscriber calling Populate.
		if (null != this.DirectoryChanged) {
			this.DirectoryChanged.Invoke(FileWriter.axl + target.Text);
		}
	}
	private void navigate_up() {
		if (string.IsNullOrEmpty(FileWriter.axl)) {
			return;
		}
		// Trailing delimiters are trimmed before searching, so the last remaining one marks the
		// parent's end; if it sits at position 0 or is absent, subscribers receive null.
		string trimmed_dir = FileWriter.axl.TrimEnd(StringTable2.a(22957)[0]);
		int last_pos;
		string up_dir = null;
		last_pos = trimmed_dir.LastIndexOf(StringTable2.a(22957));
		if (last_pos > 0) {
			up_dir = trimmed_dir.Remove(last_pos, trimmed_dir.Length - last_pos) + StringTable2.a(22957);
		}
		if (null != this.DirectoryChanged) {
			this.DirectoryChanged.Invoke(up_dir);
		}
	}
	/// <summary>
	/// Called after every action that can change the selection, so that FileWriter.a and
	/// SelectionChanged subscribers see the current set.
	/// </summary>
	private void notify_selection() {
		if (base.a) {
			if (StringTable2.a(15205) == this.SelectedItems[0].Text) {
				this.SelectedItems[0].Selected = base.b;
			}
		}
		FileWriter.a(this);
		if (null != this.SelectionChanged) {
			this.SelectionChanged.Invoke();
		}
	}
	/// <summary>
	/// handles header-clicks
	/// </summary>
	/// <param name="e"></param>
	protected override void OnColumnClick(ColumnClickEventArgs e) {
		base.OnColumnClick(e);
		/* make sure ther's an IComparer attached! */ {
			// The sorter is created on the first header click and kept, so each column remembers
			// its direction between clicks.
			if (null == this.ListViewItemSorter) {
				this.ListViewItemSorter = new ColumnSorter();
			}
		}
		ColumnSorter _sorter = this.ListViewItemSorter as ColumnSorter;
		// Setting SortColumn flips that column's direction; because the constructor already stores
		// Ascending for column 0, the first click on column 0 sorts it descending.
		_sorter.SortColumn = e.Column;
		this.Sort();
		ListViewSortIndicator.SetColumnSortOrder(this, _sorter.SortColumn, _sorter.CurrentSortOrder);
	}
	protected override void OnMouseDoubleClick(MouseEventArgs e) {
		base.OnMouseDoubleClick(e);
		this.navigate(this.GetItemAt(e.X, e.Y));
	}
	protected override void OnKeyDown(KeyEventArgs e) {
		base.OnKeyDown(e);
		if (e.KeyCode == Keys.Return) {
			if (base.a) {
				this.navigate(this.SelectedItems[0]);
			}
		}
	}
	/// <summary>
	/// Keyboard moves can change the selection without any selection callback here, so every key
	/// release re-notifies.
	/// </summary>
	protected override void OnKeyUp(KeyEventArgs e) {
		base.OnKeyUp(e);
		this.notify_selection();
	}
	protected override void OnMouseUp(MouseEventArgs e) {
		base.OnMouseUp(e);
		// XButton1 acts as "back" only when the first row is the up row.
		if (MouseButtons.XButton1 == e.Button) {
			if (this.Items.Count > 0) {
				if (StringTable2.a(15205) == this.Items[0].Text) {
					this.navigate(this.Items[0]);
				}
			}
		}
		this.notify_selection();
	}
	protected override void OnDragEnter(DragEventArgs drgevent) {
		base.OnDragEnter(drgevent);
		// Copy or Move is offered only while FileWriter.fs_ is non-null; otherwise drops are
		// refused.
		drgevent.Effect = ((null != FileWriter.fs_) ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.None);
	}
	protected override void OnDragDrop(DragEventArgs drgevent) {
		base.OnDragDrop(drgevent);
		// Only file-path drops are handled; they are uploaded into the current prefix
		// FileWriter.axl.
		string[] infile = (string[])drgevent.Data.GetData(DataFormats.FileDrop, false);
		if (infile != null && infile.Length > 0) {
			FileTransfer.w(FileWriter.fs_, FileWriter.axl, infile, FileWriter.axj);
		}
	}
	protected override void OnDragOver(DragEventArgs drgevent) {
		base.OnDragOver(drgevent);
		// In DragEventArgs.KeyState, 4 is Shift, 8 is Ctrl and 1 is the left button: Shift picks
		// Move, while Ctrl or a plain left-button drag picks Copy, each only if the source allows
		// it.
		if ((drgevent.KeyState & 4) == 4) {
			if ((drgevent.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move) {
				drgevent.Effect = DragDropEffects.Move;
				return;
			}
		}
		if ((drgevent.KeyState & 8) == 8 || (drgevent.KeyState & 1) == 1) {
			if ((drgevent.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy) {
				drgevent.Effect = DragDropEffects.Copy;
			}
		}
	}
	/// <summary>
	/// Bottom-docked label panel that hides itself once a one-shot timer fires.
	/// </summary>
	internal class StatusBanner : Panel {
		private Label q_label;
		private Timer q_timer = new Timer();
		public StatusBanner(Control panel) : base() {
			this.q_timer.Tick += this.p_timer_tick;
			this.q_timer.Enabled = false;
			this.Visible = false;
			this.Parent = panel;
			this.Dock = DockStyle.Bottom;
			this.ForeColor = Color.Blue;

			this.q_label = new Label();
			this.q_label.Parent = this;
			this.q_label.Text = String.Empty;
			this.q_label.AutoSize = true;
			this.q_label.Top = 2;

			this.applyHeight();
		}
		/// <summary>
		/// Height is the measured text height plus 6 pixels of margin, recomputed for each message.
		/// </summary>
		private void applyHeight() {
			Size z_size = System.Windows.Forms.TextRenderer.MeasureText(q_label.Text, q_label.Font);
			this.Height = z_size.Height + 6;
			this.Padding = new Padding(2);
			this.Top = this.Parent.Height - this.Height;
		}
		public void ShowMessage(string t, int n) {
			this.q_label.Text = t;
			// Stopping before setting Interval restarts the countdown, so a new message always
			// gets its full n milliseconds; n must be at least 1.
			this.q_timer.Stop();
			this.q_timer.Interval = n;
			this.q_timer.Start();
			this.applyHeight();
			this.Show();
		}
		private void p_timer_tick(object sender, EventArgs e) {
			q_timer.Stop();
			Hide();
		}
	}
	/// <summary>
	/// IComparer for ListView.Sort that keeps one direction per column in sortOrders.
	/// </summary>
	public class ColumnSorter : IComparer {
		public Dictionary<int, SortOrder> sortOrders = new Dictionary<int, SortOrder>();
		int __col;
		public ColumnSorter() {
			sortOrders.Add(__col, SortOrder.Ascending);
		}
		public int SortColumn {
			get {
				return __col;
			}
			set {
				this.__col = value;
				if (sortOrders.ContainsKey(__col)) {
					if (SortOrder.Ascending == sortOrders[__col]) {
						sortOrders[__col] = SortOrder.Descending;
					} else {
						sortOrders[__col] = SortOrder.Ascending;
					}
				} else {
					sortOrders.Add(__col, SortOrder.Ascending);
				}
			}
		}
		/// <summary>
		/// Sign applied to each column comparison: 1 for ascending, -1 otherwise.
		/// </summary>
		int m_order {
			get {
				if (SortOrder.Ascending != sortOrders[__col]) {
					return -1;
				}
				return 1;
			}
		}
		public SortOrder CurrentSortOrder {
			get {
				if (this.sortOrders.ContainsKey(__col)) {
					return this.sortOrders[__col];
				}
				return SortOrder.Ascending;
			}
		}
		public int Compare(object x, object y) {
			ListViewItem i1 = x as ListViewItem;
			ListViewItem i2 = y as ListViewItem;
			bool up1 = StringTable2.a(15205) == i1.Text;
			bool up2 = StringTable2.a(15205) == i2.Text;
			// The up row sorts first in both directions, ahead of every other row.
			if (up1 || up2) {
				return (up1 == up2) ? 0 : (up1 ? -1 : 1);
			}
			// Rows for which FileWriter.b returns true on their text come before rows where it
			// returns false, regardless of direction.
			if (FileWriter.b(i1.Text)) {
				if (FileWriter.b(i2.Text) == false) {
					return -1;
				}
			} else if (FileWriter.b(i2.Text)) {
				return 1;
			}
			switch (this.SortColumn) {
				case 0:
				case 2:
					return string.Compare(i1.SubItems[this.SortColumn].Text, i2.SubItems[this.SortColumn].Text, true) * this.m_order;
				// Sizes are summed as decimal, with subfolder rows totalling e over their tagged
				// entries, so the text shown in the column is never parsed.
				case 1: {
						decimal ix = new decimal(0);
						if (i1.Tag is FileEntry) {
							ix = (decimal)(i1.Tag as FileEntry).e;
						} else {
							if (i1.Tag is FileEntry[]) {
								FileEntry[] _temp = i1.Tag as FileEntry[];
								foreach (FileEntry x1 in _temp) {
									ix = ix + (decimal)x1.e;
								}
							}
						}
						decimal iy = new decimal(0);
						if (i2.Tag is FileEntry) {
							iy = (decimal)(i2.Tag as FileEntry).e;
						} else {
							if (i2.Tag is FileEntry[]) {
								FileEntry[] _temp = i2.Tag as FileEntry[];
								foreach (FileEntry x2 in _temp) {
									iy = iy + (decimal)x2.e;
								}
							}
						}
						return decimal.Compare(ix, iy) * this.m_order;
					}
				// Subfolder rows compare by their newest entry date, the same value shown in their
				// date column.
				case 3: {
						DateTime ix = System.DateTime.MinValue;
						if (i1.Tag is FileEntry) {
							ix = (i1.Tag as FileEntry).amu.ana;
						} else {
							if (i1.Tag is FileEntry[]) {
								foreach (FileEntry x1 in (i1.Tag as FileEntry[])) {
									if (x1.amu.ana > ix) {
										ix = x1.amu.ana;
									}
								}
							}
						}
						DateTime iy = System.DateTime.MinValue;
						if (i2.Tag is FileEntry) {
							iy = (i2.Tag as FileEntry).amu.ana;
						} else {
							if (i2.Tag is FileEntry[]) {
								foreach (FileEntry x2 in (i2.Tag as FileEntry[])) {
									if (x2.amu.ana > iy) {
										iy = x2.amu.ana;
									}
								}
							}
						}
						return DateTime.Compare(ix, iy) * this.m_order;
					}
				// Column 4 and any other column compare as equal.
				default:
					return 0;
			}
		}
	}
}
