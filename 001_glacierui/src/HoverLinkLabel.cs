using System;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// This custom LinkLabel supports MouseEnter and MouseLeave.
/// Use method EmulateClick() to trigger the link.
/// </summary>
public class HoverLinkLabel : LinkLabel
{
    protected override void OnMouseEnter(EventArgs e)
    {
        // The base call runs first so that MouseEnter handlers still fire before the color
        // changes.
        base.OnMouseEnter(e);

        // Mouse is on the control - make it red.
        Color hoverColor;
        hoverColor = Color.FromArgb(255, 0, 0);
        LinkColor = hoverColor;
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        // The color goes back to blue whatever LinkColor was before the hover.
        base.OnMouseLeave(e);

        // Mouse is off the control - revert to blue.
        Color normalColor;
        normalColor = Color.FromArgb(0, 0, 255);
        LinkColor = normalColor;
    }

    /// <summary>
    /// Raises Click through the normal override chain, as a real click would.
    /// </summary>
    public void EmulateClick()
    {
        // Emulate a click.
        OnClick(new EventArgs());
    }
	
	public HoverLinkLabel()
	{
	}
}
