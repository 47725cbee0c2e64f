/*
 * Returns the rectangle moved by the left and top padding and shrunk by each side's padding; very
 * large padding can give a negative size.
 */
using System.Drawing;
using System.Windows.Forms;

internal sealed class RectangleHelper
{
    public static Rectangle ApplyPadding(Rectangle rectangle, Padding padding) {
        rectangle.X += padding.Left;
        rectangle.Y += padding.Top;
        rectangle.Width -= padding.Left + padding.Right;
        rectangle.Height -= padding.Top + padding.Bottom;
        return rectangle;
    }
}
