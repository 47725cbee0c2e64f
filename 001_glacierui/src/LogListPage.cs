/*
 * Shows log entries as a capped, auto-scrolling list inside a tab page. Logger batches reach
 * OnEntriesFlushed, which only appends them to pendingEntries under a lock. A 500 ms UI timer
 * later drains that buffer into list items with a level icon, trims the list to 1000 rows and
 * scrolls to the newest row unless scrolling is locked. A context menu, whose items are re-enabled
 * each time it opens, copies, saves, selects or clears the rows by their text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;

public class LogListPage : System.Windows.Forms.TabPage
{
	/// <summary>
	/// Created by InitializeListView, which must run before InitializeContextMenu because the menu
	/// is attached to this control.
	/// </summary>
	private DoubleBufferedListView listView;

	/// <summary>
	/// Each index is read from Images.Count just before its image is added, so a fresh list gives
	/// 0, 1 and 2. The fields are static, so every new page reassigns them with the same values.
	/// </summary>
	private static int normalImageIndex;

	private static int warningImageIndex;

	private static int errorImageIndex;

	/// <summary>
	/// Buffer shared by OnEntriesFlushed and RefreshTimer_Tick, and also the object both of them
	/// lock on.
	/// </summary>
	private List<Logger.LogEntry> pendingEntries;

	/// <summary>
	/// When true, RefreshTimer_Tick still adds rows but does not scroll to the last one.
	/// </summary>
	private bool scrollLocked;

	private System.Windows.Forms.ContextMenuStrip contextMenu;

	private System.Windows.Forms.ToolStripMenuItem clearMenuItem;

	private System.Windows.Forms.ToolStripMenuItem copyAllMenuItem;

	private System.Windows.Forms.ToolStripMenuItem copySelectedMenuItem;

	private System.Windows.Forms.ToolStripMenuItem saveMenuItem;

	private System.Windows.Forms.ToolStripMenuItem selectAllMenuItem;

	private System.Windows.Forms.ToolStripMenuItem lockScrollMenuItem;

	private System.Windows.Forms.ToolStripMenuItem openLogMenuItem;

	/// <summary>
	/// The buffer and menu are created before InitializeComponents fills the menu, and before the
	/// Logger subscription, because flushed entries can arrive from then on.
	/// </summary>
	public LogListPage()
	{
		this.pendingEntries = new List<Logger.LogEntry>();
		this.contextMenu = new System.Windows.Forms.ContextMenuStrip();
		this.Text = "完成列表(&E)";
		this.Padding = new System.Windows.Forms.Padding(3);
		this.AutoScroll = true;
		this.InitializeComponents();
		Logger.Instance.EntriesFlushed += new Logger.LogBatchHandler(this.OnEntriesFlushed);
		// The timer is not kept in a field. Its Tick runs on the UI thread, where it can touch the
		// list view.
		new System.Windows.Forms.Timer() { Interval = 500, Enabled = true }.Tick += new System.EventHandler(this.RefreshTimer_Tick);
		return;
	}

	private void InitializeComponents()
	{
		this.InitializeListView();
		this.InitializeContextMenu();
	}

	/// <summary>
	/// Builds a header-less list with one column, whose width is kept in step by
	/// ListView_SizeChanged.
	/// </summary>
	private void InitializeListView()
	{
		this.listView = new DoubleBufferedListView();
		this.listView.View = System.Windows.Forms.View.Details;
		this.listView.GridLines = true;
		this.listView.AutoArrange = false;
		this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
		this.listView.Sorting = System.Windows.Forms.SortOrder.None;
		this.listView.HideSelection = false;
		this.listView.UseCompatibleStateImageBehavior = false;
		this.listView.ShowItemToolTips = true;
		this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
		this.listView.SmallImageList = new System.Windows.Forms.ImageList();
		this.listView.SmallImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
		this.listView.SmallImageList.ImageSize = new System.Drawing.Size(16, 16);
		this.listView.SmallImageList.TransparentColor = System.Drawing.Color.Transparent;
		normalImageIndex = this.listView.SmallImageList.Images.Count;
		this.listView.SmallImageList.Images.Add((System.Drawing.Image)glacier_ui.Properties.Resources.Image068);
		warningImageIndex = this.listView.SmallImageList.Images.Count;
		this.listView.SmallImageList.Images.Add((System.Drawing.Image)glacier_ui.Properties.Resources.Image114);
		errorImageIndex = this.listView.SmallImageList.Images.Count;
		this.listView.SmallImageList.Images.Add((System.Drawing.Image)glacier_ui.Properties.Resources.Image042);
		// This is the only column, so each row shows only its text.
		this.listView.Columns.Add(new System.Windows.Forms.ColumnHeader());
		this.listView.SizeChanged += new System.EventHandler(this.ListView_SizeChanged);
		this.Controls.Add((System.Windows.Forms.Control)this.listView);
		return;
	}

	/// <summary>
	/// Most items start disabled and ContextMenu_Opened re-enables them on each opening. The
	/// scroll-lock and log-file items stay enabled.
	/// </summary>
	private void InitializeContextMenu()
	{
		System.Windows.Forms.ToolStripSeparator separator1 = new System.Windows.Forms.ToolStripSeparator();
		System.Windows.Forms.ToolStripSeparator separator2 = new System.Windows.Forms.ToolStripSeparator();
		System.Windows.Forms.ToolStripSeparator separator3 = new System.Windows.Forms.ToolStripSeparator();
		System.Windows.Forms.ToolStripSeparator separator4 = new System.Windows.Forms.ToolStripSeparator();
		this.clearMenuItem = new System.Windows.Forms.ToolStripMenuItem("清空(&L)");
		this.clearMenuItem.Click += new System.EventHandler(this.ClearMenuItem_Click);
		this.clearMenuItem.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L);
		this.clearMenuItem.Image = (System.Drawing.Image)glacier_ui.Properties.Resources.Image105;
		this.clearMenuItem.Enabled = false;
		this.copyAllMenuItem = new System.Windows.Forms.ToolStripMenuItem("复制名称(&C)");
		this.copyAllMenuItem.Click += new System.EventHandler(this.CopyAllMenuItem_Click);
		this.copyAllMenuItem.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.C);
		this.copyAllMenuItem.Image = (System.Drawing.Image)glacier_ui.Properties.Resources.Image026;
		this.copyAllMenuItem.Enabled = false;
		this.copySelectedMenuItem = new System.Windows.Forms.ToolStripMenuItem("复制勾选项的链接(&C)");
		this.copySelectedMenuItem.Click += new System.EventHandler(this.CopySelectedMenuItem_Click);
		this.copySelectedMenuItem.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C);
		this.copySelectedMenuItem.Image = (System.Drawing.Image)glacier_ui.Properties.Resources.Image026;
		this.copySelectedMenuItem.Enabled = false;
		this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem("打开文件所在的目录(&O)");
		this.saveMenuItem.Click += new System.EventHandler(this.SaveMenuItem_Click);
		this.saveMenuItem.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S);
		this.saveMenuItem.Image = (System.Drawing.Image)glacier_ui.Properties.Resources.Image083;
		this.saveMenuItem.Enabled = false;
		this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem("全选(&A)");
		this.selectAllMenuItem.Click += new System.EventHandler(this.SelectAllMenuItem_Click);
		this.selectAllMenuItem.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A);
		this.selectAllMenuItem.Image = (System.Drawing.Image)glacier_ui.Properties.Resources.Image084;
		this.selectAllMenuItem.Enabled = false;
		this.lockScrollMenuItem = new System.Windows.Forms.ToolStripMenuItem("日志(&E)");
		this.lockScrollMenuItem.Click += new System.EventHandler(this.LockScrollMenuItem_Click);
		this.lockScrollMenuItem.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E);
		this.lockScrollMenuItem.Image = (System.Drawing.Image)glacier_ui.Properties.Resources.Image006;
		this.lockScrollMenuItem.Enabled = true;
		this.openLogMenuItem = new System.Windows.Forms.ToolStripMenuItem("快捷键帮助(&F)");
		this.openLogMenuItem.Click += (sender, e) => LogListPage.OpenLogFile();
		this.openLogMenuItem.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F);
		this.openLogMenuItem.Image = (System.Drawing.Image)glacier_ui.Properties.Resources.Image065;
		this.openLogMenuItem.Enabled = true;
		// Clearing first means a repeated call does not add every item twice.
		this.contextMenu.Items.Clear();
		this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.clearMenuItem, separator1, this.copyAllMenuItem, this.copySelectedMenuItem, separator2, this.saveMenuItem, this.selectAllMenuItem, 
			separator3, this.lockScrollMenuItem, separator4, this.openLogMenuItem });
		this.contextMenu.Opened += new System.EventHandler(this.ContextMenu_Opened);
		this.listView.ContextMenuStrip = this.contextMenu;
	}

    /// <summary>
    /// Does no UI work and holds the lock only while appending, so the timer alone builds list
    /// items. A null array makes List.AddRange throw.
    /// </summary>
    private void OnEntriesFlushed(Logger.LogEntry[] entries)
    {
        lock (this.pendingEntries)
        {
            this.pendingEntries.AddRange(entries);
        }
    }

	private void ClearItems()
	{
		this.listView.Items.Clear();
		return;
	}

	/// <summary>
	/// Appends each row's text plus a newline, in display order. An empty list yields an empty
	/// string.
	/// </summary>
	public string GetAllText()
	{
		StringBuilder builder = new StringBuilder();
		foreach(ListViewItem item in this.listView.Items)
		{
			builder.AppendLine(item.Text);
		}
		return builder.ToString();
	}

	private void CopyAllText()
	{
		ClipboardHelper.CopyToClipboard(this.GetAllText());
		return;
	}

	/// <summary>
	/// Copies only selected rows, keeping their list order. With none selected, an empty string is
	/// copied.
	/// </summary>
	private void CopySelectedText()
	{
		StringBuilder builder = new StringBuilder();
		foreach(ListViewItem item in this.listView.Items)
		{
			if(item.Selected)
			{
				builder.AppendLine(item.Text);
			}
		}
		ClipboardHelper.CopyToClipboard(builder.ToString());
		return;
	}

	/// <summary>
	/// Writes the same text as GetAllText in UTF-8 to the chosen path. Cancelling the dialog writes
	/// nothing.
	/// </summary>
	private void SaveToFile()
	{
		SaveFileDialog dialog = new SaveFileDialog();
		dialog.Filter = "文本文件 (*.txt)|*.txt";
		if(DialogResult.OK == dialog.ShowDialog())
		{
			System.IO.File.WriteAllText(dialog.FileName, this.GetAllText(), System.Text.Encoding.UTF8);
		}
		return;
	}

	/// <summary>
	/// Marks every row selected one by one, while holding a lock on the list view.
	/// </summary>
	private void SelectAll()
	{
		lock(this.listView)
		{
			foreach(ListViewItem item in this.listView.Items)
			{
				item.Selected = true;
			}
			return;
		}
	}

	/// <summary>
	/// The menu item's check mark mirrors the flag, so its state shows whether auto-scroll is off.
	/// </summary>
	private void ToggleScrollLock()
	{
		this.scrollLocked = !this.scrollLocked;
		this.lockScrollMenuItem.Checked = this.scrollLocked;
	}

	private static void OpenLogFile()
	{
		Logger.OpenLogFile();
		return;
	}

    /// <summary>
    /// Converts and clears pending entries while holding the lock, then updates the view after
    /// releasing it. This keeps the Logger side from waiting on list repaints.
    /// </summary>
    private void RefreshTimer_Tick(object sender, System.EventArgs e)
    {
        int imageIndex;
        if (this.listView != null && !this.listView.IsDisposed)
        {
            List<ListViewItem> newItems = new List<ListViewItem>();
            lock(this.pendingEntries)
            {
                // With nothing pending, the method returns before BeginUpdate, so an idle tick
                // costs only the lock.
                if(this.pendingEntries.Count >= 1)
                {
                    foreach(Logger.LogEntry entry in this.pendingEntries)
                    {
                        switch(entry.Level)
                        {
                            case Logger.LogLevel.Info:
                            case Logger.LogLevel.Debug:
                                imageIndex = normalImageIndex;
                                break;
                            case Logger.LogLevel.Warning:
                                imageIndex = warningImageIndex;
                                break;
                            case Logger.LogLevel.Error:
                                imageIndex = errorImageIndex;
                                break;
                            // An unlisted level is reported through Logger.Instance and still
                            // shown with the normal icon.
                            default:
                                Logger.Instance.Warning("不可能的类型?!");
                                imageIndex = normalImageIndex;
                                break;
                        }
                        ListViewItem item = new ListViewItem(Logger.FormatEntry(entry), imageIndex);
                        newItems.Add(item);
                    }
                    // Cleared inside the lock so an entry appended between conversion and clearing
                    // cannot be lost.
                    this.pendingEntries.Clear();
                }
                else return;
            }
            // BeginUpdate and EndUpdate hold back repainting while rows are added, trimmed and
            // scrolled.
            this.listView.BeginUpdate();
            if(newItems.Count > 0)
            {
                this.listView.Items.AddRange(newItems.ToArray());
            }
            // Removes the oldest rows from the front. For example, 990 rows plus 25 new ones make
            // 1015, so 15 are removed.
            while(this.listView.Items.Count > 1000)
            {
                this.listView.Items.RemoveAt(0);
            }
            // Any exception from scrolling is discarded, so EndUpdate below is still reached.
            try
            {
                if(this.listView.Items.Count > 0)
                {
                    if(!this.scrollLocked)
                    {
                        this.listView.EnsureVisible(this.listView.Items.Count - 1);
                    }
                }
            }
            catch
            {
            }
            this.listView.EndUpdate();
        }
    }

	private void ListView_SizeChanged(object sender, System.EventArgs e)
	{
		// Leaves room for twice the scrollbar width. For example, a 400-pixel list with a 17-pixel
		// scrollbar gives a 366-pixel column.
		this.listView.Columns[0].Width = this.listView.Width - System.Windows.Forms.SystemInformation.VerticalScrollBarWidth * 2;
		return;
	}

	private void ClearMenuItem_Click(object sender, System.EventArgs e)
	{
		this.ClearItems();
		return;
	}

	private void CopyAllMenuItem_Click(object sender, System.EventArgs e)
	{
		this.CopyAllText();
		return;
	}

	private void CopySelectedMenuItem_Click(object sender, System.EventArgs e)
	{
		this.CopySelectedText();
		return;
	}

	private void SaveMenuItem_Click(object sender, System.EventArgs e)
	{
		this.SaveToFile();
		return;
	}

	private void SelectAllMenuItem_Click(object sender, System.EventArgs e)
	{
		this.SelectAll();
		return;
	}

	private void LockScrollMenuItem_Click(object sender, System.EventArgs e)
	{
		this.ToggleScrollLock();
		return;
	}

	/// <summary>
	/// Recomputes which items are enabled from the current rows and selection each time the menu
	/// opens.
	/// </summary>
	private void ContextMenu_Opened(object sender, System.EventArgs e)
	{
		bool hasItems = this.listView.Items.Count > 0;
		System.Windows.Forms.ListView.SelectedListViewItemCollection selected = this.listView.SelectedItems;
		bool hasSelection = selected != null && this.listView.SelectedItems.Count > 0;
		this.clearMenuItem.Enabled = hasItems;
		this.copyAllMenuItem.Enabled = hasItems;
		// The non-short-circuit & gives the same result as && here, so copying selected rows needs
		// both rows and a selection.
		this.copySelectedMenuItem.Enabled = hasItems & hasSelection;
		this.selectAllMenuItem.Enabled = hasItems;
		this.saveMenuItem.Enabled = hasItems;
		return;
	}
}
