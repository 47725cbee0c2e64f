/*
 * Represents one node of a tree whose siblings form a doubly linked list inside a TreeView2 owner;
 * the node's parent is read through that owner, and its children sit in a child TreeView2 that is
 * created on first use. Each node holds an array of field values, expansion and loaded flags, and
 * a count of the rows its descendants take. Linking, unlinking and expanding report a change in
 * row count. That change goes to the owner and then up through every ancestor, so each ancestor's
 * count stays equal to the rows shown beneath it.
 */
using System;
using System.Text;

public class TreeNode3
{
    #region Variables - Fields

    /// <summary>
    /// The collection that holds this node among its siblings; Parent is derived from it, so a node
    /// with no owner also has no parent.
    /// </summary>
    private TreeView2 owner = null;

    private TreeNode3 nextSibling = null;
    private TreeNode3 prevSibling = null;

    /// <summary>
    /// Child collection, left null until the Nodes getter first creates it.
    /// </summary>
    private TreeView2 nodes = null;

    private bool loaded = false;
    private bool expanded = false;

    object tag = null;
    private object[] fields;
    /// <summary>
    /// Rows taken by the visible descendants. It is kept current even while the node is collapsed,
    /// so expanding can report the full count at once.
    /// </summary>
    private int visibleNodeCount;
    private int level = -1, rowIndex = -1;

    #endregion Variables - Fields

    #region Constructor

    public TreeNode3()
    {
        fields = new object[1];
    }

    public TreeNode3(string text)
    {
        fields = new object[] { text };
    }

    public TreeNode3(object[] items)
    {
        SetValues(items);
    }

    #endregion Constructor

    #region Property

    #region public virtual PropertyName

    // Core
    public TreeNode3 Parent
    {
        get { return owner != null ? owner.df_ : null; }
    }

    public TreeNode3 NextSibling
    {
        get { return nextSibling; }
    }

    public TreeNode3 PreviousSibling
    {
        get { return prevSibling; }
    }

    /// <summary>
    /// Gets or sets whether the child nodes have been loaded.
    /// A node whose child collection is not empty counts as loaded.
    /// </summary>
    public bool IsLoaded
    {
        get
        {
            // A child collection that was never created is skipped here, so the explicit loaded
            // flag decides.
            if (nodes != null && !nodes.a())
                return true;
            return loaded;
        }
        set { loaded = value; }
    }

    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    // Virtual
    public virtual TreeView2 Owner
    {
        get { return owner; }
    }

    public virtual TreeView2 Nodes
    {
        get
        {
            if (nodes == null)
                nodes = new TreeView2(this);
            return nodes;
        }
    }

    /// <summary>
    /// Gets or sets whether
    /// the node should be expanded
    /// or collapsed.
    /// </summary>
    public bool IsExpanded
    {
        // The setter compares the raw flag, so a node set to expanded but not loaded still reads
        // as collapsed here.
        get { return expanded && IsLoaded; }
        set
        {
            if (expanded == value)
                return;

            TreeView2 list = GetTree();
            if (list != null)
                list.NodetifyBeforeExpand(this, value);

            // The old count must be taken before the flag flips, because VisibleCount depends on
            // it. For example, with 3 visible descendants, expanding reports 1 to 4 and the parent
            // gains 3 rows.
            int oldCount = VisibleCount;
            expanded = value;
            if (expanded)
                NotifyVisibleCountChanged(1, VisibleCount);
            else
                NotifyVisibleCountChanged(oldCount, 1);

            if (list != null)
                list.NodetifyAfterExpand(this, value);
        }
    }

    #endregion public virtual PropertyName

    public object Tag
    {
        get { return tag; }
        set { tag = value; }
    }

    #endregion Property

    #region Methods - Public

    /// <summary>
    /// Collapses the node.
    /// </summary>
    public void Collapse()
    {
        this.IsExpanded = false;
    }

    /// <summary>
    /// Expands the node.
    /// </summary>
    public void Expand()
    {
        this.IsExpanded = true;
    }

    /// <summary>
    /// Expands the node and all the loaded nodes below it.
    /// </summary>
    public void ExpandAll()
    {
        this.IsExpanded = true;
        // Only loaded children are walked, so an unloaded subtree is not populated by this call.
        if (this.IsLoaded)
            foreach (TreeNode3 node in Nodes)
                node.ExpandAll();
    }

    #endregion Methods - Public

    #region Indexer

    public object this[string fieldname]
    {
        get { return this[Owner.FieldIndex(fieldname)]; }
        set { this[Owner.FieldIndex(fieldname)] = value; }
    }

    public object this[int index]
    {
        get
        {
            // An out-of-range read returns null instead of throwing.
            if (index < 0 || index >= fields.Length)
                return null;
            return fields[index];
        }
        set
        {
            if (index >= 0 && index < 100)
            {
                // Grows the array to index + 1 and keeps existing values. For example, setting
                // index 3 on a one-field node gives four slots, with the old value still at 0.
                if (fields == null || index >= fields.Length)
                {
                    object[] newFields = new object[index + 1];
                    if (fields != null)
                        fields.CopyTo(newFields, 0);
                    fields = newFields;
                }
            }
            this.OnValueChanged(index);
            fields[index] = value;
        }
    }

    #endregion Indexer

    #region Method

