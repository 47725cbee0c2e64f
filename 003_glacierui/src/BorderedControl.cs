/*
 * Draws a thin sunken 3D separator line that cannot be focused or tabbed to. Outside the designer
 * it also ignores mouse activation. Its height starts at the system 3D border height. OnPaint
 * draws the border across the full width or down the full height, depending on the orientation
 * field.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

public class BorderedControl : UserControl
{
	public BorderedControl()
	{
		this.ResizeRedraw = true;
		this.Height = SystemInformation.Border3DSize.Height;
		base.SetStyle(ControlStyles.Selectable, false);
		this.TabStop = false;
	}

	[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
	protected override void WndProc(ref Message m)
	{
		// Message 33 is answered with result 4, so at run time a mouse click neither activates the
		// control nor reaches it.
		if (m.Msg == 33 && !base.DesignMode)
		{
			m.Result = new IntPtr(4);
			return;
		}
		base.WndProc(ref m);
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		int procRes;
		if (this.orientation != Orientation.Vertical)
		{
			procRes = 0;
		}
		else
		{
			procRes = 1;
		}
		if (procRes == 0)
		{
			ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(0, 0, base.Width, SystemInformation.Border3DSize.Height), Border3DStyle.SunkenOuter, Border3DSide.All);
		}
		else
		{
			ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(0, 0, SystemInformation.Border3DSize.Width, base.Height), Border3DStyle.SunkenOuter, Border3DSide.All);
		}
	}

	private Orientation orientation;
}
