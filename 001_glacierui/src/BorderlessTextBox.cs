/*
 * Read-only, borderless, multiline text box in a dark system text colour that copies its parent's
 * background each time it gets a parent.
 */
using System;
using System.Windows.Forms;
public class BorderlessTextBox : TextBox
{
    public BorderlessTextBox()
    {
        BorderStyle = BorderStyle.None;
        ReadOnly = true;
        ParentChanged += new EventHandler(this.HandleParentChanged);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        Multiline = true;
        ForeColor = System.Drawing.SystemColors.ControlDarkDark;
    }

    private void HandleParentChanged(object sender, EventArgs e)
    {
        // Removal from a parent leaves the colour unchanged.
        if (Parent != null)
        {
            BackColor = Parent.BackColor;
        }
    }
}
