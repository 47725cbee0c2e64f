/*
 * Wraps a new LinkLabel so the designer can place it as an item on tool strips and status strips.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms;

[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip |
        ToolStripItemDesignerAvailability.StatusStrip)]
public class LinkLabelHost : ToolStripControlHost
{
    public LinkLabelHost()
        : base(new LinkLabel() as Control)
    {
        
    }
}
