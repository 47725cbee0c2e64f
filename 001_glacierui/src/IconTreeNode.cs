/*
 * Tree node whose normal and selected image index both start at 3.
 */
using System.Windows.Forms;

public class IconTreeNode : TreeNode {

    public IconTreeNode() : base(StringTable.a(28139)) {
		ImageIndex = 3;
		SelectedImageIndex = 3;
	}
}
