/*
 * A ToolStrip text box that widens to fill whatever horizontal space its strip leaves free.
 * GetPreferredSize starts from the owner's display width and removes the overflow button when it
 * is visible. It then removes each non-overflowing item's width and margin, but only the margin
 * for boxes of this type. The remainder is split evenly among those boxes and floored at the
 * DefaultSize width. Overflowed boxes and vertical strips get DefaultSize.
 */
using System.Drawing;
using System.Windows.Forms;

public class AutoSizeTextBox : ToolStripTextBox {
    public override Size GetPreferredSize(Size constrainingSize) {
        if (this.IsOnOverflow)
            return this.DefaultSize;

        var f = this.Owner.DisplayRectangle;
        int parentWidth = f.Width;
        if (this.Owner.OverflowButton.Visible)
            parentWidth = parentWidth - this.Owner.OverflowButton.Width - this.Owner.OverflowButton.Margin.Horizontal;
        int filledItemsCount = 0;
        switch (this.Owner.Orientation) {
            case Orientation.Horizontal:
                foreach (ToolStripItem item in this.Owner.Items) {
                    if(!item.IsOnOverflow) {
                        if(item is AutoSizeTextBox) {
                            filledItemsCount++;
                            parentWidth -= item.Margin.Horizontal;
                        }
                        else {
                            parentWidth -= item.Width + item.Margin.Horizontal;
                        }
                    }
                }
                if(filledItemsCount > 1) {
                    // Example: 300 px left with three such boxes gives each 100 px.
                    parentWidth = parentWidth / filledItemsCount;
                }
                if(parentWidth < this.DefaultSize.Width) {
                    parentWidth = this.DefaultSize.Width;
                }
                break;
            case Orientation.Vertical:
                return this.DefaultSize;
        }

        Size result = base.GetPreferredSize(constrainingSize);
        result.Width = parentWidth;
        return result;
    }

    public void MoveCaretToEnd() {
        if (string.IsNullOrEmpty(this.Text)) return;
        if (this.Text.Length > 1) {
            // Places the caret after the last character with nothing selected.
            SelectionStart = this.Text.Length;
            SelectionLength = 0;
        }
    }
}
