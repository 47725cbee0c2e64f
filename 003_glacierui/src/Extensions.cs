/*
 * Extends ListView with reduced flicker, a Scrolled event raised after scroll and wheel messages,
 * an ItemsAdded event raised by its add methods, and a debounced SelectedIndexChanged. Each
 * selection change restarts a 100 ms timer, and only the timer's tick passes the event on, so a
 * burst of changes yields one notification. ListViewSortIndicator sends header messages to set or
 * clear the sort arrow on each column. DoubleClickListView turns the native left double-click into
 * a direct MouseDoubleClick call.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;

public class CustomListView : ListView
{
    public CustomListView()
        : base()
    {
        base.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        // EnableNotifyMessage is what makes OnNotifyMessage below get called.
        base.SetStyle(ControlStyles.EnableNotifyMessage, true);

        // Double buffering and redraw on resize are turned on only outside terminal server
        // sessions.
        if (!System.Windows.Forms.SystemInformation.TerminalServerSession)
        {
            this.DoubleBuffered = true;
            base.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
        }
    }

    protected override void OnNotifyMessage(Message m)
    {
        //Filter out the WM_ERASEBKGND message
        if (m.Msg != 0x14)
        {
            base.OnNotifyMessage(m);
        }
    }

    public event EventHandler Scrolled;
    protected void RaiseScrolled()
    {
        var handler = Scrolled;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m)
    {


        // The base handler runs first, so Scrolled listeners see the list already scrolled.
        base.WndProc(ref m);

        // Trap the scroll and mouse wheel messages.
        if (m.Msg == 0x114 || m.Msg == 0x115 || m.Msg == 0x20A)
        {
            RaiseScrolled();
        }
    }

    public event EventHandler ItemsAdded;

    public void AddItem(ListViewItem item)
    {
        Items.Add(item);

        var handler = ItemsAdded;
        if (handler != null)
        {
            handler(this, new EventArgs());
        }
    }

    /// <summary>
    /// Raises ItemsAdded once for the whole array, not once per item.
    /// </summary>
    public void AddItems(ListViewItem[] item)
    {
        Items.AddRange(item);

        var handler = ItemsAdded;
        if (handler != null)
        {
            handler(this, new EventArgs());
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (SelectChangedTimer != null)
            {
                SelectChangedTimer.Dispose();
                SelectChangedTimer.Tick -= new EventHandler(DoSelectChanged);
            }
        }

        base.Dispose(disposing);
    }

    private System.Windows.Forms.Timer SelectChangedTimer;
    /// <summary>
    /// Instead of raising the event now, this starts the timer, creating it with a 100 ms interval
    /// on first use.
    /// </summary>
    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        if (SelectChangedTimer == null)
        {
            SelectChangedTimer = new System.Windows.Forms.Timer();
            SelectChangedTimer.Tick += new EventHandler(DoSelectChanged);
            SelectChangedTimer.Interval = 100;
        }

        // Turning the timer off and then on restarts its countdown: three changes 30 ms apart give
        // one event about 100 ms after the last one.
        this.SelectChangedTimer.Enabled = false;
        this.SelectChangedTimer.Enabled = true;
    }

    private void DoSelectChanged(object o, EventArgs e)
    {
        this.SelectChangedTimer.Enabled = false;
        // Calls the base method directly so the event is raised rather than debounced again.
        base.OnSelectedIndexChanged(new EventArgs());
    }

    public bool HasSelection
    {
        get
        {
            return SelectedItems != null && SelectedItems.Count > 0;
        }
    }

    public bool HasSingleSelection
    {
        get
        {
            return HasSelection && SelectedItems.Count == 1;
        }
    }
}

public static class ListViewSortIndicator
{
    private const uint LVM_GETHEADER = 0x101F;
    private const uint HDM_GETITEM = 0x120B;
    private const uint HDM_SETITEM = 0x120C;

    /// <summary>
    /// Changes only the sort-arrow bits in each header item's format. The Ascending or Descending
    /// column gets its arrow, and every other column is cleared, as is every column for
    /// SortOrder.None. A failed get or set throws Win32Exception and leaves earlier columns already
    /// updated.
    /// </summary>
    public static void SetSortIndicator(System.Windows.Forms.ListView listView, int columnIndex,
                                        System.Windows.Forms.SortOrder sortOrder)
    {
        IntPtr header = NativeMethods.SendMessage(listView.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);

        for (int i = 0; i <= listView.Columns.Count - 1; i++)
        {
            IntPtr lParam = new IntPtr(i);
            NativeMethods.HeaderItem item = new NativeMethods.HeaderItem();
            // Only the format field is requested and written back, so other header settings stay
            // as they are.
            item.mask = NativeMethods.HeaderItem.HeaderItemKind.Format;

            if (NativeMethods.SendMessage(header, HDM_GETITEM, lParam, ref item) == IntPtr.Zero)
            {
                throw new Win32Exception();
            }

            if (sortOrder != SortOrder.None && i == columnIndex)
            {
                switch (sortOrder)
                {
                    case SortOrder.Ascending:
                        item.fmt &= ~NativeMethods.HeaderItem.HeaderItemFlags.SortDown;
                        item.fmt |= NativeMethods.HeaderItem.HeaderItemFlags.SortUp;
                        break;
                    case SortOrder.Descending:
                        item.fmt &= ~NativeMethods.HeaderItem.HeaderItemFlags.SortUp;
                        item.fmt |= NativeMethods.HeaderItem.HeaderItemFlags.SortDown;
                        break;
                }
            }
            else
            {
                item.fmt &= ~(NativeMethods.HeaderItem.HeaderItemFlags.SortUp | NativeMethods.HeaderItem.HeaderItemFlags.SortDown);
            }

            if (NativeMethods.SendMessage(header, HDM_SETITEM, lParam, ref item) == IntPtr.Zero)
            {
                throw new Win32Exception();
            }
        }
    }
}

internal sealed class DoubleClickListView : CustomListView
{
    protected override void WndProc(ref Message m)
    {
        // The native left double-click is handled here and never reaches the base list, and
        // MouseDoubleClick handlers receive null arguments.
        if (m.Msg == 0x203)
        {
            this.OnMouseDoubleClick(null);
            return;
        }
        base.WndProc(ref m);
    }
}
