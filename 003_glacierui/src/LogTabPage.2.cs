/*
 * Shows log entries in a tab page as a single-column list with one icon per row, plus a context
 * menu to clear, copy, save, select all, toggle scroll lock and open the log. Entries arrive
 * through the Log.ErrorLog.LogEntriesAdded event, and OnEntriesLogged only appends them to
 * pendingEntries. A WinForms timer ticking every 500 ms drains that buffer into the list view,
 * keeps only the newest 1000 rows and scrolls to the end unless scroll lock is on. The buffer is
 * shared by the event handler and the tick handler, and both touch it only while holding a lock on
 * the list itself. Menu items that depend on the list contents start disabled, and
 * ContextMenu_Opened enables them from the current item and selection counts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

public class LogTabPage : TabPage
{
    private BufferedListView listView;
    /// <summary>
    /// Positions of the three icons in the image list. Each page builds a new image list and adds
    /// the icons in the same order, so each page writes the same values 0, 1 and 2 into these
    /// static fields.
    /// </summary>
    private static int infoImageIndex;
    private static int warningImageIndex;
    private static int errorImageIndex;
    /// <summary>
    /// Entries waiting for the next timer tick; read and written only under a lock on this list.
    /// </summary>
    private List<Log.LogEntry> pendingEntries;
    /// <summary>
    /// When true, the tick handler does not scroll to the newest row. Toggled by the scroll lock
    /// menu item, whose check mark mirrors it.
    /// </summary>
    private bool scrollLocked;
    private ContextMenuStrip contextMenu;
    private ToolStripMenuItem clearMenuItem;
    private ToolStripMenuItem copyAllMenuItem;
    private ToolStripMenuItem copySelectedMenuItem;
    private ToolStripMenuItem saveMenuItem;
    private ToolStripMenuItem selectAllMenuItem;
    private ToolStripMenuItem scrollLockMenuItem;
    private ToolStripMenuItem openLogMenuItem;

    public LogTabPage()
    {
        System.Windows.Forms.Timer timer;
        // The buffer and the menu must exist before InitializeComponent and the event
        // subscription, because the menu setup fills contextMenu and the event handler writes into
        // the buffer.
        this.pendingEntries = new List<Log.LogEntry>();
        this.contextMenu = new ContextMenuStrip();
        this.Text = StringTable.a(29422);
        this.Padding = new Padding(3);
        this.AutoScroll = true;
        this.InitializeComponent();
        Log.ErrorLog.LogEntriesAdded += new Log.ConsoleLine(this.OnEntriesLogged);
        // A WinForms timer raises Tick on the UI thread, so the tick handler can change listView
        // directly. The 500 ms interval batches entries, so new rows are added at most twice per
        // second.
        timer = new System.Windows.Forms.Timer();
        timer.Interval = 500;
        timer.Enabled = true;
        timer.Tick += new EventHandler(this.UpdateTimer_Tick);
    }

    private void InitializeComponent()
    {
        this.InitializeListView();
        this.InitializeContextMenu();
    }

    private void InitializeListView()
    {
        this.listView = new BufferedListView();
        this.listView.Dock = DockStyle.Fill;
        this.listView.GridLines = true;
        this.listView.HideSelection = false;
        this.listView.ShowItemToolTips = true;
        this.listView.UseCompatibleStateImageBehavior = false;
        this.listView.View = View.Details;
        this.listView.AutoArrange = false;
        this.listView.Sorting = SortOrder.None;
        // The header is hidden and there is only one column, whose width follows the control
        // through ListView_SizeChanged.
        this.listView.HeaderStyle = ColumnHeaderStyle.None;
        this.listView.Columns.Add(new ColumnHeader());
        this.listView.SmallImageList = new ImageList();
        this.listView.SmallImageList.ImageSize = new Size(16, 16);
        this.listView.SmallImageList.ColorDepth = ColorDepth.Depth8Bit;
        this.listView.SmallImageList.TransparentColor = Color.Transparent;
        // Each index is read as the image count just before the add, so it equals the index that
        // image receives.
        infoImageIndex = this.listView.SmallImageList.Images.Count;
        this.listView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.Image66);
        warningImageIndex = this.listView.SmallImageList.Images.Count;
        this.listView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.Image113);
        errorImageIndex = this.listView.SmallImageList.Images.Count;
        this.listView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.Image41);
        this.listView.SizeChanged += new EventHandler(this.ListView_SizeChanged);
        this.Controls.Add(this.listView);
    }

    private void InitializeContextMenu()
    {
        this.clearMenuItem = new ToolStripMenuItem(StringTable.a(29413));
        this.clearMenuItem.Image = glacier_ui.Properties.Resources.Image104;
        // Disabled until ContextMenu_Opened finds rows. Scroll lock and open log stay enabled
        // because they do not depend on the list contents.
        this.clearMenuItem.Enabled = false;
        this.clearMenuItem.Click += new EventHandler(this.ClearMenuItem_Click);
        this.clearMenuItem.ShortcutKeys = Keys.L | Keys.Control;

        ToolStripSeparator separator = new ToolStripSeparator();
        this.copyAllMenuItem = new ToolStripMenuItem(StringTable.a(29353));
        this.copyAllMenuItem.Image = glacier_ui.Properties.Resources.Image25;
        this.copyAllMenuItem.Enabled = false;
        this.copyAllMenuItem.Click += new EventHandler(this.CopyAllMenuItem_Click);
        this.copyAllMenuItem.ShortcutKeys = Keys.C | Keys.Shift | Keys.Control;

        this.copySelectedMenuItem = new ToolStripMenuItem(StringTable.a(29535));
        this.copySelectedMenuItem.Image = glacier_ui.Properties.Resources.Image25;
        this.copySelectedMenuItem.Enabled = false;
        this.copySelectedMenuItem.Click += new EventHandler(this.CopySelectedMenuItem_Click);
        this.copySelectedMenuItem.ShortcutKeys = Keys.C | Keys.Control;

        ToolStripSeparator separator2 = new ToolStripSeparator();
        this.saveMenuItem = new ToolStripMenuItem(StringTable.a(29371));
        this.saveMenuItem.Image = glacier_ui.Properties.Resources.Image82;
        this.saveMenuItem.Enabled = false;
        this.saveMenuItem.Click += new EventHandler(this.SaveMenuItem_Click);
        this.saveMenuItem.ShortcutKeys = Keys.S | Keys.Control;

        this.selectAllMenuItem = new ToolStripMenuItem(StringTable.a(29512));
        this.selectAllMenuItem.Image = glacier_ui.Properties.Resources.Image83;
        this.selectAllMenuItem.Enabled = false;
        this.selectAllMenuItem.Click += new EventHandler(this.SelectAllMenuItem_Click);
        this.selectAllMenuItem.ShortcutKeys = Keys.A | Keys.Control;

        ToolStripSeparator separator3 = new ToolStripSeparator();
        this.scrollLockMenuItem = new ToolStripMenuItem(StringTable.a(29333));
        this.scrollLockMenuItem.Image = glacier_ui.Properties.Resources.Image6;
        this.scrollLockMenuItem.Enabled = true;
        this.scrollLockMenuItem.Click += new EventHandler(this.ScrollLockMenuItem_Click);
        this.scrollLockMenuItem.ShortcutKeys = Keys.E | Keys.Control;

        ToolStripSeparator separator4 = new ToolStripSeparator();
        this.openLogMenuItem = new ToolStripMenuItem(StringTable.a(29564));
        this.openLogMenuItem.Image = glacier_ui.Properties.Resources.Image63;
        this.openLogMenuItem.Enabled = true;
        // A lambda is used because OpenLog is static and takes no event arguments.
        this.openLogMenuItem.Click += (sender, e) => OpenLog();
        this.openLogMenuItem.ShortcutKeys = Keys.F | Keys.Control;

        // The menu is filled in the order given here, and separators split it into groups.
        this.contextMenu.Items.Clear();
        this.contextMenu.Items.AddRange(new ToolStripItem[] { this.clearMenuItem, separator, this.copyAllMenuItem, this.copySelectedMenuItem, separator2, this.saveMenuItem, this.selectAllMenuItem, separator3, this.scrollLockMenuItem, separator4, this.openLogMenuItem });
        this.contextMenu.Opened += new EventHandler(this.ContextMenu_Opened);
        this.listView.ContextMenuStrip = this.contextMenu;
    }

    /// <summary>
    /// Only copies the entries into the buffer under its lock. The list view itself changes only in
    /// the tick handler.
    /// </summary>
    private void OnEntriesLogged(Log.LogEntry[] entries)
    {
        object locker;
        Monitor.Enter(locker = this.pendingEntries);
        try
        {
            this.pendingEntries.AddRange(entries);
        }
        finally
        {
            Monitor.Exit(locker);
        }
    }

    private void ClearItems()
    {
        this.listView.Items.Clear();
    }

    /// <summary>
    /// Every row, including the last, is followed by a line break, and an empty list gives an empty
    /// string. Copy all and save both use this text.
    /// </summary>
    public string GetAllText()
    {
        StringBuilder textBuilder = new StringBuilder();
        foreach (ListViewItem item in this.listView.Items)
        {
            textBuilder.AppendLine(item.Text);
        }
        return textBuilder.ToString();
    }

    private void CopyAllText()
    {
        ClipboardHelper.CopyToClipboard(this.GetAllText());
    }

    /// <summary>
    /// Keeps only the selected rows and walks them in list order. With no selection, an empty
    /// string is copied.
    /// </summary>
    private void CopySelectedText()
    {
        StringBuilder textBuilder = new StringBuilder();
        foreach (ListViewItem item in this.listView.Items)
        {
            if (item.Selected)
            {
                textBuilder.AppendLine(item.Text);
            }
        }
        ClipboardHelper.CopyToClipboard(textBuilder.ToString());
    }

    /// <summary>
    /// Writes the same text as copy all, encoded as UTF-8. Cancelling the dialog writes nothing.
    /// </summary>
    private void SaveToFile()
    {
        SaveFileDialog dialog = new SaveFileDialog();
        dialog.Filter = StringTable.a(29549);
        DialogResult result = dialog.ShowDialog();
        if (DialogResult.OK == result)
        {
            File.WriteAllText(dialog.FileName, this.GetAllText(), Encoding.UTF8);
        }
    }

    private void SelectAllItems()
    {
        object locker;
        Monitor.Enter(locker = this.listView);
        try
        {
            foreach (ListViewItem item in this.listView.Items)
            {
                item.Selected = true;
            }
        }
        finally
        {
            Monitor.Exit(locker);
        }
    }

    private void ToggleScrollLock()
    {
        this.scrollLocked = !this.scrollLocked;
        this.scrollLockMenuItem.Checked = this.scrollLocked;
    }

    private static void OpenLog()
    {
        Log.g();
    }

    /// <summary>
    /// Returns early once the view is gone. Entries are turned into rows while the lock is held,
    /// and the buffer is cleared before the lock is released, so entries logged during the tick
    /// wait for the next one. The view is changed only after the lock is released, so logging is
    /// not held up by the UI work.
    /// </summary>
    private void UpdateTimer_Tick(object sender, EventArgs e)
    {
        if (this.listView == null || this.listView.IsDisposed)
        {
            return;
        }
        List<ListViewItem> items = new List<ListViewItem>();
        object locker;
        Monitor.Enter(locker = this.pendingEntries);
        try
        {
            // This return is inside the try, so the finally block still releases the lock.
            if (this.pendingEntries.Count < 1)
            {
                return;
            }
            foreach (Log.LogEntry entry in this.pendingEntries)
            {
                // Values 0 and 1 map to the info icon, 2 to the warning icon and 3 to the error
                // icon. Any other value keeps the info icon set here and also runs the default
                // branch.
                int image = infoImageIndex;
                switch (entry.a)
                {
                    case 0:
                    case 1:
                        image = infoImageIndex;
                        break;

                    case 2:
                        image = warningImageIndex;
                        break;

                    case 3:
                        image = errorImageIndex;
                        break;

                    default:
                        Log.ErrorLog.j(StringTable.a(29496));
                        break;
                }
                items.Add(new ListViewItem(Log.f(entry), image));
            }
            this.pendingEntries.Clear();
        }
        finally
        {
            Monitor.Exit(locker);
        }
        // BeginUpdate and EndUpdate wrap the add, the trim and the scroll, so the control is
        // redrawn only once.
        this.listView.BeginUpdate();
        if (items.Count > 0)
        {
            this.listView.Items.AddRange(items.ToArray());
        }
        // Keeps at most 1000 rows by removing the oldest row at index 0. For example, 990 rows
        // plus 25 new ones gives 1015, so the 15 oldest rows are removed.
        while (this.listView.Items.Count > 1000)
        {
            this.listView.Items.RemoveAt(0);
        }
        // Any exception from EnsureVisible is swallowed, so EndUpdate still runs.
        try
        {
            if (this.listView.Items.Count > 0 && !this.scrollLocked)
            {
                this.listView.EnsureVisible(this.listView.Items.Count - 1);
            }
        }
        catch
        {
        }
        this.listView.EndUpdate();
    }

    private void ListView_SizeChanged(object sender, EventArgs e)
    {
        // The column width is the view width minus two vertical scroll bar widths. For example, a
        // 400 px view with 17 px scroll bars gives a 366 px column.
        this.listView.Columns[0].Width = this.listView.Width - (SystemInformation.VerticalScrollBarWidth * 2);
    }

    private void ClearMenuItem_Click(object sender, EventArgs e)
    {
        this.ClearItems();
    }

    private void CopyAllMenuItem_Click(object sender, EventArgs e)
    {
        this.CopyAllText();
    }

    private void CopySelectedMenuItem_Click(object sender, EventArgs e)
    {
        this.CopySelectedText();
    }

    private void SaveMenuItem_Click(object sender, EventArgs e)
    {
        this.SaveToFile();
    }

    private void SelectAllMenuItem_Click(object sender, EventArgs e)
    {
        this.SelectAllItems();
    }

    private void ScrollLockMenuItem_Click(object sender, EventArgs e)
    {
        this.ToggleScrollLock();
    }

    /// <summary>
    /// Runs on every opening, so the enabled states match the list at that moment. Copy selected
    /// needs rows and a selection, while the other four items need only rows.
    /// </summary>
    private void ContextMenu_Opened(object sender, EventArgs e)
    {
        bool hasItems = this.listView.Items.Count > 0;
        bool hasSelection = this.listView.SelectedItems.Count > 0;
        this.clearMenuItem.Enabled = hasItems;
        this.copyAllMenuItem.Enabled = hasItems;
        this.copySelectedMenuItem.Enabled = hasItems ? hasSelection : false;
        this.saveMenuItem.Enabled = hasItems;
        this.selectAllMenuItem.Enabled = hasItems;
    }
}
