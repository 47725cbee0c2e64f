/*
 * Borderless, read-only multiline text box in a muted colour that reads like a label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class FlatTextBox : TextBox
{
	public FlatTextBox()
	{
		this.BorderStyle = BorderStyle.None;
		this.ForeColor = SystemColors.ControlDarkDark;
		this.Multiline = true;
		this.ReadOnly = true;
		this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		this.TextChanged += this.MatchParentBackColor;
	}

	private void MatchParentBackColor(object sender, EventArgs e)
	{
		int procRes;
		// On each text change it copies its parent's background colour; without a parent,
		// BackColor is left unchanged.
		if (base.Parent != null)
		{
			procRes = 0;
		}
		else
		{
			procRes = 1;
		}
		if (procRes == 0)
		{
			base.BackColor = base.Parent.BackColor;
		}
	}
}
