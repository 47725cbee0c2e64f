using System;
using System.Collections.Generic;
using System.Drawing;

#pragma warning disable 1591

/// <summary>
/// Represents a collection of columns within a <see cref="DataGrid"/> control.
/// </summary>
public class ColumnCollection : IList<ColumnHeader2>, System.Collections.IList, System.Collections.ICollection
{
    private ColumnHeader3 _header;
    private DataGrid _gridView;
    private bool _layout_suspended;
    private ColumnHeaderRenderer _renderer = new ColumnHeaderRenderer();
    private List<ColumnHeader2> columns = new List<ColumnHeader2>();
    private List<ColumnHeader2> ordered = new List<ColumnHeader2>();
    private Dictionary<string, ColumnHeader2> columnsByName = new Dictionary<string, ColumnHeader2>();

    public ColumnCollection(DataGrid gridview)
    {
        _gridView = gridview;
        _header = new ColumnHeader3(gridview);
    }

    /// <summary>
    /// Retrieves the header collection.
    /// </summary>
    public ColumnHeader3 Header
    {
        get { return _header; }
    }

    /// <summary>
    /// Gets or sets the renderer used to draw the column headers.
    /// </summary>
    public ColumnHeaderRenderer HeaderRenderer
    {
        get { return _renderer; }
        set { _renderer = value; }
    }

    /// <summary>
    /// Retrieves the owner grid.
    /// </summary>
    public DataGrid Owner
    {
        get { return _gridView; }
    }

    /// <summary>
    /// Retrieves the font of the owner grid.
    /// </summary>
    public Font OwnerFont
    {
        get { return _gridView.Font; }
    }

    /// <summary>
    /// Retrieves the columns in display order.
    /// </summary>
    public ColumnHeader2[] VisibleColumns
    {
        get { return ordered.ToArray(); }
    }

    /// <summary>
    /// Retrieves the total width of the columns in display order.
    /// </summary>
    public int VisibleWidth
    {
        get
        {
            int width = 0;
            foreach (var col in ordered)
            {
                // This matches the widths ComputeLayout gives: Spacing for weighted columns and
                // Width for the rest.
                if (col.Visible)
                    width += col.Spacing;
                else
                    width += col.Width;
            }
            return width;
        }
    }

    /// <summary>
    /// Accesses using a column index.
    /// </summary>
    public ColumnHeader2 this[int index]
    {
        get { return columns[index]; }
        set
        {
            ColumnHeader2 old = columns[index];
            columns[index] = value;
            int shown = ordered.IndexOf(old);
            if (shown >= 0)
                ordered[shown] = value;
            RemoveFromLookup(old);
            lock (columnsByName)
                columnsByName[value.Name] = value;
            value.Table = this;
            RefreshLayout();
        }
    }

    /// <summary>
    /// Accesses using a column display name.
    /// </summary>
    public ColumnHeader2 this[string fieldname]
    {
        get
        {
            ColumnHeader2 result;
            lock (columnsByName)
                columnsByName.TryGetValue(fieldname, out result);
            return result;
        }
    }

    /// <summary>
    /// Moves a column to a new position.
    /// </summary>
    public void MoveColumn(ColumnHeader2 column, int position)
    {
        ordered.Remove(column);

        // A negative position takes the column out of the display order only. A position past the
        // end appends it.
        if (position >= 0)
        {
            if (position >= ordered.Count)
                ordered.Add(column);
            else
                ordered.Insert(position, column);
        }

        RefreshLayout();
    }

    /// <summary>
    /// Finds the column for a given point on the screen, and whether the point lies within the
    /// header and on the right edge of the column.
    /// </summary>
    public IntDecoder HitTest(Point point, int scroll)
    {
        IntDecoder result = new IntDecoder();

        result.Owner = ColumnFromPoint(point, scroll);
        if (result.Owner == null)
            return result;

        // Points below the header still return the column, but without the Primary flag.
        if (point.Y >= _header.Height)
            return result;

        result.Mode |= IntDecoder.LoadMode.Primary;

        Rectangle bounds = result.Owner.DisplayBounds;
        int edge_right = bounds.Right - scroll;

        // Columns whose Visible is true never report the edge zone.
        if (result.Owner.Visible)
            return result;

        // The edge zone is the 5 pixels up to and including the right edge, in scrolled
        // coordinates.
        if ((point.X >= edge_right - 4) && (point.X <= edge_right))
            result.Mode |= IntDecoder.LoadMode.Secondary;

        return result;
    }

