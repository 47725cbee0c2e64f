/*
 * User control that draws a sunken 3D line one system border thick, across its width when
 * Orientation is Horizontal and down its height otherwise.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;

public class DividerLine : UserControl
{
    Orientation Orientation;

    public DividerLine()
    {
        this.ResizeRedraw = true;
        // Not selectable and out of the tab order, so keyboard focus passes over the divider.
        this.SetStyle(ControlStyles.Selectable, false);
        this.TabStop = false;

        // The height matches the system 3D border height, so the control is exactly as tall as the
        // horizontal line it draws.
        Size size = SystemInformation.Border3DSize;
        this.Height = size.Height;
    }

    [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m)
    {
        if (m.Msg == 33 && !DesignMode)
        {
            m.Result = (IntPtr)4;
            return;
        }
        base.WndProc(ref m);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        if (Orientation == System.Windows.Forms.Orientation.Horizontal)
        {
            ControlPaint.DrawBorder3D(e.Graphics,
                new Rectangle(0, 0, this.Width, SystemInformation.Border3DSize.Height),
                Border3DStyle.SunkenOuter, Border3DSide.All);
        }
        else
        {
            ControlPaint.DrawBorder3D(e.Graphics,
                new Rectangle(0, 0, SystemInformation.Border3DSize.Width, this.Height),
                Border3DStyle.SunkenOuter, Border3DSide.All);
        }
    }
}
