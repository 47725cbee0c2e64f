public class ItemNode : TreeNode3 {
    public TreeNode2 item;

    /// <summary>
    /// The item's name becomes the node's first value.
    /// </summary>
    public ItemNode(TreeNode2 a) : base(a.Name) { this.item = a; }
}
