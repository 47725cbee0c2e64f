using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Paints one cell of a grid: its back colour, then its value as text within the format's padding.
/// Painters for particular columns derive from it.
/// </summary>
public class CellPainterBase
{
    protected DataGrid grid;

    public CellPainterBase(DataGrid grid)
    {
        this.grid = grid;
    }

    /// <summary>
    /// A null value paints only the back colour.
    /// </summary>
    public virtual void PaintCell(Graphics dc, Rectangle cellRect, TreeNode3 node, ColumnHeader2 column, CellFormat format, object data)
    {
        if (format.BackColor != Color.Transparent)
        {
            using (SolidBrush brush = new SolidBrush(format.BackColor))
            {
                dc.FillRectangle(brush, cellRect);
            }
        }
        if (data == null)
        {
            return;
        }
        Rectangle textRect = RectangleDeflater.Deflate(cellRect, format.Padding);
        TextRenderer.DrawText(dc, data.ToString(), grid.Font, textRect, format.ForeColor, TextFormatFlags.EndEllipsis | format.GetTextFormatFlags());
    }
}
