/*
 * Presents a minimum-size filter as a number box plus a unit list in one panel, and converts that
 * pair to and from a byte count held as a decimal string in Pattern. Reading Pattern multiplies
 * the number by the chosen unit. Writing it picks the largest unit the count reaches and divides.
 * Edits to the number raise FilterChanged, and key releases in either control are passed on
 * through KeyUp.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

public class SizeFilter : FilterBase
{
	public event EventHandler FilterChanged;
	public event KeyEventHandler KeyUp;
	private NumericUpDown sizeBox;
	private ComboBox unitBox;
	private Panel panel;

	public bool FilterIsReady
	{
		get { return !String.IsNullOrEmpty( sizeBox.Text ); }
	}

	public string Name
	{
		get { return "Size at least"; }
	}

	public string Hint
	{
		get { return "Blob services inherently don't retrieve empty directories."; }
	}

	public string Pattern
	{
		get
		{
			long z = 0;
			// The index follows the item order set in the constructor, Bytes through TB; for
			// example, 3 with index 2 (MB) gives 3 * 1048576 = 3145728.
			switch( unitBox.SelectedIndex )
			{
			case 0:
				z = (long)sizeBox.Value;
				break;
			case 1:
				z = (long)sizeBox.Value * 1024;
				break;
			case 2:
				z = (long)sizeBox.Value * 1024 * 1024;
				break;
			case 3:
				z = (long)sizeBox.Value * 1024 * 1024 * 1024;
				break;
			case 4:
				z = (long)sizeBox.Value * 1024L * 1024 * 1024 * 1024;
				break;
			// An index outside 0 to 4 is logged, and the pattern falls back to "0".
			default:
				Logger.Instance.Error( "Missing choice" );
				break;
			}
			return z.ToString();
		}
		set
		{
			long z = long.Parse( value );
			// Each branch picks the largest unit not above z and divides by it, dropping any
			// remainder: 1536 becomes 1 KB, which reads back as 1024.
			if( z < 1024 )
			{
				sizeBox.Value = z;
				unitBox.SelectedIndex = 0;
			}
			else if( z < 1024 * 1024 )
			{
				sizeBox.Value = z / 1024;
				unitBox.SelectedIndex = 1;
			}
			else if( z < ( 1024 * 1024 ) * 1024 )
			{
				sizeBox.Value = z / ( 1024 * 1024 );
				unitBox.SelectedIndex = 2;
			}
			else if( z < ( (long)1024 * 1024 * 1024 ) * 1024 )
			{
				sizeBox.Value = z / ( (long)1024 * 1024 * 1024 );
				unitBox.SelectedIndex = 3;
			}
			else
			{
				sizeBox.Value = z / ( ( (long)1024 * 1024 * 1024 ) * 1024 );
				unitBox.SelectedIndex = 4;
			}
		}
	}

	public Control Control
	{
		get { return panel; }
	}

	public SizeFilter()
	{
		sizeBox = new NumericUpDown();
		unitBox = new ComboBox();
		panel = new Panel();
		unitBox.DropDownStyle = ComboBoxStyle.DropDownList;
		unitBox.Items.AddRange( new object[] { "Bytes", "KB", "MB", "GB", "TB" } );
		unitBox.SelectedIndex = 0;
		sizeBox.Width = 140;
		sizeBox.Location = new System.Drawing.Point( 0, 0 );
		unitBox.Width = 120;
		unitBox.Left = sizeBox.Right + 20;
		panel.Controls.AddRange( new Control[] { sizeBox, unitBox } );
		sizeBox.Minimum = 0;
		sizeBox.Maximum = 8388607;
		sizeBox.TextChanged += new EventHandler( OnTextChanged );
		panel.Padding = new Padding( 0 );
		panel.Margin = new Padding( 0 );
		// Both child controls forward key releases, with the child itself as sender.
		foreach( Control X in panel.Controls ) X.KeyUp += new KeyEventHandler( OnKeyUp );
	}

	private void OnTextChanged( object sender, EventArgs e )
	{
		EventHandler handler = FilterChanged;
		if( handler == null ) return;
		// Listeners get this filter as sender and null event data.
		handler( this, null );
	}

	private void OnKeyUp( object sender, KeyEventArgs e )
	{
		KeyEventHandler handler = KeyUp;
		if( handler == null ) return;
		handler( sender, e );
	}
}
