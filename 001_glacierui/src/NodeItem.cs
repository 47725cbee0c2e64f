/// <summary>
/// Wraps a FileNode for TreeNode2, passing its Name to the base constructor and keeping it in
/// Record.
/// </summary>
public class NodeItem : TreeNode2 { public FileNode Record; public NodeItem(FileNode node) : base(node.Name) { this.Record = node; } }
