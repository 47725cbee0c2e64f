/*
 * Wraps a CheckBox so it can sit on a ToolStrip or StatusStrip, including in the designer, and
 * exposes its Checked state directly.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Design;

[ToolStripItemDesignerAvailability(
	ToolStripItemDesignerAvailability.ToolStrip
	| ToolStripItemDesignerAvailability.StatusStrip
)]
public class CheckBoxHost : ToolStripControlHost {
	public CheckBoxHost() : base(new CheckBox()) { }
	public bool Checked {
		get { return ((CheckBox)this.Control).Checked; }
		set { ((CheckBox)this.Control).Checked = value; }
	}
}
