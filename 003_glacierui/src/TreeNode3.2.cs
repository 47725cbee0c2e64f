/*
 * Tree node kept in a doubly linked sibling list inside a TreeView2 collection, with an array of
 * column values and an expanded flag. Each node tracks childrenSize, the number of rows shown
 * beneath it; SubtreeSize is childrenSize + 1 when expanded and 1 otherwise. Every link, unlink or
 * expansion change calls PropagateSizeChange with the old and new sizes. That reports to the
 * owning TreeView2 and up through the parent's AdjustSubtreeSize, keeping ancestor counts
 * consistent. Parent comes from the owner collection's OwnerNode, and indices are cached and
 * refreshed through the owner.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Represents a node in a TreeView control.
/// </summary>

public class TreeNode3 {
    /// <summary>
    /// A node with no owner collection has no parent.
    /// </summary>
    public TreeNode3 Parent { get { if (owner != null) return owner.OwnerNode; return null; } }

    public TreeNode3 NextSibling { get { return next; } }
    public TreeNode3 PreviousSibling { get { return previous; } }

    /// <summary>
    /// A node whose child collection is non-empty is always visible, so the stored flag only
    /// matters for nodes without children.
    /// </summary>
    public bool IsVisible { get { TreeView2 v = nodes; if (v != null && !v.IsEmpty()) return true; return visible; } set { visible = value; } }
    private TreeView2 owner;

    private TreeNode3 next;
    private TreeNode3 previous;
    private TreeView2 nodes;
    private bool visible;
    private bool expanded;

    public int Position { get { return position; } set { position = value; } }
    private int position = -1;

    public virtual TreeView2 Owner { get { return owner; } }

    /// <summary>
    /// The child collection is created on first access, with this node as its owner node.
    /// </summary>
    public virtual TreeView2 Nodes {
        get {
            if (nodes == null) nodes = new TreeView2(this);
            return nodes;
        }
    }

    /// <summary>Gets a value indicating whether the tree node is in the expanded state.</summary>
    /// <value>true if the tree node is in the expanded state; otherwise, false.</value>
    public bool IsExpanded {
        get {
            // The stored flag counts only while IsVisible is true, so an invisible leaf always
            // reads as collapsed.
            return expanded && IsVisible;
        }
        set {
            // Returning early means the before and after notifications fire only on a real change.
            if (expanded == value) return;
            TreeView2 v = GetRootOwner();
            if (v != null) v.NodetifyBeforeExpand(this, value);
            // The size is captured before the flag flips. For example, with childrenSize 3,
            // expanding reports 1→4 and collapsing reports 4→1.
            int size = SubtreeSize;
            if (expanded = value) { PropagateSizeChange(1, SubtreeSize); }
            else PropagateSizeChange(size, 1);
            if (v != null) v.NodetifyAfterExpand(this, value);
        }
    }

    public void Collapse() { IsExpanded = false; }
    public void Expand() { IsExpanded = true; }
    public void ExpandChildren() {
        IsExpanded = true;
        // Children are recursed into only when this node is visible.
        if (IsVisible) { foreach (TreeNode3 t in Nodes) { t.ExpandChildren(); } }
    }

    /// <summary>Sets or retrieves a tree node's associated object.</summary>
    /// <value>An <see cref="T:System.Object" /> representing the tree node's associated object.</value>
    public object Tag { get { return tag; } set { tag = value; } }
    private object tag;

    private object[] values;

    public object this[string fieldname] {
        // Requires Owner to be set, because the field name is resolved through it.
        get { return this[Owner.FieldIndex(fieldname)]; }
        set { this[Owner.FieldIndex(fieldname)] = value; }
    }

    public object this[int index] {
        get {
            // Indexes outside the array return null rather than throwing.
            if ((0) > index || index >= values.Length) return null;
            return values[index];
        }
        set {
            object[] tmp = values;
            // The array grows to index + 1 only for indexes 0 to 99, copying the old values. For
            // example, length 1 with index 4 gives an array of 5 with the old value at slot 0.
            if (index >= 0 && index < 100) {
                if (values == null) tmp = new object[index + 1];
                else if (index >= values.Length) {
                    tmp = new object[index + 1]; values.CopyTo(tmp, 0);
                }
                values = tmp;
            }
            OnValueChanging(index); values[index] = value;
        }
    }
    public void SetValues(object[] a) {
        // Copies the values, so later changes to the caller's array do not reach the node.
        values = new object[a.Length]; a.CopyTo(values, 0);
    }

    public int SubtreeSize {
        get {
            if (expanded) return childrenSize + 1;
            return 1;
        }
    }
    private int cachedIndex = -1;
    /// <summary>
    /// Rows below this node, kept up to date only through AdjustSubtreeSize.
    /// </summary>
    private int childrenSize;

    public void ExpandAncestors() {
        for (TreeNode3 p = Parent; p != null; p = p.Parent) p.IsExpanded = true;
    }
    public bool AreAncestorsExpanded() {
        for (TreeNode3 p = Parent; p != null; p = p.Parent) {
            if (!p.IsExpanded) return false;
            // Also fails when any ancestor, including the root, has no owner collection.
            if (p.Owner == null) return false;
        }
        return true;
    }

    public TreeNode3() {
        values = new object[1];
    }

    public TreeNode3(string a) {
        TreeNode3 v = this;
        object[] t = new object[1]; t[0] = a;
        v.values = t;
    }

    public TreeNode3(object[] a) { SetValues(a); }

    public TreeNode3 GetRoot() {
        TreeNode3 p;
        for (p = this; p.Parent != null; p = p.Parent) {}
        return p;
    }

    public TreeView2 GetRootOwner() { return GetRoot().Owner; }

    /// <summary>
    /// Builds the path from root to this node out of owner indices joined by StringTable entry
    /// 1334, refreshing each level's indices first.
    /// </summary>
    public string GetPath() {
        StringBuilder t = new StringBuilder(32);
        for (TreeNode3 p = this; p != null; p = p.Parent) {
            TreeView2 o = p.Owner;
            if (o != null) o.RefreshIndices(false);
            if (p.Parent != null) t.Insert(0, StringTable.Get(1334) + p.OwnerIndex.ToString());
            else t.Insert(0, p.OwnerIndex.ToString());
        }
        return t.ToString();
    }
    /// <summary>
    /// Inserts this node after a in collection v; a null a means nothing comes before it. The
    /// node's size is then added to the counts (0→SubtreeSize).
    /// </summary>
    internal void LinkSibling(TreeNode3 a, TreeView2 v) {
        owner = v;
        TreeNode3 o = a;
        TreeNode3 n = null;
        if (o != null) { n = o.NextSibling; o.next = this; }
        if (n != null) n.previous = this;
        previous = o;
        next = n;
        this.PropagateSizeChange(0, SubtreeSize);
    }
    /// <summary>
    /// Inserts this node before a in collection v, then adds its size to the counts.
    /// </summary>
    internal void AttachTo(TreeNode3 a, TreeView2 v) {
        owner = v;
        TreeNode3 n = null;
        if (a != null) {
            n = a.PreviousSibling; a.previous = this;
            next = a;
        }
        if (n != null) n.next = this;
        previous = n;
        this.PropagateSizeChange(0, SubtreeSize);
    }

    internal void Detach() {
        TreeNode3 p = NextSibling, o = PreviousSibling;
        if (p != null) p.previous = o;
        if (o != null) o.next = p;
        previous = null;
        next = null;
        // Must run while owner is still set, because PropagateSizeChange reaches Owner and Parent
        // through it.
        this.PropagateSizeChange(SubtreeSize, 0);
        owner = null; cachedIndex = -1;
    }

    internal static void SetVisible(TreeNode3 a, bool v) { if (a != null) a.visible = v; }

    /// <summary>
    /// Gets the zero-based index of the tree node within the collection that contains it.
    /// </summary>
    public int Index { get { return OwnerIndex; } }

    internal int OwnerIndex {
        get {
            // Unowned nodes report -1; otherwise the owner refreshes indices before the cache is
            // read.
            TreeView2 v = owner; if (v == null) return -1;
            owner.RefreshIndices(false);
            return cachedIndex;
        }
        set {
            cachedIndex = value;
        }
    }
    /// <summary>
    /// Changes childrenSize by the delta, then reports this node's own size change. For example, an
    /// expanded node with childrenSize 2 that gains a 3-row child reports 3→6, while a collapsed
    /// node reports 1→1.
    /// </summary>
    private void AdjustSubtreeSize(int a, int v) {
        int t = SubtreeSize;
        childrenSize += v - a;
        PropagateSizeChange(t, SubtreeSize);
    }
    private void PropagateSizeChange(int a, int v) {
        // The owning collection is told first, then the parent's subtree count is updated.
        if (Owner != null) Owner.AdjustSize(a, v);
        if (Parent != null) Parent.AdjustSubtreeSize(a, v);
    }
    /// <summary>
    /// Called just before a value is stored, and has no effect here.
    /// </summary>
    private void OnValueChanging(int a) {
    }
}