    /// <summary>
    /// Retrieves the column at a given point.
    /// </summary>
    public ColumnHeader2 ColumnFromPoint(Point point, int scroll)
    {
        if (point.X < _header.Left)
            return null;

        foreach (var col in ordered)
        {
            int x_pos = col.DisplayBounds.Left - scroll;
            int max_pos = col.DisplayBounds.Right - scroll;

            // Both bounds are inclusive, so a point on a shared edge goes to the earlier column in
            // display order.
            if (point.X < x_pos)
                continue;

            if (point.X > max_pos)
                continue;

            return col;
        }

        return null;
    }

    /// <summary>
    /// Do layout of columns.
    /// </summary>
    public void RefreshLayout()
    {
        ComputeLayout(false);
    }

    /// <summary>
    /// Do layout of columns. Unless the current widths are kept, the widths of weighted columns are
    /// recalculated from the owner grid's client area width, distributing extra width to the columns
    /// using each column's relative weight.
    /// </summary>
    /// <param name="keep_widths">If true, weighted columns keep their current widths.</param>
    public void ComputeLayout(bool keep_widths)
    {
        // While suspended, nothing is recalculated or invalidated. A single flag is used, so one
        // ResumeLayout ends any number of SuspendLayout calls.
        if (_layout_suspended)
            return;

        int pos = 0;
        // The first column starts right after the sticky left area.
        if (_gridView.grid_layout.HasStickyLeft)
            pos = _gridView.grid_layout.LeftStickyWidth;

        int height = _header.Height;

        int index = 0;
        // Every column is reset to -1 first, so a column that is in the collection but not in the
        // display order keeps -1. RowIndex is the position in insertion order.
        foreach (var col in columns)
        {
            col.ColumnIndex = -1;
            col.RowIndex = index++;
        }

        int HiddenWidth = 0; // columns without weight
        int TotalWidth = 0;  // base widths of weighted columns
        float UnitWidth = 0; // sum of weights

        // Columns whose Visible is true are sized by weight from SortOrder as base width. All
        // others keep their fixed Width.
        foreach (var col in ordered)
        {
            if (col.Visible)
            {
                TotalWidth += col.SortOrder;
                UnitWidth += col.Weight;
            }
            else
                HiddenWidth += col.Width;
        }

        // recalculate column widths with given relative weight

        Rectangle rect = _gridView.client_rect;
        // For example, a client width of 500, a scroll bar of 17, fixed widths of 100 and base
        // widths of 200 leave 183 extra. With weights 1 and 2, the scale is 61.
        float extra = rect.Width - _gridView.GetVScrollBarWidth() - (HiddenWidth + TotalWidth);
        float scale = 0f;
        // If there are no weights or no room to spare, the scale stays 0 and weighted columns get
        // SortOrder - 1.
        if (UnitWidth > 0f && extra > 0f)
            scale = extra / UnitWidth;

        for (int i = 0; i < ordered.Count; i++)
        {
            var col = ordered[i];
            int width = col.Width;
            if (col.Visible)
            {
                if (keep_widths)
                    width = col.Spacing;
                else
                    width = col.SortOrder + (int)(scale * col.Weight) - 1;

                col.Spacing = width;
            }

            // Positions only grow in display order, which PaintColumns relies on to stop early.
            col.Bounds = new Rectangle(pos, 0, width, height);
            pos += width;
            col.ColumnIndex = i;
        }

        InvalidateOwner();
    }

    /// <summary>
    /// Draw the column headers.
    /// </summary>
    /// <param name="g">The graphics context to draw into.</param>
    /// <param name="rect">The rectangle to draw within.</param>
    /// <param name="scroll">The scroll amount to use.</param>
    public void PaintColumns(Graphics g, Rectangle rect, int scroll)
    {
        foreach (var col in ordered)
        {
            var bounds = col.DisplayBounds;
            bounds.X = bounds.X - scroll;
            // Once one column starts past the right edge, the later ones do too.
            if (bounds.Left > rect.Right)
                break;

            col.Draw(g, _renderer, bounds);
        }

        if (_gridView.grid_layout.HasStickyLeft)
        {
            // draw space left of the first visible column
            var space_rect = new Rectangle(0, 0, _gridView.grid_layout.LeftStickyWidth, _header.Height);
            _renderer.DrawHeaderFiller(g, space_rect);
        }
    }

    /// <summary>
    /// Add a list of columns.
    /// </summary>
    public void AddRange(IEnumerable<ColumnHeader2> list)
    {
        foreach (var col in list)
            Add(col);
    }

    /// <summary>
    /// Add an array of columns.
    /// </summary>
    public void AddColumns(ColumnHeader2[] list)
    {
        for (int i = 0; i < list.Length; i++)
        {
            var col = list[i];
            Add(col);
        }
    }

