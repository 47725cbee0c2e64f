/*
 * Link label that turns red while the pointer is over it and blue after it leaves, and lets code
 * raise its Click event directly.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class ActionHost : LinkLabel
{
    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);
        LinkColor = Color.FromArgb(255, 0, 0);
    }
    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        LinkColor = Color.FromArgb(0, 0, 255);
    }
    public void RaiseClick()
    {
        base.OnClick(new EventArgs());
    }
}
