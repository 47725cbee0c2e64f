using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A grid whose rows are a tree. The header draws the columns; each row draws its values in them
/// through the cell painter, and the first column indents a row by its depth, with a box that opens
/// or closes a row that has rows below it, and the row's image. A vertical scroll bar shows when
/// there are more rows than fit.
/// </summary>
public class ObjectTree : Control
{
    private ColumnCollection columns;

    private DisplayOptions rowOptions;

    private BorderOptions viewOptions;

    private RootNodes nodes;

    private HeaderBackgroundPainter rowPainter = new HeaderBackgroundPainter();

    private VScrollBar scrollBar = new VScrollBar();

    private int updateDepth;

    /// <summary>
    /// The images the rows show, by each row's Index; null shows none.
    /// </summary>
    public ImageList Images;

    public CellPainterBase CellPainter;

    public ObjectTree()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        BackColor = SystemColors.Window;
        columns = new ColumnCollection(this);
        rowOptions = new DisplayOptions(this);
        viewOptions = new BorderOptions(this);
        nodes = new RootNodes(this);
        scrollBar.Dock = DockStyle.Right;
        scrollBar.Visible = false;
        scrollBar.ValueChanged += delegate { Invalidate(); };
        Controls.Add(scrollBar);
    }

    public ColumnCollection Columns
    {
        get { return columns; }
    }

    /// <summary>
    /// The header row: its height and the left edge of the columns.
    /// </summary>
    public LayoutSettings Header
    {
        get { return columns.Header; }
    }

    /// <summary>
    /// The rows: their height, and whether each row starts with a header cell, and how wide.
    /// </summary>
    public DisplayOptions RowOptions
    {
        get { return rowOptions; }
    }

    /// <summary>
    /// The tree: the indent of each level (Thickness) and the border.
    /// </summary>
    public BorderOptions ViewOptions
    {
        get { return viewOptions; }
    }

    public NodeCollection Nodes
    {
        get { return nodes; }
    }

    /// <summary>
    /// True in the designer, where columns are laid out again as each one changes.
    /// </summary>
    public bool IsThreadSafe
    {
        get { return DesignMode; }
    }

    /// <summary>
    /// Painting and the scroll bar wait until the last EndUpdate.
    /// </summary>
    public void BeginUpdate()
    {
        updateDepth++;
    }

    public void EndUpdate()
    {
        if (updateDepth > 0)
        {
            updateDepth--;
        }
        RowsChanged();
    }

    public int GetVScrollBarWidth()
    {
        return scrollBar.Visible ? scrollBar.Width : 0;
    }

    private int RowHeight
    {
        get { return Math.Max(1, rowOptions.Size); }
    }

    private void RowsChanged()
    {
        if (updateDepth > 0)
        {
            return;
        }
        UpdateScrollBar();
        Invalidate();
    }

    private void UpdateScrollBar()
    {
        int fit = Math.Max(1, (ClientSize.Height - Header.Height) / RowHeight);
        int total = nodes.VisibleRowCount;
        bool wasVisible = scrollBar.Visible;
        if (total > fit)
        {
            scrollBar.Maximum = total - 1;
            scrollBar.LargeChange = fit;
            scrollBar.Value = Math.Min(scrollBar.Value, total - fit);
            scrollBar.Visible = true;
        }
        else
        {
            scrollBar.Value = 0;
            scrollBar.Visible = false;
        }
        if (wasVisible != scrollBar.Visible)
        {
            columns.RefreshLayout();
        }
    }

    /// <summary>
    /// The rows shown, top to bottom, each with its depth: a row, then the rows below it while it
    /// is expanded.
    /// </summary>
    private static IEnumerable<KeyValuePair<TreeNode3, int>> ShownRows(NodeCollection list, int depth)
    {
        foreach (TreeNode3 node in list)
        {
            yield return new KeyValuePair<TreeNode3, int>(node, depth);
            if (node.IsExpanded)
            {
                foreach (KeyValuePair<TreeNode3, int> below in ShownRows(node.Nodes, depth + 1))
                {
                    yield return below;
                }
            }
        }
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        // The SizeChanged handlers set the column widths first; the layout follows them.
        base.OnSizeChanged(e);
        UpdateScrollBar();
        columns.RefreshLayout();
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        base.OnMouseWheel(e);
        if (!scrollBar.Visible)
        {
            return;
        }
        int value = scrollBar.Value - Math.Sign(e.Delta) * 3;
        scrollBar.Value = Math.Max(0, Math.Min(value, scrollBar.Maximum - scrollBar.LargeChange + 1));
    }

    /// <summary>
    /// A click on a row's box, in the first column, opens or closes the row.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        ColumnHeader2[] shown = columns.VisibleColumns;
        if (e.Y < Header.Height || shown.Length == 0)
        {
            return;
        }
        int index = (e.Y - Header.Height) / RowHeight + scrollBar.Value;
        foreach (KeyValuePair<TreeNode3, int> row in ShownRows(nodes, 0))
        {
            if (index-- > 0)
            {
                continue;
            }
            int boxLeft = shown[0].DisplayBounds.Left + row.Value * viewOptions.Thickness;
            if (e.X >= boxLeft && e.X < boxLeft + viewOptions.Thickness && !row.Key.Nodes.IsEmpty())
            {
                row.Key.IsExpanded = !row.Key.IsExpanded;
            }
            return;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Graphics g = e.Graphics;
        int width = ClientSize.Width - GetVScrollBarWidth();
        columns.PaintColumns(g, new Rectangle(0, 0, width, Header.Height), 0);
        ColumnHeader2[] shown = columns.VisibleColumns;
        int top = Header.Height;
        int skip = scrollBar.Value;
        foreach (KeyValuePair<TreeNode3, int> row in ShownRows(nodes, 0))
        {
            if (skip-- > 0)
            {
                continue;
            }
            if (top > ClientSize.Height)
            {
                break;
            }
            Rectangle rowRect = new Rectangle(0, top, width, RowHeight);
            if (rowOptions.IsVisible)
            {
                rowPainter.DrawHeaderBackground(g, new Rectangle(0, top, rowOptions.Weight, RowHeight), false);
            }
            for (int i = 0; i < shown.Length; i++)
            {
                Rectangle cell = new Rectangle(shown[i].DisplayBounds.Left, top, shown[i].DisplayBounds.Width, RowHeight);
                if (i == 0)
                {
                    cell = PaintTreePart(g, cell, row.Key, row.Value);
                }
                if (CellPainter != null)
                {
                    CellPainter.PaintCell(g, cell, row.Key, shown[i], shown[i].Margin, row.Key.GetValue(shown[i].Order));
                }
            }
            rowPainter.DrawBottomLine(g, rowRect);
            top += RowHeight;
        }
        columns.HeaderRenderer.DrawVerticalGridLines(columns, g, new Rectangle(0, Header.Height, width, ClientSize.Height - Header.Height), 0);
    }

    /// <summary>
    /// Draws the indent, the box of a row with rows below it and the row's image, and returns the
    /// room left for the text.
    /// </summary>
    private Rectangle PaintTreePart(Graphics g, Rectangle cell, TreeNode3 node, int depth)
    {
        int indent = viewOptions.Thickness;
        int left = cell.Left + depth * indent;
        if (!node.Nodes.IsEmpty())
        {
            Rectangle box = new Rectangle(left + (indent - 9) / 2, cell.Top + (cell.Height - 9) / 2, 8, 8);
            g.DrawRectangle(SystemPens.ControlDark, box);
            g.DrawLine(SystemPens.ControlText, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
            if (!node.IsExpanded)
            {
                g.DrawLine(SystemPens.ControlText, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
            }
        }
        left += indent;
        if (Images != null && node.Index >= 0 && node.Index < Images.Images.Count)
        {
            Size size = Images.ImageSize;
            g.DrawImage(Images.Images[node.Index], left, cell.Top + (cell.Height - size.Height) / 2, size.Width, size.Height);
            left += size.Width + 2;
        }
        return new Rectangle(left, cell.Top, Math.Max(0, cell.Right - left), cell.Height);
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams parameters = base.CreateParams;
            if (viewOptions != null && BorderStyle.FixedSingle == viewOptions.Style)
            {
                parameters.Style |= 0x800000;
            }
            else if (viewOptions != null && BorderStyle.Fixed3D == viewOptions.Style)
            {
                parameters.ExStyle |= 0x200;
            }
            return parameters;
        }
    }

    /// <summary>
    /// The top rows tell the grid when the rows it shows change.
    /// </summary>
    private sealed class RootNodes : NodeCollection
    {
        private ObjectTree grid;

        public RootNodes(ObjectTree grid) : base(null)
        {
            this.grid = grid;
        }

        public override void UpdateRowCount(int oldCount, int newCount)
        {
            base.UpdateRowCount(oldCount, newCount);
            grid.RowsChanged();
        }

        public override int FieldIndex(string fieldname)
        {
            ColumnHeader2 column = grid.columns[fieldname];
            return column == null ? -1 : column.Order;
        }
    }

    #region The names the grid's callers use
    // The compare form.
    public ColumnCollection a { get { return Columns; } }
    public LayoutSettings b { get { return Header; } }
    public DisplayOptions c { get { return RowOptions; } }
    public ImageList fd_ { get { return Images; } set { Images = value; } }
    public NodeCollection fe_ { get { return Nodes; } }
    public CellPainterBase ff_ { get { return CellPainter; } set { CellPainter = value; } }
    public void x() { BeginUpdate(); }
    public void y() { EndUpdate(); }
    // The column collection and the grid's option classes.
    public ColumnCollection Border { get { return Columns; } }
    public DisplayOptions grid_layout { get { return RowOptions; } }
    public Rectangle client_rect { get { return ClientRectangle; } }
    public void RecreateBorders() { RecreateHandle(); }
    #endregion
}
