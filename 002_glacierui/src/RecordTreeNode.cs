public class RecordTreeNode : TreeNode3
{
    public TreeNode2 Record;

    /// <summary>
    /// The record's Name fills the first column, so the record must not be null.
    /// </summary>
    public RecordTreeNode(TreeNode2 record)
        : base(record.Name)
    {
        Record = record;
    }

    // The name another part calls Record by.
    public TreeNode2 Node { get { return Record; } }
}
