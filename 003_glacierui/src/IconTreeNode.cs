/*
 * Tree node preset with a resource string and image 3, selected or not.
 */
using System.Windows.Forms;

public class IconTreeNode : TreeNode
{
    public IconTreeNode()
    {
        this.Text = StringResources.GetString(0x6AE0);
        this.ImageIndex = 3;
        this.SelectedImageIndex = 3;
    }
}
