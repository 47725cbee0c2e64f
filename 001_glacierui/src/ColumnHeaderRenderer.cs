/*
 * Paints a column header row: the empty filler area, each header cell with its caption, and the
 * vertical grid lines between columns. When visual styles are off, each cell or the filler is
 * drawn as a flat button. When visual styles are on, a themed header background is drawn if the
 * current theme defines that element. The methods are virtual, so a subclass can replace any part
 * of the painting.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

#nullable disable
public class ColumnHeaderRenderer
{
    public virtual void DrawHeaderFiller(Graphics dc, Rectangle r)
    {
        if (!Application.RenderWithVisualStyles)
            ControlPaint.DrawButton(dc, r, ButtonState.Flat);
        else if (VisualStyleRenderer.IsElementDefined(VisualStyleElement.Header.Item.Normal))
        {
            var visualStyleRenderer = new VisualStyleRenderer(VisualStyleElement.Header.Item.Normal);
            visualStyleRenderer.DrawBackground(dc, r);
        }
    }

    public virtual void DrawHeader(
      Graphics dc,
      Rectangle cellRect,
      ColumnHeader2 column,
      CellFormat format,
      bool isHot)
    {
        if (!Application.RenderWithVisualStyles)
        {
            // Without visual styles, only the button is drawn; the caption text is not.
            ControlPaint.DrawButton(dc, cellRect, ButtonState.Flat);
        }
        else
        {
            var visualStyleElement = VisualStyleElement.Header.Item.Normal;
            if (isHot)
            {
                visualStyleElement = VisualStyleElement.Header.Item.Hot;
            }
            // If the theme lacks the element, nothing is drawn at all, not even the caption.
            if (VisualStyleRenderer.IsElementDefined(visualStyleElement))
            {
                var visualStyleRenderer = new VisualStyleRenderer(visualStyleElement);
                visualStyleRenderer.DrawBackground(dc, cellRect);
                // A Transparent back colour keeps the themed background visible; any other colour
                // fully covers it.
                if (format.BackColor != Color.Transparent)
                {
                    var solidBrush = new SolidBrush(format.BackColor);
                    dc.FillRectangle(solidBrush, cellRect);
                    solidBrush.Dispose();
                }
                // For example, a 100x20 cell with padding 4 on every side becomes 92x12, offset 4
                // right and 4 down.
                cellRect = RectangleDeflater.Deflate(cellRect, format.Padding);
                Color color = format.ForeColor;
                // EndEllipsis is always added, so a caption too wide for the cell is cut short
                // with an ellipsis.
                var flags = TextFormatFlags.EndEllipsis | format.GetTextFormatFlags();
                TextRenderer.DrawText(dc, column.Caption, column.HeaderFont, cellRect, color, flags);
            }
        }
    }

    public virtual void DrawVerticalGridLines(
      ColumnCollection columns,
      Graphics dc,
      Rectangle r,
      int hScrollOffset)
    {
        foreach (var column in columns.VisibleColumns)
        {
            // The line sits at the column's right edge shifted by the scroll amount; for example,
            // Right 250 with offset 100 gives x = 150, and negative positions are skipped.
            int num = column.DisplayBounds.Right - hScrollOffset;
            if (num >= 0)
                dc.DrawLine(GridPens.LinePen, num, r.Top, num, r.Bottom);
        }
    }
}
