/// <summary>
/// Shows the current path in a tool strip either as a row of clickable segment buttons or as an
/// editable text box, with a label and three right-aligned buttons (copy, filter, mode toggle)
/// always in the first slots of Items. Everything after those fixed items counts as a path item, so
/// switching modes or applying a new path clears that tail and rebuilds it. Clicking a segment or
/// pressing Enter in the text box reports a path through OpenRequested, and the filter dialog
/// reports through FilterRequested. The chosen mode is kept in a setting that the constructor
/// reads.
/// </summary>
public class MainToolStrip : System.Windows.Forms.ToolStrip {
	public MainToolStrip.PathRequestHandler OpenRequested;
	public MainToolStrip.FilterRequestHandler FilterRequested;
	private InputDialog filterDialog;
	/// <summary>
	/// Built once by FixedItems; its count is what separates fixed items from path items.
	/// </summary>
	private System.Collections.Generic.List<System.Windows.Forms.ToolStripItem> fixedItems;
	private OverflowAwareTextBox pathTextBox;
	private InputDialog FilterDialog { get {
		if (this.filterDialog == null) {
			this.filterDialog = new InputDialog();
		}
		return this.filterDialog;
	}
	}
	private System.Windows.Forms.ToolStripItem[] FixedItems { get {
		if (this.fixedItems == null) {
			this.fixedItems = new System.Collections.Generic.List<System.Windows.Forms.ToolStripItem>();
			this.fixedItems.Add(new System.Windows.Forms.ToolStripLabel(StringTable.a(27676)));
			System.Windows.Forms.ToolStripButton copyButton = new System.Windows.Forms.ToolStripButton();
			copyButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			copyButton.Margin = new System.Windows.Forms.Padding(2, 0, 2, 2);
			copyButton.Image = glacier_ui.Properties.Resources.Image25;
			copyButton.ToolTipText = StringTable.a(27670);
			copyButton.Click += new System.EventHandler(MainToolStrip.CopyPath);
			this.fixedItems.Add(copyButton);
			System.Windows.Forms.ToolStripButton settingsButton = new System.Windows.Forms.ToolStripButton();
			settingsButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			settingsButton.Margin = new System.Windows.Forms.Padding(2, 0, 2, 2);
			settingsButton.Image = glacier_ui.Properties.Resources.Image49;
			settingsButton.ToolTipText = StringTable.a(27860);
			settingsButton.Click += delegate(object sender, System.EventArgs e) {
				if (this.FilterDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					if (this.FilterRequested != null) {
						this.FilterRequested(this.FilterDialog.InputText);
					}
					// The filter button stays checked while a non-empty filter text was last
					// confirmed.
					settingsButton.Checked = !string.IsNullOrEmpty(this.FilterDialog.InputText);
				}
			};
			this.fixedItems.Add(settingsButton);
			System.Windows.Forms.ToolStripButton toggleButton = new System.Windows.Forms.ToolStripButton();
			toggleButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			toggleButton.Margin = new System.Windows.Forms.Padding(2, 0, 2, 2);
			toggleButton.Image = glacier_ui.Properties.Resources.Image39;
			toggleButton.ToolTipText = StringTable.a(27702);
			// The toggle is read from and written back to the same setting the constructor checks
			// to pick the initial mode.
			toggleButton.Checked = AppSettings2.AppContext.ar.fp_;
			toggleButton.Click += delegate(object sender, System.EventArgs e) {
				toggleButton.Checked = !toggleButton.Checked;
				AppSettings2.AppContext.ar.fp_ = toggleButton.Checked;
				if (toggleButton.Checked) {
					this.ShowTextBox();
					return;
				}
				this.ShowButtons();
			};
			this.fixedItems.Add(toggleButton);
		}
		return this.fixedItems.ToArray();
	}
	}
	private System.Windows.Forms.ToolStripItem[] PathItems { get {
		System.Collections.Generic.List<System.Windows.Forms.ToolStripItem> list = new System.Collections.Generic.List<System.Windows.Forms.ToolStripItem>();
		// Path items start right after the fixed items; this relies on the constructor adding
		// FixedItems before anything else.
		int num = this.FixedItems.Length;
		while (num < base.Items.Count) {
			list.Add(base.Items[num]);
			num++;
		}
		return list.ToArray();
	}
	}
	private OverflowAwareTextBox PathTextBox { get {
		if (this.pathTextBox == null) {
			this.pathTextBox = new OverflowAwareTextBox();
			this.pathTextBox.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
			this.pathTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnPathTextBoxKeyPress);
		}
		return this.pathTextBox;
	}
	}
	/// <summary>
	/// 1 means segment buttons and 0 means text box; ShowButtons and ShowTextBox are the only
	/// writers.
	/// </summary>
	private int buttonMode = 1;
	public MainToolStrip() {
		this.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
		this.Dock = System.Windows.Forms.DockStyle.Top;
		this.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
		this.TabStop = true;
		this.Items.AddRange(this.FixedItems);
		// A disabled root button is shown until the first ApplyFilter rebuilds the row; in
		// text-box mode ShowTextBox removes it straight away.
		this.AddPathButton(StringTable.a(14154), string.Empty).Enabled = false;
		if (AppSettings2.AppContext.ar.fp_) {
			this.ShowTextBox();
		}
	}
	public void ApplyFilter(string path) {
		// In text-box mode the path only replaces the box text; no buttons are rebuilt.
		if (this.buttonMode == 0) {
			this.PathTextBox.Text = path;
			this.PathTextBox.PlaceCaretAtEnd();
			return;
		}
		this.ClearPathItems();
		System.Windows.Forms.ToolStripButton toolStripButton = this.AddPathButton(StringTable.a(14154), string.Empty);
		if (string.IsNullOrEmpty(path)) {
			toolStripButton.Checked = true;
			return;
		}
		// Each segment keeps the separator and its tag holds the cumulative path: with separator
		// S, "aSbS" gives the root (tag empty), "aS" (tag "aS") and "bS" (tag "aSbS"), and the
		// last one is checked.
		string[] array = path.Split(new char[]
		{
			StringTable.a(14154)[0]
		}, System.StringSplitOptions.RemoveEmptyEntries);
		string text = null;
		for (int i = 0; i < array.Length; i++) {
			text = text + array[i] + StringTable.a(14154);
			toolStripButton = this.AddPathButton(array[i] + StringTable.a(14154), text);
		}
		if (toolStripButton != null) {
			toolStripButton.Checked = true;
		}
		// Acts only if that checked last button was pushed into the overflow menu.
		this.ShrinkToFit(toolStripButton);
	}
	private void ClearPathItems() {
		System.Windows.Forms.ToolStripItem[] items = this.PathItems;
		for (int num = 0; num < items.Length; num++) {
			base.Items.Remove(items[num]);
		}
	}
	private void ShrinkToFit(System.Windows.Forms.ToolStripItem item) {
		if (item == null || System.Windows.Forms.ToolStripItemPlacement.Overflow != item.Placement) {
			return;
		}
		System.Collections.Generic.List<System.Windows.Forms.ToolStripItem> list = new System.Collections.Generic.List<System.Windows.Forms.ToolStripItem>(this.PathItems);
		list.Sort(new System.Comparison<System.Windows.Forms.ToolStripItem>(MainToolStrip.CompareWidthDescending));
		// The target is first reset to its measured text width before the others are narrowed.
		item.Width = System.Windows.Forms.TextRenderer.MeasureText(item.Text, item.Font).Width;
		bool shrank = true;
		while (shrank && System.Windows.Forms.ToolStripItemPlacement.Overflow == item.Placement) {
			shrank = false;
			foreach (System.Windows.Forms.ToolStripItem toolStripItem in list) {
				// Items already at zero width are skipped, so once nothing can shrink the loop
				// ends.
				if (toolStripItem.Width <= 0) {
					continue;
				}
				int widthBefore = toolStripItem.Width;
				toolStripItem.AutoSize = false;
				toolStripItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// Each pass cuts 10% plus one pixel from every item, widest first: 100 becomes 89
				// and 5 becomes 4; it stops once the target leaves overflow or a pass shrinks
				// nothing.
				toolStripItem.Width -= (int)((float)toolStripItem.Width * 0.1f) + 1;
				if (toolStripItem.Width < widthBefore) {
					shrank = true;
				}
				if (System.Windows.Forms.ToolStripItemPlacement.Overflow != item.Placement) {
					break;
				}
			}
		}
	}
	private System.Windows.Forms.ToolStripButton AddPathButton(string text, string path) {
		System.Windows.Forms.ToolStripButton toolStripButton = new System.Windows.Forms.ToolStripButton();
		toolStripButton.Text = text;
		toolStripButton.Tag = path;
		toolStripButton.Click += new System.EventHandler(this.OnPathButtonClick);
		toolStripButton.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
		toolStripButton.ToolTipText = StringTable.a(27880) + path;
		base.Items.Add(toolStripButton);
		return toolStripButton;
	}
	private void ShowTextBox() {
		this.buttonMode = 0;
		this.ClearPathItems();
		// The text box sits after the fixed items, so it is itself a path item and ClearPathItems
		// removes it when switching back.
		base.Items.Add(this.PathTextBox);
		this.PathTextBox.Text = AppSelection.aup;
		this.PathTextBox.PlaceCaretAtEnd();
	}
	private void ShowButtons() {
		this.buttonMode = 1;
		this.ClearPathItems();
		this.ApplyFilter(AppSelection.aup);
	}
	private static void CopyPath(object sender, System.EventArgs e) {
		if (!string.IsNullOrEmpty(AppSelection.aup))
		{
			ClipboardHelper.CopyToClipboard(AppSelection.aup);
			return;
		}
		// With no current path, the root string is copied instead of an empty one.
		ClipboardHelper.CopyToClipboard(StringTable.a(14154));
	}
	private void OnPathTextBoxKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
		if (e.KeyChar == '\r' && this.OpenRequested != null)
		{
			// Only Enter triggers a request; the typed text goes through AppSelection.c before
			// being reported.
			this.OpenRequested(AppSelection.c(this.pathTextBox.Text));
		}
	}
	private static int CompareWidthDescending(System.Windows.Forms.ToolStripItem x, System.Windows.Forms.ToolStripItem y) {
		// Arguments are swapped so the widest item sorts first.
		return y.Width.CompareTo(x.Width);
	}
	private void OnPathButtonClick(object sender, System.EventArgs e) {
		if (this.OpenRequested != null)
		{
			// The tag is the cumulative path set in AddPathButton; the root button reports the
			// empty string.
			this.OpenRequested((sender as System.Windows.Forms.ToolStripItem).Tag as string);
		}
	}
	public delegate void PathRequestHandler(string _path);
	public delegate void FilterRequestHandler(string _filter);
}
