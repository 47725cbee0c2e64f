/*
 * A details-mode ListView shows one level of a Catalog's entries below a prefix. Each entry whose
 * remaining name contains a separator after its first character becomes part of a folder row;
 * every other entry becomes its own file row. LoadFolder rebuilds all rows from the catalog
 * snapshot, the prefix and the filter set by ApplySearch. Opening a folder row pushes its name on
 * selectionHistory and raises FolderOpened. A later LoadFolder that lists a folder with that name
 * pops it and selects that row. UpdateSelection follows every selection change, ColumnSorter
 * orders rows on column clicks, and StatusPanel shows timed messages at the bottom.
 */
using glacier_ui.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

internal sealed class FileListView : DoubleBufferedListView
{
    /// <summary>
    /// Created once in the constructor and docked inside this list; LoadFolder hides it on every
    /// rebuild.
    /// </summary>
    private StatusPanel statusPanel;

    /// <summary>
    /// Kept with currentPrefix so ApplySearch can rebuild the same folder. It is null until the
    /// first LoadFolder.
    /// </summary>
    private Catalog currentCatalog;

    private string currentPrefix;

    /// <summary>
    /// Wildcard pattern matched against file rows only, with both sides uppercased so case is
    /// ignored. Folder rows are never filtered.
    /// </summary>
    private string filter;

    public event FolderOpenedHandler FolderOpened;

    public event SelectionChangedHandler SelectionChanged;