    /// <summary>
    /// Add a column.
    /// </summary>
    /// <param name="item">The column to add.</param>
    public void Add(ColumnHeader2 item)
    {
        // Any earlier copy is removed first, so re-adding does not list the column twice. Without
        // IsThreadSafe, it is appended again.
        if (Owner.IsThreadSafe)
        {
            columns.Remove(item);
            ordered.Remove(item);
        }

        item.Table = this;

        columns.Add(item);
        ordered.Add(item);

        // A duplicate name replaces the earlier entry for name lookup.
        lock (columnsByName)
            columnsByName[item.Name] = item;

        RefreshLayout();
    }

    /// <summary>
    /// Remove all columns.
    /// </summary>
    public void Clear()
    {
        lock (columnsByName)
            columnsByName.Clear();

        columns.Clear();
        ordered.Clear();
    }

    /// <summary>
    /// Retrieves whether a given column is contained in the column collection.
    /// </summary>
    public bool Contains(ColumnHeader2 item)
    {
        return columns.Contains(item);
    }

    /// <summary>
    /// Retrieves the column count.
    /// </summary>
    public int Count
    {
        get { return columns.Count; }
    }

    /// <summary>
    /// Retrieves whether the collection is read only or can be modified. Always returns false.
    /// </summary>
    public bool IsReadOnly
    {
        get { return false; }
    }

    /// <summary>
    /// Retrieves the index of a given column in the collection.
    /// </summary>
    public int IndexOf(ColumnHeader2 item)
    {
        return columns.IndexOf(item);
    }

    /// <summary>
    /// Insert a new column at a given index.
    /// </summary>
    public void Insert(int index, ColumnHeader2 item)
    {
        columns.Insert(index, item);

        item.Table = this;

        lock (columnsByName)
            columnsByName[item.Name] = item;

        MoveColumn(item, index);
    }

    /// <summary>
    /// Remove a column at a given index.
    /// </summary>
    public void RemoveAt(int index)
    {
        Remove(columns[index]);
    }

    /// <summary>
    /// Copy columns into an array.
    /// </summary>
    public void CopyTo(ColumnHeader2[] array, int arrayIndex)
    {
        columns.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Remove a given column.
    /// </summary>
    public bool Remove(ColumnHeader2 item)
    {
        bool removed = columns.Remove(item);
        ordered.Remove(item);
        RemoveFromLookup(item);
        RefreshLayout();
        return removed;
    }

    private void RemoveFromLookup(ColumnHeader2 item)
    {
        lock (columnsByName)
        {
            ColumnHeader2 named;
            if (columnsByName.TryGetValue(item.Name, out named) && named == item)
                columnsByName.Remove(item.Name);
        }
    }

    /// <summary>
    /// Retrieve enumerator.
    /// </summary>
    public IEnumerator<ColumnHeader2> GetEnumerator()
    {
        return columns.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    int System.Collections.IList.Add(object value)
    {
        Add((ColumnHeader2)value);
        // Add always appends, so the new column is last.
        return Count - 1;
    }

    bool System.Collections.IList.Contains(object value)
    {
        return Contains((ColumnHeader2)value);
    }

    int System.Collections.IList.IndexOf(object value)
    {
        return IndexOf((ColumnHeader2)value);
    }

    void System.Collections.IList.Insert(int index, object value)
    {
        Insert(index, (ColumnHeader2)value);
    }

    bool System.Collections.IList.IsFixedSize
    {
        get { return false; }
    }

    void System.Collections.IList.Remove(object value)
    {
        Remove((ColumnHeader2)value);
    }

    object System.Collections.IList.this[int index]
    {
        get { throw new Exception("ColumnCollection no direct index access"); }
        set { throw new Exception("ColumnCollection no direct index access"); }
    }

    public void CopyTo(Array array, int index)
    {
        throw new Exception("ColumnCollection no array index access");
    }

    public bool IsSynchronized
    {
        get { throw new Exception("ColumnCollection not synchronized"); }
    }

    public object SyncRoot
    {
        get { throw new Exception("ColumnCollection no syncroot access"); }
    }

    internal bool HasVisibleOwner
    {
        get { return _gridView != null && _gridView.IsThreadSafe; }
    }

    internal void InvalidateOwner()
    {
        if (_gridView != null)
            _gridView.Invalidate();
    }

    internal void SuspendLayout()
    {
        _layout_suspended = true;
    }

    internal void ResumeLayout()
    {
        // Layout always runs here, even if nothing changed while suspended.
        _layout_suspended = false;
        RefreshLayout();
    }

    // The names another part calls AddColumns and RefreshLayout by.
    public void h(ColumnHeader2[] list) { AddColumns(list); }
    public void Recreate() { RefreshLayout(); }
}
