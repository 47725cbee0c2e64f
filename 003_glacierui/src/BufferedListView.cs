/// <summary>
/// Extends the list view with double-buffered painting, a Scrolled event raised after certain
/// window messages, an ItemsAdded event and a delayed SelectedIndexChanged. Each selection change
/// restarts one lazily created 100 ms timer, so a burst of changes yields a single base event when
/// it ticks; Dispose unhooks and releases that timer.
/// </summary>
public class BufferedListView : System.Windows.Forms.ListView {
	private System.Windows.Forms.Timer selectionTimer;
	public BufferedListView() {
		base.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
		base.SetStyle(System.Windows.Forms.ControlStyles.EnableNotifyMessage, true);
		// Double buffering and redraw on resize are enabled only outside a terminal server
		// session; the paint-style flags above apply either way.
		if (!System.Windows.Forms.SystemInformation.TerminalServerSession)
		{
			this.DoubleBuffered = true;
			this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
		}
	}
	protected override void OnNotifyMessage(System.Windows.Forms.Message m) {
		if (m.Msg != 20)
		{
			base.OnNotifyMessage(m);
		}
	}
	public event System.EventHandler Scrolled;
	protected void OnScrolled() {
		if (this.Scrolled != null)
		{
			this.Scrolled(this, System.EventArgs.Empty);
		}
	}
	[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
	protected override void WndProc(ref System.Windows.Forms.Message m) {
		// The base handles the message first, so Scrolled fires after the control has processed
		// messages 276, 277 or 522.
		base.WndProc(ref m);
		if (m.Msg == 276 || m.Msg == 277 || m.Msg == 522)
		{
			this.OnScrolled();
		}
	}
	public event System.EventHandler ItemsAdded;
	/// <summary>
	/// ItemsAdded is raised only by AddItem and AddItems; items added straight through Items raise
	/// nothing.
	/// </summary>
	public void AddItem(System.Windows.Forms.ListViewItem item) {
		this.Items.Add(item);
		if (this.ItemsAdded != null)
		{
			this.ItemsAdded(this, new System.EventArgs());
		}
	}
	public void AddItems(System.Windows.Forms.ListViewItem[] items) {
		this.Items.AddRange(items);
		if (this.ItemsAdded != null)
		{
			this.ItemsAdded(this, new System.EventArgs());
		}
	}
	protected override void Dispose(bool disposing) {
		if (disposing && this.selectionTimer != null)
		{
			this.selectionTimer.Tick -= new System.EventHandler(this.OnSelectionTimerTick);
			this.selectionTimer.Dispose();
		}
		base.Dispose(disposing);
	}
	protected override void OnSelectedIndexChanged(System.EventArgs e) {
		if (this.selectionTimer == null)
		{
			this.selectionTimer = new System.Windows.Forms.Timer();
			this.selectionTimer.Tick += new System.EventHandler(this.OnSelectionTimerTick);
			this.selectionTimer.Interval = 100;
		}
		// Disabling then enabling restarts the interval: ten selection changes within 100 ms
		// produce one event, 100 ms after the last.
		this.selectionTimer.Enabled = false;
		this.selectionTimer.Enabled = true;
	}
	private void OnSelectionTimerTick(object sender, System.EventArgs e) {
		this.selectionTimer.Enabled = false;
		base.OnSelectedIndexChanged(new System.EventArgs());
	}
	public bool HasSelection {
		get {
			return this.SelectedItems != null && this.SelectedItems.Count > 0;
		}
	}
	public bool HasSingleSelection {
		get {
			return this.HasSelection && this.SelectedItems.Count == 1;
		}
	}
}
