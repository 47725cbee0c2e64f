using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// Encapsulates a single node in the tree. Nodes are organized hierarchically.
/// Column values are set and get by the indexer.
/// </summary>
public class TreeNode3
{
    private NodeCollection _owner;

    private TreeNode3 _previous;

    private TreeNode3 _next;

    private NodeCollection _nodes;

    private bool _visible;

    private bool _expanded;

    /// <summary>
    /// Passed from the user to the Node. May be null.
    /// </summary>
    private object _userSpecTag;

    private object[] _columns;

    /// <summary>
    /// Rows contributed by the children. It is kept up to date even while collapsed, so expanding
    /// can report the full count at once.
    /// </summary>
    private int _childRowCount;

    private int _index = -1;

    /// <summary>
    /// Stays -1 while detached. ListIndex refreshes it from the owner before reading.
    /// </summary>
    private int _listIndex = -1;

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNode3"/> class as a root node.
    /// </summary>
    public TreeNode3()
    {
        _columns = new object[1];
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNode3"/> class as a
    /// root node with a value in the first column.
    /// </summary>
    /// <param name="a">The value of the first column.</param>
    public TreeNode3(string a)
    {
        _columns = new object[1];
        _columns[0] = a;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNode3"/> class as a root node
    /// with the specified columns in the position. Indexer has index zero for the first column, etc.
    /// </summary>
    /// <param name="a">The columns.</param>
    public TreeNode3(object[] a)
    {
        LoadValues(a);
    }

    public TreeNode3 Parent
    {
        get
        {
            if (null != _owner)
                return _owner.OwnerNode;
            return null;
        }
    }

    /// <summary>
    /// Returns _previous, the link to the preceding sibling. AttachTo, InsertInto and Detach rewire
    /// this same field.
    /// </summary>
    public TreeNode3 FirstChild
    {
        get
        {
            return _previous;
        }
    }

    public TreeNode3 NextSibling
    {
        get
        {
            return _next;
        }
    }

    public bool IsVisible
    {
        get
        {
            // A node with children always counts as visible. Only a leaf uses the stored flag set
            // by the setter or SetCheckedState.
            if (null == _nodes || _nodes.IsEmpty())
                return _visible;
            return true;
        }
        set
        {
            _visible = value;
        }
    }

    public int Index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }
    }

    public virtual NodeCollection Owner
    {
        get
        {
            return _owner;
        }
    }

    public virtual NodeCollection Nodes
    {
        get
        {
            if (null == _nodes)
                _nodes = new NodeCollection(this);
            return _nodes;
        }
    }

    /// <summary>Sets the expanded state of the node.</summary>
    public bool IsExpanded
    {
        get
        {
            // A leaf whose visible flag is false never reports expanded, even after true was
            // stored.
            return _expanded && IsVisible;
        }
        set
        {
            if (_expanded == value)
                return;

            // Notifications go only through the collection of the topmost node, so a tree whose
            // top is detached expands without them.
            NodeCollection rootOwner = GetRootOwner();
            if (null != rootOwner)
                rootOwner.NodetifyBeforeExpand(this, value);

            // The count must be read before the flag changes, because VisibleRowCount depends on
            // it. Example: with three child rows, expanding reports 1 to 4 and collapsing reports
            // 4 to 1, so ancestors gain or lose three rows.
            int isExpandedOld = VisibleRowCount;

            this._expanded = value;

            if (_expanded)
            {
                IncrementLengthCounting(1, VisibleRowCount);
            }
            else
            {
                IncrementLengthCounting(isExpandedOld, 1);
            }

            if (null != rootOwner)
                rootOwner.NodetifyAfterExpand(this, value);
        }
    }

    /// <summary>Collapses the node.</summary>
    public void Collapse()
    {
        IsExpanded = false;
    }

    /// <summary>Expands the node.</summary>
    public void Expand()
    {
        IsExpanded = true;
    }

    /// <summary>Expands this node and, if it is visible, all nodes below it recursively.</summary>
    public void ExpandAll()
    {
        IsExpanded = true;
        // Recursion stops at leaves whose visible flag is false.
        if (IsVisible)
        {
            foreach (TreeNode3 node in Nodes)
                node.ExpandAll();
        }
    }

    public object Tag
    {
        get
        {
            return _userSpecTag;
        }
        set
        {
            _userSpecTag = value;
        }
    }

    /// <summary>
    /// Sets or retrieves the column value by the field name.
    /// </summary>
    /// <value></value>
    public object this[string fieldname]
    {
        get
        {
            // A field name can only be mapped through the owning collection, so a detached node
            // throws here.
            int index = this.Owner.FieldIndex(fieldname);
            return GetValue(index);
        }

        set
        {
            int index = this.Owner.FieldIndex(fieldname);
            SetValue(index, value);
        }
    }

    /// <summary>
    /// Sets or retrieves the column value by the column number (the name the compare form uses).
    /// </summary>
    public object this[int index]
    {
        get { return GetValue(index); }
        set { SetValue(index, value); }
    }

    /// <summary>
    /// Retrieves the column value by the column number.
    /// </summary>
    public object GetValue(int index)
    {
        // An index out of range reads as null instead of throwing.
        if (index >= 0 && index < _columns.Length)
            return _columns[index];

        return null;
    }

