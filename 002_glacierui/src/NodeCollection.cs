using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The rows under one row of an ObjectTree, or its top rows: a list kept through the rows' own
/// sibling links, which also counts the rows it shows (a row and, while it is expanded, the rows
/// below it).
/// </summary>
public class NodeCollection : IEnumerable<TreeNode3>
{
    private TreeNode3 owner;

    private TreeNode3 first;

    private TreeNode3 last;

    private int count;

    private int rowCount;

    private bool indicesValid;

    public NodeCollection(TreeNode3 owner)
    {
        this.owner = owner;
    }

    /// <summary>
    /// The row these rows are under; null for the grid's top rows.
    /// </summary>
    public TreeNode3 OwnerNode
    {
        get { return owner; }
    }

    public int Count
    {
        get { return count; }
    }

    public int VisibleRowCount
    {
        get { return rowCount; }
    }

    public bool IsEmpty()
    {
        return count == 0;
    }

    /// <summary>
    /// Appends the row after the last one.
    /// </summary>
    public void Add(TreeNode3 node)
    {
        node.InsertInto(last, this);
        if (first == null)
        {
            first = node;
        }
        last = node;
        count++;
        indicesValid = false;
    }

    public void Clear()
    {
        while (first != null)
        {
            TreeNode3 node = first;
            first = node.NextSibling;
            node.Detach();
        }
        last = null;
        count = 0;
        indicesValid = false;
    }

    /// <summary>
    /// Gives each row its position in this list, unless the positions are still current.
    /// </summary>
    public void UpdateIndices(bool force)
    {
        if (indicesValid && !force)
        {
            return;
        }
        int index = 0;
        foreach (TreeNode3 node in this)
        {
            node.ListIndex = index++;
        }
        indicesValid = true;
    }

    /// <summary>
    /// A row of this list now shows newCount rows where it showed oldCount.
    /// </summary>
    public virtual void UpdateRowCount(int oldCount, int newCount)
    {
        rowCount += newCount - oldCount;
    }

    /// <summary>
    /// The column of a field name, looked up by the grid that holds the top rows.
    /// </summary>
    public virtual int FieldIndex(string fieldname)
    {
        return owner.GetRootOwner().FieldIndex(fieldname);
    }

    // Raised on the top rows' list around a row's expanding or collapsing.
    public virtual void NodetifyBeforeExpand(TreeNode3 node, bool expanding)
    {
    }

    public virtual void NodetifyAfterExpand(TreeNode3 node, bool expanded)
    {
    }

    public IEnumerator<TreeNode3> GetEnumerator()
    {
        for (TreeNode3 node = first; node != null; node = node.NextSibling)
        {
            yield return node;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    // The name the compare form calls Add by.
    public void c(TreeNode3 node)
    {
        Add(node);
    }
}
