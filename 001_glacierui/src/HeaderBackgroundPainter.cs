/*
 * Draws a header background and a bottom grid line. With visual styles on, the normal or hot
 * themed header item is used. With visual styles off, a flat button is drawn instead.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

#nullable disable
public class HeaderBackgroundPainter
{
  public void DrawHeaderBackground(Graphics graphics, Rectangle bounds, bool isHot)
  {
    if (!Application.RenderWithVisualStyles)
    {
      ControlPaint.DrawButton(graphics, bounds, ButtonState.Flat);
    }
    else
    {
      VisualStyleElement visualStyleElement = VisualStyleElement.Header.Item.Normal;
      if (isHot)
        visualStyleElement = VisualStyleElement.Header.Item.Hot;
      // If the theme does not define the element, no background is drawn.
      if (!VisualStyleRenderer.IsElementDefined(visualStyleElement))
        return;
      VisualStyleRenderer visualStyleRenderer = new VisualStyleRenderer(visualStyleElement);
      visualStyleRenderer.DrawBackground((IDeviceContext) graphics, bounds);
    }
  }

  public void DrawBottomLine(Graphics graphics, Rectangle bounds)
  {
    // Bottom is Y + Height, so the line lies just below the rectangle's last pixel row.
    graphics.DrawLine(GridPens.LinePen, bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom);
  }
}
