/*
 * Tool strip text box that stretches into whatever width the other visible items leave on a
 * horizontal strip. It shares that width equally with any other boxes of this type. On the
 * overflow menu or a vertical strip it keeps its default size.
 */
using System.Drawing;
using System.Windows.Forms;

public class OverflowAwareTextBox : ToolStripTextBox
{
	public override Size GetPreferredSize(Size constrainingSize)
	{
		if (base.IsOnOverflow || this.Owner.Orientation == Orientation.Vertical)
		{
			return this.DefaultSize;
		}
		Rectangle displayRectangle = this.Owner.DisplayRectangle;
		int width = displayRectangle.Width;
		if (this.Owner.OverflowButton.Visible)
		{
			width = width - this.Owner.OverflowButton.Width - this.Owner.OverflowButton.Margin.Horizontal;
		}
		int stretchCount = 0;
		foreach (ToolStripItem toolStripItem in this.Owner.Items)
		{
			if (toolStripItem.IsOnOverflow)
			{
				continue;
			}
			if (toolStripItem is OverflowAwareTextBox)
			{
				width -= toolStripItem.Margin.Horizontal;
				stretchCount++;
			}
			else
			{
				width = width - toolStripItem.Width - toolStripItem.Margin.Horizontal;
			}
		}
		// For example, 400 px left over with two stretching boxes gives each box 200 px. The
		// result never drops below the default width.
		if (stretchCount > 1)
		{
			width /= stretchCount;
		}
		if (width < this.DefaultSize.Width)
		{
			width = this.DefaultSize.Width;
		}
		Size preferredSize = base.GetPreferredSize(constrainingSize);
		preferredSize.Width = width;
		return preferredSize;
	}

	public void PlaceCaretAtEnd()
	{
		if (string.IsNullOrEmpty(this.Text))
		{
			return;
		}
		if (this.Text.Length > 1)
		{
			this.SelectionStart = this.Text.Length;
			this.SelectionLength = 0;
		}
	}
}
