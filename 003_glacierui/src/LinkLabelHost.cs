/*
 * Wraps a LinkLabel so it can be placed on a ToolStrip or StatusStrip as a hosted item.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
public class LinkLabelHost : ToolStripControlHost
{
    public LinkLabelHost()
        : base(new LinkLabel())
    {
    }
}
