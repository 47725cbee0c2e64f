/*
 * A tree node that starts with fixed text and image index 3.
 */
using System.Windows.Forms;

public class TreeEntryNode : TreeNode
{
	public TreeEntryNode()
		: base()
	{
		this.Text = StringTable2.a(25474);
		this.ImageIndex = 3;
		this.SelectedImageIndex = 3;
	}
}
