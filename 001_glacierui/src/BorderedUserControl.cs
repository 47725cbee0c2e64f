/*
 * Draws a thin sunken 3D line, one system 3D border thick, that takes neither focus nor
 * activation. The constructor sizes the control to that thickness, WndProc answers mouse
 * activation itself outside the designer, and OnPaint draws the line along the chosen orientation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System . Security . Permissions ;

public class BorderedUserControl : UserControl
{
	public BorderedUserControl()
	{
		// Any size change repaints the whole line rather than only the uncovered strip.
		this . ResizeRedraw = true ;
		
		this . SetStyle( ControlStyles . Selectable , false ) ;

		TabStop = false ;
		
		// The height equals one 3D border, so the horizontal rectangle drawn in OnPaint fills the
		// control exactly.
		Height = SystemInformation . Border3DSize . Height ;
	}

	[ SecurityPermission( System . Security . Permissions . SecurityAction . LinkDemand , Flags = System . Security . Permissions . SecurityPermissionFlag . UnmanagedCode )]
	protected override void WndProc( ref Message m )
	{
		if( m . Msg == ( int ) 0x21 )//WMMOUSEACTIVATE
		{
            if ( !DesignMode )
			{
				// A result of 4 for WM_MOUSEACTIVATE is MA_NOACTIVATEANDEAT: the form is not
				// activated and the click is discarded.
				m . Result = ( IntPtr ) (int) ( 3 + 1 ) ;
				return ;
			}
		}
		
		base . WndProc( ref m ) ;
	}

	private Orientation orientation ;

	protected override void OnPaint( PaintEventArgs e )
	{
		if( orientation == Orientation . Horizontal )
		{
			ControlPaint . DrawBorder3D( e . Graphics
				, new Rectangle( 0 , 0 , Width , SystemInformation . Border3DSize . Height )
				, Border3DStyle . SunkenOuter
				, Border3DSide . All
			) ;
			return ;
		}

		ControlPaint . DrawBorder3D( e . Graphics
			, new Rectangle( 0 , 0 , SystemInformation . Border3DSize . Width , Height )
			, Border3DStyle . SunkenOuter
			, Border3DSide . All
		) ;
	}
}
