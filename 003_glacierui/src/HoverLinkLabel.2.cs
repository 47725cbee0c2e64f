/*
 * Link label that turns red while the pointer is over it and blue when it leaves. RaiseClick fires
 * Click from code.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class HoverLinkLabel : LinkLabel
{
	protected override void OnMouseEnter(EventArgs e)
	{
		base.OnMouseEnter(e);
		base.LinkColor = Color.FromArgb(255, 0, 0);
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		base.OnMouseLeave(e);
		base.LinkColor = Color.FromArgb(0, 0, 255);
	}

	public void RaiseClick()
	{
		base.OnClick(new EventArgs());
	}
}
