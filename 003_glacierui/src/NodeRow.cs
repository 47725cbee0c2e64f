/// <summary>
/// Grid row for a TreeNode2, captioned with its Segment, that lets painters reach the node.
/// </summary>
public class NodeRow : TreeNode3
{
    public TreeNode2 Node;

    public NodeRow(TreeNode2 node)
        : base(node.Segment)
    {
        Node = node;
    }
}
