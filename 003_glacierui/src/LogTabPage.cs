/*
 * Shows log entries in a tab holding one list view. Entries from the Logger.Logger.a event only go
 * into a locked buffer, and a 500 ms timer drains that buffer into list rows with a level icon,
 * keeping at most 1000 rows. A context menu offers clear, copy, copy all, save, select all, an
 * auto-scroll toggle and an error-code check, and most of its items are enabled or disabled each
 * time it opens. Copy and save build their text from the rows now in the list, not from the
 * buffer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using glacier_ui.Properties;

public class LogTabPage : TabPage {
   private CustomListView listView;
   /// <summary>
   /// Image-list indices set by init_listView; they are static, so each new tab page writes them
   /// again.
   /// </summary>
   private static int icoDefault;
   private static int icoCrash;
   private static int noFileIcon;
   /// <summary>
   /// Entries received but not yet shown; it is guarded by locking the list itself and emptied on
   /// each timer tick.
   /// </summary>
   private List<Logger.LogEntry> bufferList = new List<Logger.LogEntry>();
   /// <summary>
   /// Starts false; while it is false, each tick brings the newest row into view.
   /// </summary>
   private bool autoScroll;
   private ContextMenuStrip lvContextMenu = new ContextMenuStrip();
   private ToolStripMenuItem menu_clear;
   private ToolStripMenuItem menu_copy;
   private ToolStripMenuItem menu_copyAll;
   private ToolStripMenuItem menu_saveAs;
   private ToolStripMenuItem menu_selectAll;
   private ToolStripMenuItem menu_autoScroll;
   private ToolStripMenuItem menu_checkErrorCode;
   public LogTabPage() {
      this.Text = StringResources.GetString(16111);
      this.Padding = new Padding(3);
      this.AutoScroll = true;
      this.init_components();
      // The handler only buffers entries; rows are created later in Timer_update_listView.
      Logger.Logger.a += this.append_listView_item;
      // The timer is not kept in a field; its Tick polls the buffer every 500 ms.
      new Timer {
         Interval = 500, 
         Enabled = true
      }.Tick += new EventHandler(this.Timer_update_listView);
   }

   private void init_components() {
      this.init_listView();
      this.init_contextMenu();
   }

   private void init_listView() {
      this.listView = new CustomListView();
      this.listView.GridLines = true;
      this.listView.HideSelection = false;
      this.listView.ShowItemToolTips = true;
      this.listView.UseCompatibleStateImageBehavior = false;
      this.listView.View = View.Details;
      this.listView.AutoArrange = false;
      this.listView.Sorting = SortOrder.None;
      // With no header, one column holds the whole entry text, and listview_SizeChanged sets its
      // width from the control.
      this.listView.HeaderStyle = ColumnHeaderStyle.None;
      this.listView.Columns.Add(new ColumnHeader());
      this.listView.SmallImageList = new ImageList();
      this.listView.SmallImageList.ImageSize = new Size(16, 16);
      this.listView.SmallImageList.ColorDepth = ColorDepth.Depth8Bit;
      this.listView.SmallImageList.TransparentColor = Color.Transparent;
      // Each index is read from Images.Count just before its Add, so on a fresh image list the
      // three icons get 0, 1 and 2.
      icoDefault = this.listView.SmallImageList.Images.Count;
      this.listView.SmallImageList.Images.Add((Image)Resources.BitmapResource68);
      icoCrash = this.listView.SmallImageList.Images.Count;
      this.listView.SmallImageList.Images.Add((Image)Resources.BitmapResource114);
      noFileIcon = this.listView.SmallImageList.Images.Count;
      this.listView.SmallImageList.Images.Add((Image)Resources.BitmapResource42);
      this.listView.SizeChanged += new EventHandler(this.listview_SizeChanged);
      this.Controls.Add(this.listView);
   }

   private void init_contextMenu() {
      this.menu_clear = new ToolStripMenuItem(StringResources.GetString(16086));
      this.menu_clear.Image = (Image)Resources.BitmapResource105;
      // The enabled flags of clear, copy, copy all, save and select all are recomputed in
      // lvContextMenu_Opened; the auto-scroll and error-code items are only ever set to enabled.
      this.menu_clear.Enabled = false;
      this.menu_clear.Click += new EventHandler(this.menu_clear_Click);
      this.menu_clear.ShortcutKeys = Keys.Control | Keys.L;
      ToolStripSeparator separator1 = new ToolStripSeparator();
      this.menu_copyAll = new ToolStripMenuItem(StringResources.GetString(16070));
      this.menu_copyAll.Image = (Image)Resources.BitmapResource26;
      this.menu_copyAll.Enabled = false;
      this.menu_copyAll.Click += new EventHandler(this.menu_copyAll_Click);
      this.menu_copyAll.ShortcutKeys = Keys.Control | Keys.Shift | Keys.C;
      this.menu_copy = new ToolStripMenuItem(StringResources.GetString(15887));
      this.menu_copy.Image = (Image)Resources.BitmapResource26;
      this.menu_copy.Enabled = false;
      this.menu_copy.Click += new EventHandler(this.menu_copy_Click);
      this.menu_copy.ShortcutKeys = Keys.Control | Keys.C;
      ToolStripSeparator separator2 = new ToolStripSeparator();
      this.menu_saveAs = new ToolStripMenuItem(StringResources.GetString(15984));
      this.menu_saveAs.Image = (Image)Resources.BitmapResource83;
      this.menu_saveAs.Enabled = false;
      this.menu_saveAs.Click += new EventHandler(this.menu_saveAs_Click);
      this.menu_saveAs.ShortcutKeys = Keys.Control | Keys.S;
      this.menu_selectAll = new ToolStripMenuItem(StringResources.GetString(15909));
      this.menu_selectAll.Image = (Image)Resources.BitmapResource84;
      this.menu_selectAll.Enabled = false;
      this.menu_selectAll.Click += new EventHandler(this.menu_selectAll_Click);
      this.menu_selectAll.ShortcutKeys = Keys.Control | Keys.A;
      ToolStripSeparator separator3 = new ToolStripSeparator();
      this.menu_autoScroll = new ToolStripMenuItem(StringResources.GetString(15889));
      this.menu_autoScroll.Image = (Image)Resources.BitmapResource06;
      this.menu_autoScroll.Enabled = true;
      this.menu_autoScroll.Click += new EventHandler(this.menu_autoScroll_Click);
      this.menu_autoScroll.ShortcutKeys = Keys.Control | Keys.E;
      ToolStripSeparator separator4 = new ToolStripSeparator();
      this.menu_checkErrorCode = new ToolStripMenuItem(StringResources.GetString(15924));
      this.menu_checkErrorCode.Image = (Image)Resources.BitmapResource65;
      this.menu_checkErrorCode.Enabled = true;
      this.menu_checkErrorCode.Click += (sender, e) => check_error_code();
      this.menu_checkErrorCode.ShortcutKeys = Keys.Control | Keys.F;
      // Clearing first makes the array below the exact menu order.
      this.lvContextMenu.Items.Clear();
      this.lvContextMenu.Items.AddRange(new ToolStripItem[] {
         this.menu_clear,
         separator1,
         this.menu_copyAll,
         this.menu_copy,
         separator2,
         this.menu_saveAs,
         this.menu_selectAll,
         separator3,
         this.menu_autoScroll,
         separator4,
         this.menu_checkErrorCode
      });
      this.lvContextMenu.Opened += new EventHandler(this.lvContextMenu_Opened);
      this.listView.ContextMenuStrip = this.lvContextMenu;
   }

   private void append_listView_item(Logger.LogEntry[] data_array) {
      lock (this.bufferList) {
         // Only the buffer is touched here; the list view is changed only in the timer tick.
         this.bufferList.AddRange(data_array);
      }
   }

   private void clear_listView_items() {
      this.listView.Items.Clear();
   }

   public string GetAllText() {
      StringBuilder stringBuilder = new StringBuilder();
      // Each row gives one line ending in a newline, so an empty list yields an empty string.
      foreach (ListViewItem listViewItem in this.listView.Items) {
         stringBuilder.AppendLine(listViewItem.Text);
      }
      return stringBuilder.ToString();
   }

   private void copy_all_logs() {
      hd.a(this.GetAllText());
   }

   private void copy_selected_logs() {
      StringBuilder stringBuilder = new StringBuilder();
      // Rows are walked in list order, so copied lines keep their display order whatever order
      // they were selected in.
      foreach (ListViewItem listViewItem in this.listView.Items) {
         if (listViewItem.Selected) {
            stringBuilder.AppendLine(listViewItem.Text);
         }
      }
      hd.a(stringBuilder.ToString());
   }

   private void save_as_log() {
      SaveFileDialog saveFileDialog = new SaveFileDialog();
      saveFileDialog.Filter = StringResources.GetString(15982);
      // Cancelling the dialog writes nothing; Encoding.UTF8 makes the file start with a UTF-8 byte
      // order mark.
      if (DialogResult.OK == saveFileDialog.ShowDialog()) {
         File.WriteAllText(saveFileDialog.FileName, this.GetAllText(), Encoding.UTF8);
      }
   }

   private void select_all_logs() {
      CustomListView obj = this.listView;
      lock (obj) {
         foreach (ListViewItem listViewItem in this.listView.Items) {
            listViewItem.Selected = true;
         }
      }
   }

   private void toggle_autoScroll() {
      this.autoScroll = !this.autoScroll;
      // Keeps the menu check mark in step with the flag the timer tick reads.
      this.menu_autoScroll.Checked = this.autoScroll;
   }

   private static void check_error_code() {
      Logger.g();
   }

   private void Timer_update_listView(object sender, EventArgs e) {
      // Ticks keep coming after the control is disposed, so they must stop here.
      if (this.listView == null || this.listView.IsDisposed) {
         return;
      }
      List<ListViewItem> list = new List<ListViewItem>();
      lock (this.bufferList) {
         // An empty buffer returns at once, leaving the list unchanged and skipping the update
         // below.
         if (this.bufferList.Count < 1) {
            return;
         }
         foreach (Logger.LogEntry current in this.bufferList) {
            int num = icoDefault;
            // Levels a and b use the default icon, c uses the crash icon and d uses the no-file
            // icon; an unknown level is logged and keeps the default icon.
            switch (current.a) {
            case Logger.LogLevel.a:
               num = icoDefault;
               break;
            case Logger.LogLevel.b:
               num = icoDefault;
               break;
            case Logger.LogLevel.c:
               num = icoCrash;
               break;
            case Logger.LogLevel.d:
               num = noFileIcon;
               break;
            default:
               Logger.Logger.j(StringResources.GetString(16305));
               break;
            }
            list.Add(new ListViewItem(Logger.f(current), num));
         }
         // Clearing inside the same lock means an entry added while rows are built is neither lost
         // nor shown twice.
         this.bufferList.Clear();
      }
      // BeginUpdate and EndUpdate batch the add, trim and scroll into one redraw.
      this.listView.BeginUpdate();
      if (list.Count > 0) {
         this.listView.Items.AddRange(list.ToArray());
      }
      // The oldest rows go first: with 998 rows and 5 new entries, 1003 rows shrink to 1000 after
      // three removals.
      while (this.listView.Items.Count > 1000) {
         this.listView.Items.RemoveAt(0);
      }
      // Any exception from EnsureVisible is swallowed, so EndUpdate below still runs.
      try {
         if (this.listView.Items.Count > 0 && !this.autoScroll) {
            this.listView.EnsureVisible(this.listView.Items.Count - 1);
         }
      }
      catch {
      }
      this.listView.EndUpdate();
   }

   private void listview_SizeChanged(object sender, EventArgs e) {
      // Leaves room for two scroll bar widths; if that width were 17 pixels, a 400-pixel list
      // would get a 366-pixel column.
      this.listView.Columns[0].Width = this.listView.Width - SystemInformation.VerticalScrollBarWidth * 2;
   }

   private void menu_clear_Click(object sender, EventArgs e) {
      this.clear_listView_items();
   }

   private void menu_copy_Click(object sender, EventArgs e) {
      this.copy_selected_logs();
   }

   private void menu_copyAll_Click(object sender, EventArgs e) {
      this.copy_all_logs();
   }

   private void menu_saveAs_Click(object sender, EventArgs e) {
      this.save_as_log();
   }

   private void menu_selectAll_Click(object sender, EventArgs e) {
      this.select_all_logs();
   }

   private void menu_autoScroll_Click(object sender, EventArgs e) {
      this.toggle_autoScroll();
   }

   private void lvContextMenu_Opened(object sender, EventArgs e) {
      // Clear, copy all, save and select all need at least one row; copy also needs a selection.
      bool has_items = this.listView.Items.Count > 0;
      ListView.SelectedListViewItemCollection selectedItems = this.listView.SelectedItems;
      bool has_selection = selectedItems != null && this.listView.SelectedItems.Count > 0;
      this.menu_clear.Enabled = has_items;
      this.menu_copyAll.Enabled = has_items;
      this.menu_copy.Enabled = has_items & has_selection;
      this.menu_saveAs.Enabled = has_items;
      this.menu_selectAll.Enabled = has_items;
   }
}
