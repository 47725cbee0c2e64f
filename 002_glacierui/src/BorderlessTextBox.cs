/*
 * A read-only, borderless, multiline text box drawn in a dark system color. Whenever its text
 * changes it copies its parent's background color, and does nothing while it has no parent.
 */
using System.Drawing;
using System.Windows.Forms;

public class BorderlessTextBox : TextBox {
    public BorderlessTextBox() {
        this.BorderStyle = BorderStyle.None;
        this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        this.Multiline = true;
        this.ForeColor = SystemColors.ControlDarkDark;
        this.ReadOnly = true;
        this.TextChanged += new System.EventHandler(this.BorderlessTextBox_TextChanged);
    }

    void BorderlessTextBox_TextChanged(object sender, System.EventArgs e) {
        if (this.Parent == null) return;
        this.BackColor = this.Parent.BackColor;
    }
}