    public void SetValues(object[] itemsAll)
    {
        // The values are copied into a new array, so later changes to the caller's array do not
        // reach the node.
        fields = new object[itemsAll.Length];
        itemsAll.CopyTo(fields, 0);
    }
    #endregion Method
    #region Child Methods

    /// <summary>
    /// Gets the number of rows this node takes,
    /// counting its visible descendants when expanded.
    /// </summary>
    public int VisibleCount
    {
        // A collapsed node takes only its own row; an expanded one with 4 visible descendants
        // takes 5.
        get { return expanded ? visibleNodeCount + 1 : 1; }
    }

    /// <summary>
    /// Expands every ancestor of the node.
    /// </summary>
    public void ExpandAncestors()
    {
        TreeNode3 current = Parent;
        while (current != null)
        {
            // Each ancestor's setter raises the tree's before and after expand notifications and
            // updates the row counts above it.
            current.IsExpanded = true;
            current = current.Parent;
        }
    }

    #endregion Child Methods

    #region Other Methods

    /// <summary>
    /// Determines whether all the ancestors
    /// of the node are expanded and attached.
    /// </summary>
    public bool IsVisible()
    {
        TreeNode3 current = Parent;
        while (current != null)
        {
            if (!current.IsExpanded)
                return false;
            if (current.Owner == null)
                return false;
            current = current.Parent;
        }
        // A root node, which has no parent, counts as visible.
        return true;
    }

    public TreeNode3 GetRoot()
    {
        TreeNode3 root = this;
        while (root.Parent != null)
        {
            root = root.Parent;
        }

        return root;
    }

    public TreeView2 GetTree()
    {
        // Null when the root node is not attached to a collection.
        return GetRoot().Owner;
    }

    public string GetPath()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(32);

        TreeNode3 current = this;
        // Each step inserts at the front, so the path reads from the root down. A root at row 0, a
        // child at row 2 and a grandchild at row 1 give "0.2.1".
        while (current != null)
        {
            current.Owner.j(false);

            if (current.Parent != null) // root node has no parent
                builder.Insert(0, "." + current.RowIndex.ToString());
            else
                builder.Insert(0, current.RowIndex.ToString());

            current = current.Parent;
        }
        return builder.ToString();
    }

    #endregion Other Methods

    #region NodeAddPending

    /// <summary>
    /// Links the node into the list right after the given node.
    /// </summary>
    internal void LinkInto(TreeNode3 previous, TreeView2 l)
    {
        // The owner is set before notifying so that the count change can reach the parent through
        // it.
        owner = l;

        TreeNode3 next = null;
        // With no previous node, the new node is linked with no neighbours on either side.
        if (previous != null)
        {
            next = previous.NextSibling;
            previous.nextSibling = this;
        }
        if (next != null)
            next.prevSibling = this;

        prevSibling = previous;
        nextSibling = next;

        NotifyVisibleCountChanged(0, VisibleCount);
    }

    /// <summary>
    /// Links the node into the list right before the given node.
    /// </summary>
    internal void AttachAfter(TreeNode3 next, TreeView2 l)
    {
        owner = l;

        TreeNode3 previous = null;
        // Inserts this node before the given one; with no next node it is linked with no
        // neighbours.
        if (next != null)
        {
            previous = next.PreviousSibling;
            next.prevSibling = this;
            nextSibling = next;
        }
        if (previous != null)
            previous.nextSibling = this;

        prevSibling = previous;

        NotifyVisibleCountChanged(0, VisibleCount);
    }
    #endregion NodeAddPending

    #region HandlerRemove

    internal void Detach()
    {
        TreeNode3 next = NextSibling;
        TreeNode3 prev = PreviousSibling;
        if (next != null)
            next.prevSibling = prev;
        if (prev != null)
            prev.nextSibling = next;

        prevSibling = null;
        nextSibling = null;

        // This notification must run before owner is cleared. Otherwise Parent would be null and
        // the ancestors would keep counting the removed rows.
        NotifyVisibleCountChanged(VisibleCount, 0);
        owner = null;
        rowIndex = -1;
    }

    internal static void SetLoaded(TreeNode3 node, bool value)
    {
        if (node != null)
            node.loaded = value;
    }
    #endregion HandlerRemove

    #region TemplateUpadateHandlerDelegate

    public int Row
    {
        get { return RowIndex; }
    }

    /// <summary>
    /// Gets and sets the row index of the node.
    /// </summary>
    internal int RowIndex
    {
        get
        {
            // A detached node reports -1.
            if (owner == null)
                return -1;
            owner.j(false);
            return rowIndex;
        }
        set { rowIndex = value; }
    }

    private void UpdateVisibleCount(int oldCount, int newCount)
    {
        int before = VisibleCount;
        // The node's own before and after counts are passed upward. A collapsed node stays at 1
        // either way, so the change stops there and does not reach higher ancestors.
        visibleNodeCount += newCount - oldCount;
        NotifyVisibleCountChanged(before, VisibleCount);
    }

    private void NotifyVisibleCountChanged(int oldCount, int newCount)
    {
        if (Owner != null)
            Owner.n(oldCount, newCount);
        if (Parent != null)
            Parent.UpdateVisibleCount(oldCount, newCount);
    }

    private void OnValueChanged(int index)
    {
    }
    #endregion TemplateUpadateHandlerDelegate
}
