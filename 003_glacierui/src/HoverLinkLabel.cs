/*
 * Link label that turns red while the mouse is over it and blue after it leaves, and lets code
 * fire its Click handlers directly.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class HoverLinkLabel : LinkLabel
{
    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);
        this.LinkColor = Color.FromArgb(255, 0, 0);
    }
    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        this.LinkColor = Color.FromArgb(0, 0, 255);
    }
    public void RaiseClick()
    {
        base.OnClick(new EventArgs());
    }
}
