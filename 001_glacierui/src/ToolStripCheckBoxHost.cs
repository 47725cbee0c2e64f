/*
 * Hosts a CheckBox as a tool strip item for tool strips and status strips, with Checked read and
 * written on the box.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip
  | ToolStripItemDesignerAvailability.StatusStrip)]
public class ToolStripCheckBoxHost: ToolStripControlHost
{
	public ToolStripCheckBoxHost(): base(new CheckBox())
	{
	}
	public bool Checked
	{
		// The cast requires the hosted control to remain a CheckBox.
		get => ((CheckBox) this.Control).Checked;
		set => ((CheckBox) this.Control).Checked = value;
	}
}
