/*
 * Returns a copy of a rectangle shrunk inward by a padding on each side.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

#nullable disable
internal sealed class RectangleDeflater
{
  public static Rectangle Deflate(Rectangle bounds, Padding padding)
  {
    bounds.X += padding.Left;
    bounds.Y += padding.Top;
    // Nothing clamps the result, so padding larger than the size gives a negative width or height.
    bounds.Width -= padding.Left + padding.Right;
    bounds.Height -= padding.Top + padding.Bottom;
    return bounds;
  }
}
