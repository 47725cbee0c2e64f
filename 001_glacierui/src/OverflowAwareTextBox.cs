/*
 * A tool strip text box that stretches to fill its owner's free width, sharing it evenly among
 * such boxes. E.g. width 500, hidden overflow button, one 50 px button and two boxes, all margins
 * zero: (500 - 50) / 2 = 225 each.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class OverflowAwareTextBox : ToolStripTextBox
{
	public override Size GetPreferredSize( Size constrainingSize )
	{
		// On the overflow menu or a vertical strip, only the default size is used.
		if( IsOnOverflow || Owner . Orientation == Orientation . Vertical )
		{
			Size defaultSize = DefaultSize ;
			return defaultSize ;
		}

		Rectangle displayRectangle = Owner . DisplayRectangle ;
		Int32 num = displayRectangle . Width ;
		if( Owner . OverflowButton . Visible )
		{
			num -= Owner . OverflowButton . Width + Owner . OverflowButton . Margin . Horizontal ;
		}

		Int32 num2 = 0 ;
		foreach( ToolStripItem toolStripItem in Owner . Items )
		{
			if( !toolStripItem . IsOnOverflow )
			{
				if( ( toolStripItem as OverflowAwareTextBox ) == null )
				{
					// Other items on the main row subtract their width and margin.
					num -= toolStripItem . Width + toolStripItem . Margin . Horizontal ;
					continue ;
				}

				num -= toolStripItem . Margin . Horizontal ;
				num2++ ;
			}
		}
		if( num2 > 1 )
		{
			num /= num2 ;
		}
		// Never narrower than the default width, even with little room left.
		if( num < DefaultSize . Width )
		{
			num = DefaultSize . Width ;
		}

		Size size = base . GetPreferredSize( constrainingSize ) ;
		size . Width = num ;
		return size ;
	}

	public void PlaceCaretAtEnd()
	{
		if( string . IsNullOrEmpty( Text ) )
			return ;

		SelectionStart = Text . Length ;
		
		if( Text . Length > 1 )
			SelectionLength = 0 ;
	}
}
