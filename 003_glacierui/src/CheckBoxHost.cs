/*
 * Wraps a CheckBox as a ToolStrip or StatusStrip item and passes the item's Checked property
 * straight through to that hosted check box.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
public class CheckBoxHost : ToolStripControlHost
{
    public CheckBoxHost()
        : base(new CheckBox())
    {
    }

    public bool Checked
    {
        get
        {
            return ((CheckBox)this.Control).Checked;
        }

        set
        {
            ((CheckBox)this.Control).Checked = value;
        }
    }
}
