/*
 * Shrinks a rectangle inward by each Padding edge; Rectangle is a struct, so the caller's value is
 * unchanged.
 */
using System.Drawing;
using System.Windows.Forms;

internal sealed class RectanglePadding
{
	public static Rectangle Deflate(Rectangle rect, Padding padding)
	{
		rect.X += padding.Left;
		// Example: X 0, Width 100, Left 5, Right 10 gives X 5, Width 85.
		rect.Width -= padding.Left + padding.Right;
		rect.Y += padding.Top;
		rect.Height -= padding.Top + padding.Bottom;
		return rect;
	}
}
