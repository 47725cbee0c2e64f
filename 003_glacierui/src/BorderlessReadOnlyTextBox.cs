/*
 * Borderless read-only multiline text box that copies its parent's background color when attached,
 * so it reads like a label.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class BorderlessReadOnlyTextBox : TextBox
{
    public BorderlessReadOnlyTextBox()
    {
        this.BorderStyle = BorderStyle.None;
        this.ReadOnly = true;
        this.Multiline = true;
        this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        // Copied only on parent change; later parent BackColor changes are not followed.
        this.ParentChanged += new EventHandler(OnParentChangedHandler);
        this.ForeColor = SystemColors.ControlDarkDark;
    }
    private void OnParentChangedHandler(object sender, EventArgs e)
    {
        if (this.Parent != null)
        {
            this.BackColor = this.Parent.BackColor;
        }
    }
}
