/*
 * Extends ListView with flicker reduction, a Scrolled event raised after scroll and wheel
 * messages, an ItemsAdded event raised after AddItem or AddItems, and a debounced
 * SelectedIndexChanged. Selection changes restart a 100 ms timer that is created on first use and
 * disposed with the control, so a burst of changes yields one event.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;

public class DoubleBufferedListView: ListView
{
	private Timer selectionTimer;

	public DoubleBufferedListView()
	{
		this.SetStyle(ControlStyles.AllPaintingInWmPaint
		| ControlStyles.OptimizedDoubleBuffer, true);
		this.SetStyle(ControlStyles.EnableNotifyMessage, true);
		// Only local sessions get DoubleBuffered and ResizeRedraw; the styles set above apply in
		// every session.
		if (!SystemInformation.TerminalServerSession)
		{
			this.DoubleBuffered = true;
			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}
	}
	protected override void OnNotifyMessage(Message m)
	{
		// 0x14 is WM_ERASEBKGND; its notification is dropped, and all others go to the base
		// handler.
		if (m.Msg != 0x14)
			base.OnNotifyMessage(m);
	}
	public event EventHandler Scrolled;
	protected void OnScrolled()
	{
		var handler = this.Scrolled;
		if (handler == null)
			return;
		handler(this, EventArgs.Empty);
	}
	[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
	protected override void WndProc(ref Message m)
	{
		// The base call runs first, so Scrolled handlers see the list already scrolled.
		base.WndProc(ref m);
		// WM_VSCROLL, WM_HSCROLL and WM_MOUSEWHEEL.
		if (m.Msg == 0x115 || m.Msg == 0x114 || m.Msg == 0x20a)
			this.OnScrolled();
	}
	public event EventHandler ItemsAdded;
	public void AddItem(ListViewItem item)
	{
		this.Items.Add(item);
		var handler = this.ItemsAdded;
		if (handler == null)
			return;
		handler(this, new EventArgs());
	}
	public void AddItems(ListViewItem[] items)
	{
		this.Items.AddRange(items);
		var handler = this.ItemsAdded;
		if (handler == null)
			return;
		handler(this, new EventArgs());
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.selectionTimer != null)
		{
			this.selectionTimer.Dispose();
			this.selectionTimer.Tick -= new EventHandler(this.OnSelectionTimerTick);
		}
		base.Dispose(disposing);
	}
	protected override void OnSelectedIndexChanged(EventArgs e)
	{
		if (this.selectionTimer == null)
		{
			this.selectionTimer = new Timer();
			this.selectionTimer.Tick += new EventHandler(this.OnSelectionTimerTick);
			// 0x64 is 100 milliseconds.
			this.selectionTimer.Interval = 0x64;
		}
		// Disabling and re-enabling restarts the countdown; changes at 0, 40 and 80 ms raise one
		// event at about 180 ms.
		this.selectionTimer.Enabled = false;
		this.selectionTimer.Enabled = true;
	}
	private void OnSelectionTimerTick(object sender, EventArgs e)
	{
		this.selectionTimer.Enabled = false;
		// Calls the base method, which raises SelectedIndexChanged, and is reached only via the
		// timer.
		base.OnSelectedIndexChanged(new EventArgs());
	}
	public bool HasSelection
	{
		get
		{
			return this.SelectedItems != null
			  && this.SelectedItems.Count > 0;
		}
	}
	public bool HasSingleSelection
	{
		get => this.HasSelection && this.SelectedItems.Count == 1;
	}
}
