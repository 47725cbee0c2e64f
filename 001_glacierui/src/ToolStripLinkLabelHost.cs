/*
 * Hosts a LinkLabel as an item the designer offers on tool strips and status strips.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip
  | ToolStripItemDesignerAvailability.StatusStrip)]
public class ToolStripLinkLabelHost: ToolStripControlHost
{
	public ToolStripLinkLabelHost(): base(new LinkLabel())
	{
	}
}
