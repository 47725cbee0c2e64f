/*
 * List view that cuts flicker with double buffering, raises mcolScrolled after scroll and wheel
 * messages, and holds back SelectedIndexChanged until the selection has been still for 100 ms.
 * AddItem and AddItems raise DelayedSelectedIndexChanged straight after adding, whether or not the
 * selection changed. The delay timer is created on the first selection change and released in
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Windows.Forms;

public class BaseListView : ListView
{
    public BaseListView()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.EnableNotifyMessage, true);

        // Double buffering and ResizeRedraw are applied only outside a remote desktop session.
        if (!SystemInformation.TerminalServerSession)
        {
            DoubleBuffered = true;
            this.SetStyle(ControlStyles.ResizeRedraw, true);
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

    public event EventHandler mcolScrolled;

    protected void OnScrolled()
    {
        if (mcolScrolled != null)
        {
            mcolScrolled(this, EventArgs.Empty);
        }
    }

    [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m)
    {
        base.WndProc(ref m);
        // Runs after base.WndProc, so the list has already handled the message when mcolScrolled
        // handlers run.
        switch (m.Msg)
        {
            case 277:       // WM_VSCROLL
            case 276:       // WM_HSCROLL
            case 522:       // WM_MOUSEWHEEL
                OnScrolled();
                break;
        }
    }

    public event EventHandler DelayedSelectedIndexChanged;
    public void AddItem(ListViewItem lviNew)
    {
        this.Items.Add(lviNew);

        if (DelayedSelectedIndexChanged != null)
        {
            DelayedSelectedIndexChanged(this, new EventArgs());
        }
    }
    public void AddItems(ListViewItem[] lviNew)
    {
        this.Items.AddRange(lviNew);

        if (DelayedSelectedIndexChanged != null)
        {
            DelayedSelectedIndexChanged(this, new EventArgs());
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (delay != null)) {
            delay.Tick -= new EventHandler(DelayTimer);
            delay.Dispose();
        }
        base.Dispose(disposing);
    }

    Timer delay;
    /// <summary>
    /// Each change restarts the 100 ms timer, so a burst of changes, say five within 80 ms while a
    /// range is selected, yields one event 100 ms after the last.
    /// </summary>
    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        if (delay == null)
        {
            delay = new Timer();
            delay.Tick += new EventHandler(DelayTimer);
            delay.Interval = 100;
        }
        delay.Enabled = false;
        delay.Enabled = true;
    }

    private void DelayTimer(object sender, EventArgs e)
    {
        // Stopped first so the event fires once per burst instead of every 100 ms.
        delay.Enabled = false;
        base.OnSelectedIndexChanged(new EventArgs());
    }

    public bool HasSelectedItems
    {
        get
        {
            return (SelectedItems != null) && (SelectedItems.Count > 0);
        }
    }

    public bool HasSingleSelection
    {
        get
        {
            return (HasSelectedItems) && (SelectedItems.Count == 1);
        }
    }
}
