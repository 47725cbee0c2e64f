/*
 * A ToolStrip text box that, while shown on a horizontal strip, stretches to fill the width the
 * other items leave and shares it evenly with any other such boxes.
 */
using System.Drawing;
using System.Windows.Forms;

public class OverflowTextBox : ToolStripTextBox
{
    public override Size GetPreferredSize(Size constrainingSize)
    {
        // On the overflow menu or a vertical strip, the default size is used.
        if (!IsOnOverflow)
        {
            Orientation orientation = this.Owner.Orientation;
            if (orientation == Orientation.Vertical)
            {
                return this.DefaultSize;
            }
            // Example: the strip is 500 wide, the overflow button is hidden, one button is 80 wide
            // with margin 2, and two of these boxes each have margin 2. That gives 500-82-4=414,
            // which is halved to 207.
            Rectangle rectangle = Owner.DisplayRectangle;
            int Width = rectangle.Width;
            if (this.Owner.OverflowButton.Visible)
            {
                Width -= this.Owner.OverflowButton.Width + this.Owner.OverflowButton.Margin.Horizontal;
            }
            int itemCount = 0;
            foreach (ToolStripItem item in this.Owner.Items)
            {
                if (!item.IsOnOverflow)
                {
                    if (item is OverflowTextBox)
                    {
                        itemCount ++;
                        Width -= item.Margin.Horizontal;
                        continue;
                    }
                    Width -= item.Width + item.Margin.Horizontal;
                }
                
            }
            if (itemCount > 1)
            {
                Width /= itemCount;
            }
            // The box is never narrower than its default width, even when the strip is full.
            if (Width < DefaultSize.Width)
            {
                Width = DefaultSize.Width;
            }
            Size size = base.GetPreferredSize(constrainingSize);
            size.Width = Width;
            return size;
        }
        return DefaultSize;
    }
    public void PlaceCursorAtEnd()
    {
        if (!string.IsNullOrEmpty(Text))
        {
            // Text of one character leaves the caret where it is.
            if (Text.Length > 1)
            {
                SelectionStart = Text.Length;
                SelectionLength = 0;
            }
        }
    }
}