    /// <summary>
    /// Returns only file rows. Folder rows carry a CatalogEntry[] tag and the up row has no tag, so
    /// neither passes the type test.
    /// </summary>
    public CatalogEntry[] Entries
    {
        get
        {
            List<CatalogEntry> list = new List<CatalogEntry>();
            foreach (ListViewItem listViewItem in Items)
            {
                if (listViewItem.Tag is CatalogEntry)
                {
                    list.Add((CatalogEntry)listViewItem.Tag);
                }
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// Holds the texts of opened folder rows; 8 is only the initial capacity. LoadFolder peeks at
    /// the top and pops it only when a row with that text is listed.
    /// </summary>
    private Stack selectionHistory = new Stack(8);

    public FileListView()
    {
        InitializeColumns();
        statusPanel = new StatusPanel(this);
    }

    /// <summary>
    /// Replaces every row with one row showing string 55227 with image index 2.
    /// </summary>
    public void OnScrolled()
    {
        Items.Clear();
        Items.Add(StringTable.Get(55227), 2);
    }

    /// <summary>
    /// A null or empty prefix lists the catalog root with no up row. Otherwise entries outside the
    /// prefix, or equal to it, are skipped and the prefix is cut off. Example: with prefix P and
    /// separator S, an entry named P+"b"+S+"c" becomes "b"+S+"c", is cut to the folder key "b"+S,
    /// and is counted under that folder.
    /// </summary>
    public void LoadFolder(string prefix, Catalog catalog)
    {
        currentPrefix = prefix;
        currentCatalog = catalog;
        BeginUpdate();
        Items.Clear();
        statusPanel.Hide();
        if (!string.IsNullOrEmpty(prefix))
        {
            // The four empty subitems give the up row a cell for each of the other four columns.
            ListViewItem upItem = new ListViewItem(StringTable.Get(55183), 0);
            upItem.SubItems.Add(string.Empty);
            upItem.SubItems.Add(string.Empty);
            upItem.SubItems.Add(string.Empty);
            upItem.SubItems.Add(string.Empty);
            Items.Add(upItem);
        }
        // Peeked, not popped, so a folder that is not listed here leaves the history unchanged.
        string lastOpened = (selectionHistory.Count > 0) ? ((string)selectionHistory.Peek()) : null;
        ListViewItem itemToSelect = null;
        WildcardRegex filterRegex = null;
        if (!string.IsNullOrEmpty(filter))
        {
            filterRegex = new WildcardRegex(filter.ToUpper());
        }
        // The first dictionary maps folder keys to every entry beneath them; the second maps file
        // names to entries. Rows come out in the sorted order of the keys, and folders come before
        // files.
        SortedDictionary<string, List<CatalogEntry>> sortedDictionary = new SortedDictionary<string, List<CatalogEntry>>();
        SortedDictionary<string, List<CatalogEntry>> sortedDictionary2 = new SortedDictionary<string, List<CatalogEntry>>();
        CatalogEntry[] entries = catalog.Snapshot;
        foreach (CatalogEntry entry in entries)
        {
            string archiveName = entry.Info.ArchiveName;
            if (!string.IsNullOrEmpty(prefix))
            {
                if (!archiveName.StartsWith(prefix) || archiveName == prefix)
                {
                    continue;
                }
                archiveName = archiveName.Remove(0, prefix.Length);
            }
            int num = archiveName.IndexOf(StringTable.Get(22296));
            // Index -1 (no separator) and index 0 (separator first) both fall to the file branch.
            if (num > 0)
            {
                // Keeps the separator at the end of the key, so folder row texts end with it.
                archiveName = archiveName.Substring(0, num + 1);
                if (!sortedDictionary.ContainsKey(archiveName))
                {
                    sortedDictionary.Add(archiveName, new List<CatalogEntry>());
                }
                sortedDictionary[archiveName].Add(entry);
            }
            else
            {
                // A file row is kept only if its name matches the filter.
                if (filterRegex != null && !filterRegex.IsMatch(archiveName.ToUpper()))
                {
                    continue;
                }
                if (!sortedDictionary2.ContainsKey(archiveName))
                {
                    sortedDictionary2.Add(archiveName, new List<CatalogEntry>());
                }
                sortedDictionary2[archiveName].Add(entry);
            }
        }
        List<ListViewItem> list = new List<ListViewItem>();
        foreach (string key in sortedDictionary.Keys)
        {
            // The folder's size is the sum of all its entries, including nested ones. Its date is
            // the latest CreatedDate among them and stays at DateTime.MinValue only if every entry
            // has that value.
            long num2 = 0L;
            DateTime dateTime = DateTime.MinValue;
            foreach (CatalogEntry folderEntry in sortedDictionary[key])
            {
                num2 += folderEntry.Size;
                if (folderEntry.Info.CreatedDate > dateTime)
                {
                    dateTime = folderEntry.Info.CreatedDate;
                }
            }
            ListViewItem folderItem = new ListViewItem(key, 0);
            folderItem.SubItems.Add(ByteSizeFormatter.Format(num2, false));
            // The count is every entry under the folder, not just its direct children.
            folderItem.SubItems.Add(string.Format(StringTable.Get(6055), sortedDictionary[key].Count));
            folderItem.SubItems.Add(dateTime.ToString());
            // The fifth column shows the catalog's own creation time on every row, or the string
            // 22425 when that time is not later than DateTime.MinValue.
            if (catalog.Created.ToUniversalTime() > DateTime.MinValue)
            {
                folderItem.SubItems.Add(catalog.Created.ToString());
            }
            else
            {
                folderItem.SubItems.Add(StringTable.Get(22425));
            }
            // This row is selected after the rebuild, so returning to a parent folder highlights
            // the folder just left.
            if (lastOpened == key)
            {
                itemToSelect = folderItem;
            }
            // ColumnSorter reads this array to sort folder rows by total size or latest date.
            folderItem.Tag = sortedDictionary[key].ToArray();
            list.Add(folderItem);
        }
        if (list.Count > 0)
        {
            Items.AddRange(list.ToArray());
        }
        List<ListViewItem> list2 = new List<ListViewItem>();
        foreach (string key2 in sortedDictionary2.Keys)
        {
            foreach (CatalogEntry item in sortedDictionary2[key2])
            {
                // Each entry gets its own row, so entries that share a name show as several rows
                // with the same text.
                ListViewItem viewItem = new ListViewItem(key2);
                viewItem.SubItems.Add(ByteSizeFormatter.Format(item.Size, false));
                viewItem.SubItems.Add(LookupCache.GetCached(key2));
                if (item.Info.CreatedDate.ToUniversalTime() > DateTime.MinValue)
                {
                    viewItem.SubItems.Add(item.Info.CreatedDate.ToString());
                }
                else
                {
                    viewItem.SubItems.Add(StringTable.Get(22425));
                }
                if (catalog.Created.ToUniversalTime() > DateTime.MinValue)
                {
                    viewItem.SubItems.Add(catalog.Created.ToString());
                }
                else
                {
                    viewItem.SubItems.Add(StringTable.Get(22425));
                }
                // The icon is looked up by name, while folder and up rows use image index 0.
                viewItem.ImageIndex = IconCache.GetIconIndex(key2);
                viewItem.Tag = item;
                list2.Add(viewItem);
            }
        }
        if (list2.Count > 0)
        {
            Items.AddRange(list2.ToArray());
        }
        if (itemToSelect != null)
        {
            // Consumes the history entry matched above, so the next level up looks at the entry
            // below it.
            selectionHistory.Pop();
            itemToSelect.Selected = true;
            itemToSelect.Focused = true;
            itemToSelect.EnsureVisible();
        }
        else if (Items.Count > 0 && Focused && StringTable.Get(55183) == Items[0].Text)
        {
            Items[0].Selected = true;
            Items[0].Focused = true;
            Items[0].EnsureVisible();
        }
        // Runs before EndUpdate, so SelectionChanged handlers see the finished rows.
        UpdateSelection();
        EndUpdate();
    }

    /// <summary>
    /// Rebuilds from the stored prefix and catalog. LoadFolder must have run first, because a null
    /// catalog fails when its Snapshot is read.
    /// </summary>
    public void ApplySearch(string pattern)
    {
        filter = pattern;
        LoadFolder(currentPrefix, currentCatalog);
    }

    /// <summary>
    /// Keeps the prefix, catalog and filter, so a later ApplySearch brings the rows back.
    /// </summary>
    public void ClearView()
    {
        Items.Clear();
        UpdateSelection();
    }

    /// <summary>
    /// The up row is selected too, but UpdateSelection then deselects it because more than one row
    /// is selected.
    /// </summary>
    public void SelectAll()
    {
        BeginUpdate();
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].Selected = true;
        }
        EndUpdate();
        UpdateSelection();
    }

    public void InvertSelection()
    {
        BeginUpdate();
        for (int i = 0; i < Items.Count; i++)
        {
            ListViewItem listViewItem = Items[i];
            listViewItem.Selected = !listViewItem.Selected;
        }
        EndUpdate();
        UpdateSelection();
    }

    /// <summary>
    /// time is the timer interval in milliseconds. A Windows Forms Timer rejects values below 1.
    /// </summary>
    public void ShowStatus(string text, int time)
    {
        statusPanel.ShowMessage(text, time);
    }

    /// <summary>
    /// Builds five columns in the order LoadFolder fills subitems: name, size, the third text
    /// column, the entry date and the catalog date. ColumnSorter refers to them by index 0–4.
    /// </summary>
    private void InitializeColumns()
    {
        AllowDrop = true;
        ColumnHeader columnHeader = new ColumnHeader();
        ColumnHeader columnHeader2 = new ColumnHeader();
        ColumnHeader columnHeader3 = new ColumnHeader();
        ColumnHeader columnHeader4 = new ColumnHeader();
        ColumnHeader columnHeader5 = new ColumnHeader();
        base.Dock = DockStyle.Fill;
        FullRowSelect = true;
        GridLines = true;
        HideSelection = false;
        ShowItemToolTips = true;
        UseCompatibleStateImageBehavior = false;
        // Shares IconCache's image list, so icon indices from IconCache.GetIconIndex work as row
        // image indices.
        SmallImageList = IconCache.Images;
        SmallImageList.Images.Add(Resources.Image112);
        View = View.Details;
        columnHeader.Name = StringTable.Get(55266);
        columnHeader.Text = StringTable.Get(16595);
        columnHeader.Width = 115;
        Columns.Add(columnHeader);
        columnHeader2.Name = StringTable.Get(55290);
        columnHeader2.Text = StringTable.Get(1093);
        columnHeader2.Width = 110;
        Columns.Add(columnHeader2);
        columnHeader3.Name = StringTable.Get(55278);
        columnHeader3.Text = StringTable.Get(24075);
        columnHeader3.Width = 120;
        Columns.Add(columnHeader3);
        columnHeader4.Name = StringTable.Get(55186);
        columnHeader4.Text = StringTable.Get(1147);
        columnHeader4.Width = 145;
        Columns.Add(columnHeader4);
        columnHeader5.Name = StringTable.Get(8670);
        columnHeader5.Text = StringTable.Get(55238);
        columnHeader5.Width = 145;
        Columns.Add(columnHeader5);
    }

    /// <summary>
    /// The up row goes to GoUp. A row whose text lacks a trailing separator is a file and is
    /// ignored. A folder row is recorded and raised with the current base path in front.
    /// </summary>
    private void OpenItem(ListViewItem item)
    {
        if (item == null)
        {
            return;
        }
        if (StringTable.Get(55183) != item.Text)
        {
            if (!PathHelper.HasTrailingSlash(item.Text))
            {
                return;
            }
            selectionHistory.Push(item.Text);
            if (FolderOpened != null)
            {
                FolderOpened(PathHelper.BasePath + item.Text);
            }
        }
        else
        {
            GoUp();
        }
    }

    /// <summary>
    /// Example with separator S: base path "a"+S+"b"+S is trimmed to "a"+S+"b", the last S is at
    /// index 1, and the result is "a"+S. With only one level left, the index is not above 0, so
    /// null is raised for the root.
    /// </summary>
    private void GoUp()
    {
        if (string.IsNullOrEmpty(PathHelper.BasePath))
        {
            return;
        }
        // TrimEnd uses only the first character of the separator string.
        string text = PathHelper.BasePath.TrimEnd(StringTable.Get(22296)[0]);
        int num = text.LastIndexOf(StringTable.Get(22296));
        if (num > 0)
        {
            text = text.Remove(num, text.Length - num) + StringTable.Get(22296);
        }
        else
        {
            text = null;
        }
        if (FolderOpened != null)
        {
            FolderOpened(text);
        }
    }

    /// <summary>
    /// Only the first selected row is checked. ColumnSorter and LoadFolder keep the up row first,
    /// so if it is selected it is that row. It stays selected only when it is the sole selection.
    /// </summary>
    private void UpdateSelection()
    {
        if (base.HasSelection)
        {
            bool isUpItem = StringTable.Get(55183) == SelectedItems[0].Text;
            if (isUpItem)
            {
                SelectedItems[0].Selected = base.HasSingleSelection;
            }
        }
        PathHelper.CaptureSelection(this);
        if (SelectionChanged != null)
        {
            SelectionChanged();
        }
    }

    /// <summary>
    /// The sorter is created on first click. Its constructor already records column 0 as ascending,
    /// so the first click on column 0 flips it to descending, while a first click on any other
    /// column sorts it ascending. Each later click on a column flips that column's order.
    /// </summary>
    protected override void OnColumnClick(ColumnClickEventArgs e)
    {
        base.OnColumnClick(e);
        if (ListViewItemSorter == null)
        {
            ListViewItemSorter = new ColumnSorter();
        }
        ColumnSorter sorter = ListViewItemSorter as ColumnSorter;
        sorter.SortColumn = e.Column;
        Sort();
        // Hands the column and its new order to ListViewSortHelper after the rows are sorted.
        ListViewSortHelper.SetColumnSortOrder(this, sorter.SortColumn, sorter.CurrentOrder);
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        // GetItemAt returns null on empty space, and OpenItem ignores null.
        OpenItem(GetItemAt(e.X, e.Y));
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        // With several rows selected, Enter opens only the first.
        if (e.KeyCode == Keys.Return && base.HasSelection)
        {
            OpenItem(SelectedItems[0]);
        }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        base.OnKeyUp(e);
        UpdateSelection();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        // The XButton1 mouse button opens the up row when one exists, acting as a back button.
        if (MouseButtons.XButton1 == e.Button && Items.Count > 0 && StringTable.Get(55183) == Items[0].Text)
        {
            OpenItem(Items[0]);
        }
        UpdateSelection();
    }

    protected override void OnDragEnter(DragEventArgs drgevent)
    {
        base.OnDragEnter(drgevent);
        // Drops are accepted only when PathHelper.Root is set.
        drgevent.Effect = ((PathHelper.Root != null) ? (DragDropEffects.Copy | DragDropEffects.Move) : DragDropEffects.None);
    }

    protected override void OnDragDrop(DragEventArgs drgevent)
    {
        base.OnDragDrop(drgevent);
        // FileDrop data is an array of dropped file paths, uploaded into the current base path.
        string[] array = (string[])drgevent.Data.GetData(DataFormats.FileDrop, false);
        if (array != null && array.Length != 0)
        {
            FileOperations.UploadFiles(PathHelper.Root, PathHelper.BasePath, array, PathHelper.activeHandler);
        }
    }

    protected override void OnDragOver(DragEventArgs drgevent)
    {
        base.OnDragOver(drgevent);
        // KeyState bit 4 is Shift, 8 is Ctrl and 1 is the left mouse button. Shift asks for Move,
        // and Ctrl or a plain left drag asks for Copy. Otherwise the effect from DragEnter stays.
        if ((drgevent.KeyState & 4) == 4 && (drgevent.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
        {
            drgevent.Effect = DragDropEffects.Move;
        }
        else if (((drgevent.KeyState & 8) == 8 || (drgevent.KeyState & 1) == 1) && (drgevent.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
        {
            drgevent.Effect = DragDropEffects.Copy;
        }
    }

    /// <summary>
    /// Hidden until ShowMessage is called; its timer hides it again after the given interval.
    /// </summary>
    internal class StatusPanel : Panel
    {
        private Label label;

        private Timer timer = new Timer();

        public StatusPanel(Control control)
        {
            timer.Tick += OnTimerTick;
            timer.Enabled = false;
            Visible = false;
            base.Parent = control;
            base.Dock = DockStyle.Bottom;
            ForeColor = Color.Blue;
            label = new Label();
            label.Parent = this;
            label.Text = "";
            label.AutoSize = true;
            label.Top = 2;
            UpdateLayout();
        }

        private void UpdateLayout()
        {
            // The height follows the measured text plus 6 pixels, so the strip fits one line of
            // the label's font.
            Size size = TextRenderer.MeasureText(label.Text, label.Font);
            Height = size.Height + 6;
            Padding = new Padding(2);
            Top = base.Parent.Height - Height;
        }

        public void ShowMessage(string text, int time)
        {
            label.Text = text;
            // Stopping first restarts the countdown, so a new message gets its full interval even
            // if an older one is still showing.
            timer.Stop();
            timer.Interval = time;
            timer.Start();
            UpdateLayout();
            Show();
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Stopped on the first tick, so each message hides once.
            timer.Stop();
            Hide();
        }
    }

    public class ColumnSorter : IComparer
    {
        private int sortColumn;

        /// <summary>
        /// One order per column clicked so far; the SortColumn setter flips or adds the entry.
        /// </summary>
        public Dictionary<int, SortOrder> SortOrders = new Dictionary<int, SortOrder>();

        public ColumnSorter()
        {
            SortOrders.Add(sortColumn, SortOrder.Ascending);
        }

        public int Compare(object x, object y)
        {
            ListViewItem listViewItem = x as ListViewItem;
            ListViewItem otherItem = y as ListViewItem;
            // The up row is always first and folders always come before files, whatever the
            // direction. Only pairs of the same kind are compared by column.
            bool xUp = StringTable.Get(55183) == listViewItem.Text;
            bool yUp = StringTable.Get(55183) == otherItem.Text;
            if (xUp || yUp)
            {
                return (xUp == yUp) ? 0 : (xUp ? -1 : 1);
            }
            // A folder is placed ahead of a file whichever side it is on; pairs of the same kind
            // fall through to the column comparison.
            bool xFolder = PathHelper.HasTrailingSlash(listViewItem.Text);
            if (xFolder != PathHelper.HasTrailingSlash(otherItem.Text))
            {
                return xFolder ? -1 : 1;
            }
            switch (sortColumn)
            {
                case 0:
                case 2:
                    // Columns 0 and 2 compare cell text ignoring case, negated when descending.
                    return string.Compare(listViewItem.SubItems[sortColumn].Text, otherItem.SubItems[sortColumn].Text, true) * Direction;
                // Sizes are summed in decimal. A file row uses its own size and a folder row uses
                // the sum of its entries.
                case 1:
                    {
                        decimal d2 = default(decimal);
                        if (listViewItem.Tag is CatalogEntry)
                        {
                            d2 = (listViewItem.Tag as CatalogEntry).Size;
                        }
                        else if (listViewItem.Tag is CatalogEntry[])
                        {
                            CatalogEntry[] array = listViewItem.Tag as CatalogEntry[];
                            for (int j = 0; j < array.Length; j++)
                            {
                                d2 += array[j].Size;
                            }
                        }
                        decimal d3 = default(decimal);
                        if (otherItem.Tag is CatalogEntry)
                        {
                            d3 = (otherItem.Tag as CatalogEntry).Size;
                        }
                        else if (otherItem.Tag is CatalogEntry[])
                        {
                            CatalogEntry[] array2 = otherItem.Tag as CatalogEntry[];
                            for (int j = 0; j < array2.Length; j++)
                            {
                                d3 += array2[j].Size;
                            }
                        }
                        return decimal.Compare(d2, d3) * Direction;
                    }
                // A file row uses its own date and a folder row uses its latest entry date,
                // matching what LoadFolder displayed.
                case 3:
                    {
                        DateTime t = DateTime.MinValue;
                        if (listViewItem.Tag is CatalogEntry)
                        {
                            t = (listViewItem.Tag as CatalogEntry).Info.CreatedDate;
                        }
                        else if (listViewItem.Tag is CatalogEntry[])
                        {
                            CatalogEntry[] array3 = listViewItem.Tag as CatalogEntry[];
                            for (int j = 0; j < array3.Length; j++)
                            {
                                if (array3[j].Info.CreatedDate > t)
                                {
                                    t = array3[j].Info.CreatedDate;
                                }
                            }
                        }
                        DateTime t2 = DateTime.MinValue;
                        if (otherItem.Tag is CatalogEntry)
                        {
                            t2 = (otherItem.Tag as CatalogEntry).Info.CreatedDate;
                        }
                        else if (otherItem.Tag is CatalogEntry[])
                        {
                            CatalogEntry[] array4 = otherItem.Tag as CatalogEntry[];
                            for (int j = 0; j < array4.Length; j++)
                            {
                                if (array4[j].Info.CreatedDate > t2)
                                {
                                    t2 = array4[j].Info.CreatedDate;
                                }
                            }
                        }
                        return DateTime.Compare(t, t2) * Direction;
                    }
            }
            // Column 4 and any other index treat all rows as equal, so that column does not decide
            // their order.
            return 0;
        }

        public int SortColumn
        {
            get
            {
                return sortColumn;
            }
            // Setting the same column again flips its order. A column seen before flips from its
            // last order, not back to ascending.
            set
            {
                sortColumn = value;
                if (SortOrders.ContainsKey(sortColumn))
                {
                    if (SortOrder.Ascending == SortOrders[sortColumn])
                    {
                        SortOrders[sortColumn] = SortOrder.Descending;
                    }
                    else
                    {
                        SortOrders[sortColumn] = SortOrder.Ascending;
                    }
                }
                else
                {
                    SortOrders.Add(sortColumn, SortOrder.Ascending);
                }
            }
        }

        /// <summary>
        /// SortOrders always holds the current column, because the constructor and the setter add
        /// it.
        /// </summary>
        private int Direction
        {
            get
            {
                if (SortOrder.Ascending != SortOrders[sortColumn])
                {
                    return -1;
                }
                return 1;
            }
        }

        /// <summary>
        /// Reports ascending for a column not yet recorded.
        /// </summary>
        public SortOrder CurrentOrder
        {
            get
            {
                if (!SortOrders.ContainsKey(sortColumn))
                {
                    return SortOrder.Ascending;
                }
                return SortOrders[sortColumn];
            }
        }
    }

    public delegate void SelectionChangedHandler();

    /// <summary>
    /// path is null when GoUp leaves the top level.
    /// </summary>
    public delegate void FolderOpenedHandler(string path);
}