    /// <summary>
    /// Sets the column value by the column number.
    /// </summary>
    public void SetValue(int index, object value)
    {
        // Extend the object array if neccessary
        if (index >= 0 && index < 100)
        {
            // The array grows only for indices 0 to 99; any other index must already fit or the
            // assignment below throws. Example: with one column, SetValue(3, x) leaves four slots,
            // and slots 1 and 2 are null.
            if (null == _columns || index >= _columns.Length)
            {
                object[] new_columns = new object[index + 1];
                if (null != _columns)
                    _columns.CopyTo(new_columns, 0);
                _columns = new_columns;
            }
        }
        UpdateLengthOfString(index);
        _columns[index] = value;
    }

    /// <summary>
    /// Sets the column values of this node by an array of objects.
    /// </summary>
    /// <param name="a">The array of objects.</param>
    /// <remarks>
    /// This function copies the values of the array into the internal
    /// value cache of the node.
    /// </remarks>
    public void LoadValues(object[] a)
    {
        // This is a shallow copy. Later changes to the caller's array do not reach the node, but
        // the referenced objects are shared. A null array throws.
        _columns = new object[a.Length]; // create a new objects cache with the new size
        a.CopyTo(_columns, 0); // and copy the references to the passed objects
    }

    public int VisibleRowCount
    {
        get
        {
            // This uses the raw flag, not IsExpanded. A collapsed node counts as one row; an
            // expanded one adds all its child rows.
            if (_expanded)
                return _childRowCount + 1;
            return 1;
        }
    }

    /// <summary>Expands all nodes along this node up to the root</summary>
    public void ExpandAncestors()
    {
        TreeNode3 aNode = Parent;
        while (null != aNode)
        {
            aNode.IsExpanded = true;
            aNode = aNode.Parent;
        }
    }

    public bool AreAncestorsExpanded()
    {
        TreeNode3 aNode = Parent;
        while (null != aNode)
        {
            if (!aNode.IsExpanded)
                return false;
            // An ancestor without a collection means the chain is detached, which counts as not
            // shown.
            if (null == aNode.Owner)
                return false;
            aNode = aNode.Parent;
        }
        return true;
    }

    public TreeNode3 GetRoot()
    {
        TreeNode3 aNode = this;
        while (null != aNode.Parent)
            aNode = aNode.Parent;
        return aNode;
    }

    public NodeCollection GetRootOwner()
    {
        return GetRoot().Owner;
    }

    public string GetPath()
    {
        StringBuilder path = new StringBuilder(32);
        TreeNode3 aNode = this;
        while (null != aNode)
        {
            // Indices are refreshed at every level, so each node on the way up must have an owner.
            // The topmost index gets no leading separator.
            aNode.Owner.UpdateIndices(false);
            if (null != aNode.Parent)
                path.Insert(0, StringTable2.Get(16448) + aNode.ListIndex.ToString());
            else
                path.Insert(0, aNode.ListIndex.ToString());
            aNode = aNode.Parent;
        }
        return path.ToString();
    }

    /// <summary>
    /// Links this node in front of a, between a and the node a points back to, then adds this
    /// node's rows to the counts.
    /// </summary>
    internal void AttachTo(TreeNode3 a, NodeCollection owner)
    {
        _owner = owner;
        TreeNode3 next = a;
        TreeNode3 previous = null;
        if (null != next)
        {
            previous = a.FirstChild;
            next._previous = this;
        }
        if (null != previous)
            previous._next = this;
        _next = next;
        _previous = previous;
        IncrementLengthCounting(0, VisibleRowCount);
    }

    /// <summary>
    /// Links this node after a, ahead of a's former next sibling, then adds this node's rows.
    /// </summary>
    internal void InsertInto(TreeNode3 a, NodeCollection owner)
    {
        _owner = owner;
        TreeNode3 previous = a;
        TreeNode3 next = null;
        if (null != previous)
        {
            next = previous.NextSibling;
            previous._next = this;
            _previous = previous;
        }
        if (null != next)
            next._previous = this;
        _next = next;
        IncrementLengthCounting(0, VisibleRowCount);
    }

    internal void Detach()
    {
        TreeNode3 previous = FirstChild;
        TreeNode3 next = NextSibling;
        if (null != previous)
            previous._next = next;
        if (null != next)
            next._previous = previous;
        _next = null;
        _previous = null;
        // Rows are removed before _owner is cleared, because Owner and Parent both come from it.
        IncrementLengthCounting(VisibleRowCount, 0);
        _owner = null;
        _listIndex = -1;
    }

    /// <summary>
    /// Sets the leaf flag directly, without notifications or row count updates. A null node is
    /// ignored.
    /// </summary>
    internal static void SetCheckedState(TreeNode3 a, bool state)
    {
        if (null != a)
            a._visible = state;
    }

    public int ListPosition
    {
        get
        {
            return ListIndex;
        }
    }

    internal int ListIndex
    {
        get
        {
            if (null == _owner)
                return -1;
            _owner.UpdateIndices(false);
            return _listIndex;
        }
        set
        {
            _listIndex = value;
        }
    }

    private void UpdateChildCount(int oldCount, int newCount)
    {
        // Only the change in this node's own visible rows travels further up. Example: a collapsed
        // node whose child gains two rows raises _childRowCount by two, but its own count stays 1,
        // so ancestors see no change.
        int visibleOld = VisibleRowCount;
        _childRowCount += newCount - oldCount;
        IncrementLengthCounting(visibleOld, VisibleRowCount);
    }

    private void IncrementLengthCounting(int oldCount, int newCount)
    {
        // Both the owning collection and the node owning that collection are told; Parent then
        // repeats this up the tree.
        if (null != Owner)
            Owner.UpdateRowCount(oldCount, newCount);
        if (null != Parent)
            Parent.UpdateChildCount(oldCount, newCount);
    }

    private void UpdateLengthOfString(int index)
    {
    }
}
