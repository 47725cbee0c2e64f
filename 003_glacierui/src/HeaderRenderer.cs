/*
 * Paints a grid's header band: the filler area beside the headers, each header cell, and a
 * vertical separator for every visible column. With visual styles off, the filler and cell paths
 * draw only a flat button, and a cell gets no caption. When the themed header element is
 * undefined, the filler and cell draw nothing at all. Cell captions are drawn inside the cell
 * rectangle after RectangleHelper.ApplyPadding shrinks it.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

public class HeaderRenderer
{
    // Paint the header filler (the empty area next to the column headers).
    // Mirrors a regular header cell's Normal-style background draw so the filler
    // visually extends the column header instead of leaving a flat rectangle.
    //
    // Args:
    //   dc: Graphics the filler is painted onto.
    //   r: rectangle for the filler area.
    //
    // Returns: none.
    public virtual void DrawHeaderFiller(Graphics dc, Rectangle r) {
        bool v = Application.RenderWithVisualStyles;
        bool b;
        VisualStyleElement ch;
        if (!v) {
            ControlPaint.DrawButton(dc, r, ButtonState.Flat);
            return;
        }
        ch = VisualStyleElement.Header.Item.Normal;
        b = VisualStyleRenderer.IsElementDefined(ch);
        if (!b) {
            return;
        }
        VisualStyleRenderer vsr = new VisualStyleRenderer(ch);
        vsr.DrawBackground(dc, r);
    }
    public virtual void DrawHeader(Graphics dc, Rectangle cellRect, ColumnHeader2 column, CellFormat format, bool isHot) {
        bool render = Application.RenderWithVisualStyles;
        if (!render) {
            ControlPaint.DrawButton(dc, cellRect, ButtonState.Flat);
            return;
        }
        VisualStyleElement element = VisualStyleElement.Header.Item.Normal;
        if (isHot) {
            element = VisualStyleElement.Header.Item.Hot;
        }
        bool defined = VisualStyleRenderer.IsElementDefined(element);
        if (defined) {
            VisualStyleRenderer renderer = new VisualStyleRenderer(element);
            renderer.DrawBackground(dc, cellRect);
            // A fill colour other than Transparent is painted over the themed background, so it
            // covers the whole cell before the caption is drawn on top.
            if (format.d != Color.Transparent) {
                SolidBrush brush = new SolidBrush(format.d);
                dc.FillRectangle(brush, cellRect);
                brush.Dispose();
            }
            // Padding shrinks only the text area; for example, a 100x20 cell at (0,0) with padding
            // 4 on every side leaves a 92x12 text rectangle at (4,4).
            cellRect = RectangleHelper.ApplyPadding(cellRect, format.dk_);
            Color c = format.c;
            TextFormatFlags flags = TextFormatFlags.EndEllipsis | format.a();
            TextRenderer.DrawText(dc, column.Caption, column.Font, cellRect, c, flags);
        }
    }

    public virtual void DrawVerticalGridLines(ColumnCollection columns, Graphics dc, Rectangle r, int hScrollOffset) {
        ColumnHeader2[] visible = columns.VisibleColumns;
        int e = 0;
        while (e < visible.Length) {
            ColumnHeader2 column = visible[e];
            Rectangle cr = column.Bounds2;
            // Subtracting the horizontal scroll offset moves the column's right edge into view
            // coordinates; for example, Right 250 with offset 100 puts the line at x 150.
            int ah = cr.Right - hScrollOffset;
            // Columns whose right edge is scrolled past the left side get a negative x and are
            // skipped.
            if (ah < 0) {
                e++;
                continue;
            }
            dc.DrawLine(GridPens.a, ah, r.Top, ah, r.Bottom);
            e++;
        }
    }
}
