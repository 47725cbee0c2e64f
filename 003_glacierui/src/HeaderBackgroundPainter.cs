using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Layout;
using System.Windows.Forms.Design;
using Microsoft.CSharp;
using System.Windows.Forms.VisualStyles;

// Header painter: themed header backgrounds and the bottom border line
// of the header band (drawn with the pen in GridPens.a).
public class HeaderBackgroundPainter
{
    // Paint a single column-header cell background using the Windows themed
    // header element (Normal, or Hot when the cell is hot). Without visual
    // styles a flat button is drawn instead.
    //
    // Args:
    //   graphics: Graphics for the cell.
    //   bounds: cell rectangle.
    //   isHot: whether the cell is "hot" (mouse-over) so the Hot element paints.
    //
    // Returns: none.
    public void DrawHeaderBackground(Graphics graphics, Rectangle bounds, bool isHot) {
        bool v = Application.RenderWithVisualStyles;
        bool b;
        VisualStyleElement ch, cg;
        if (!v) {
            ControlPaint.DrawButton(graphics, bounds, ButtonState.Flat);
            return;
        }
        ch = VisualStyleElement.Header.Item.Normal;
        cg = VisualStyleElement.Header.Item.Hot;
        if (isHot) {
            // Hot replaces Normal outright, and isHot has no effect when visual styles are off.
            ch = cg;
        }
        b = VisualStyleRenderer.IsElementDefined(ch);
        // There is no fallback here, so an undefined element leaves the cell unpainted.
        if (!b) {
            return;
        }
        VisualStyleRenderer vsr = new VisualStyleRenderer(ch);
        vsr.DrawBackground(graphics, bounds);
    }

    // Draw a horizontal line along the bottom edge of the given rectangle.
    //
    // Args:
    //   graphics: Graphics to draw on.
    //   bounds: rectangle whose bottom edge gets the line.
    //
    // Returns: none.
    public void DrawBottomBorder(Graphics graphics, Rectangle bounds) {
        // Rectangle.Bottom and Right are exclusive (Y + Height, X + Width), so the line runs one
        // pixel below the rectangle and reaches one pixel past its right edge.
        graphics.DrawLine(GridPens.a, bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom);
    }
}
