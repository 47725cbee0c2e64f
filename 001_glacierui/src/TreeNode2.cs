using System;
using System.Windows.Forms;

/// <summary>
/// Represents a tree node for the tree view control.
/// </summary>
public class TreeNode2 {
  // the parent node collection
  private ConfigLookup _tvnds_parent = null;

  public TreeNode2 Parent { get { return (null != _tvnds_parent?_tvnds_parent.ed_:null); } }
  private TreeNode2 _tvnds_next;
  public TreeNode2 NextSibling { get { return _tvnds_next; } }
  private TreeNode2 _tvnds_prev;
  public TreeNode2 PreviousSibling { get { return _tvnds_prev; } }
  //
  // BROWSE INTERFACE
  //
  private bool _tvnds_checked = false;
  public bool IsVisible { 
    get { 
      do {
        // A node whose child collection exists and for which a() is false reports visible whatever
        // the stored flag says.
        if (null == this._tvnds_children || this._tvnds_children.a() )
          break;
        return true;
      } while(false);
      return _tvnds_checked; 
    } 
    //
    set { this._tvnds_checked = value; } 
  }
  //
  public int Level { get { return _tvnds_height; } set { _tvnds_height = value; } }
  //
  // GET :: get the one direct parent node
  public virtual ConfigLookup Owner { get { return _tvnds_parent; } }
  private ConfigLookup _tvnds_children;
  //
  // GET :: the tree node collection
  // may never return null.
  public virtual ConfigLookup Nodes { get { if (null == _tvnds_children) _tvnds_children = new ConfigLookup(this); return _tvnds_children; } }
  private bool _tvnds_expanded = false;
  //
  // get::set expansion mode
  public bool IsExpanded {
    // Expanded only while visible. The setter below compares against the stored flag, not this
    // getter.
    get { return (this._tvnds_expanded && IsVisible); } 
    set {
      if (this._tvnds_expanded == value)
        return;
      ConfigLookup _tvnds_nodes = this.GetOwnerTree();
      do {
        if (null == _tvnds_nodes)
          break;
        _tvnds_nodes.NodetifyBeforeExpand(this,value);
      } while(false);
      // Take the count before flipping the flag, since VisibleCount reads it. A node with 3
      // visible descendants reports (1,4) when it expands and (4,1) when it collapses.
      int _tvnds_prevcount = this.VisibleCount;
      this._tvnds_expanded = value;
      if (this._tvnds_expanded)
        this.NotifyCountChanged(1,this.VisibleCount);
      else
        this.NotifyCountChanged(_tvnds_prevcount,1);
      // notify after
      if (null != _tvnds_nodes) 
        _tvnds_nodes.NodetifyAfterExpand(this,value);
    }
  }
  public void Collapse() { IsExpanded = false; }
  public void Expand() { IsExpanded = true; }

  // walk down the tree, recursively
  public void ExpandAll() {
    this.IsExpanded = true;
    if (this.IsVisible)
      foreach (TreeNode2 _tvnds_child in this.Nodes) {
        _tvnds_child.ExpandAll();
      }
  }

  #region Views Properties
  // Data Object bound to node content
  private object _tvnds_tag = null;
  public object Tag { 
    get { return this._tvnds_tag; }
    set { this._tvnds_tag = value; }
  }

  // field values of the node
  private object[] _tvnds_data;
  private int _tvnds_height = -1;
  private int _tvnds_index = -1;
  // number of visible descendants while expanded
  private int _tvnds_count;
  #endregion

  public TreeNode2() {
    this._tvnds_data = new object[1];
  }
  public TreeNode2(string name) {
    this._tvnds_data = new object[1] {name};
  }
  public TreeNode2(object[] names) {
    this.SetValues(names);
  }
  #region ITreeNodeData Members
  //-----------------------------------------------------
  // get/set field by fieldname
  public object this[string fieldname]
    { 
    // Needs an owner collection, and a detached node has none.
    get { return this[Owner.FieldIndex(fieldname)]; }
    set { this[Owner.FieldIndex(fieldname)] = value; }
    }
  //-----------------------------------------------------
  // get/set field by fieldindex
  public object this[int index] {
    get {
      do {
        if (index < 0 || index >= _tvnds_data.Length)
          break;
        return _tvnds_data[index];
      } while(false);
      return null;
    }
    set {
      // fill up
      if ( index >= 0 && index < 100 && (null == _tvnds_data || index >= _tvnds_data.Length) ) {
        object[] _tvnds_buffer = new object[index+1];
        do {
          if (null == _tvnds_data)
            break;
          _tvnds_data.CopyTo(_tvnds_buffer,0);
        } while(false);
        // replace datum
        _tvnds_data = _tvnds_buffer;
      }
      this.InvalidateField(index);
      _tvnds_data[index] = value;
    }
  }
  //-----------------------------------------------------
  // write nodedef
  public  void SetValues( object[] names ) {
    this._tvnds_data = new object[names.Length];
    // Copies the elements into a new array, so later edits to the caller's array do not reach the
    // node.
    names.CopyTo(this._tvnds_data,0);
  }
  #endregion
  /// <summary>
  /// Gets the number of visible nodes, i.e. those visible after
  /// a parent node is expanded.
  /// Includes this node.
  /// </summary> 
  public int VisibleCount { get { return (this._tvnds_expanded ? _tvnds_count + 1 : 1) ; } }
  //
  // expands all the way up the tree so that all parent nodes of
  // the specified node are visible.
  public void ExpandAncestors() {
    for ( TreeNode2 n = this.Parent ; null != n ; n = n.Parent )
      n.IsExpanded = true;
  }
  /// <summary>
  /// Gets a value indicating whether the node is visible or is
  /// collapsed under a parent node that is not expanded.
  /// </summary>
  /// <returns>
  /// true if the node is visible; false if the parent
  /// node is not expanded.
  /// </returns>
  public bool IsReachable() {
    for ( TreeNode2 n = this.Parent ; null != n ; n = n.Parent ) {
      // Unreachable if any ancestor is collapsed or has no owner collection.
      if (!n.IsExpanded )
        return false;
      ConfigLookup __tv_controller = n.Owner; 
      if ( null == __tv_controller )
        return false;
    }
    return true;
  }
  /// <summary>
  /// Gets the top tree node in depth of the tree.
  /// </summary>
  public TreeNode2 GetRoot() {
      TreeNode2 tvnd = this;
      while (null != tvnd.Parent )
        tvnd = tvnd.Parent;
      return tvnd;
  }

  /// <summary>
  /// Gets the collection that holds the root node of this node's tree.
  /// </summary>
  public ConfigLookup GetOwnerTree() { return GetRoot().Owner; }

  public int Index { get { return this.Position; } }
  internal int Position { 
    get {
      do { 
        // A detached node reports -1. Otherwise the stored index is read only after the owner's
        // j(false) call.
        if ( null == this._tvnds_parent )
          return -1;
        this._tvnds_parent.j(false);
      } while(false);
      return this._tvnds_index;
    }
    set { this._tvnds_index = value; }
  }
  /// <summary>
  /// Retrieves the display hierarchy path of the node from the root node.
  /// </summary>
  public string ToPath() {
    System.Text.StringBuilder sb = new System.Text.StringBuilder(32);
    {
      // Built from the root down. Positions 0, 2, 1 give "0.\2.\1".
      for ( TreeNode2 tn = this ; null != tn ; tn=tn.Parent ) {
        tn.Owner.j(false);
        if ( null == tn.Parent )
          sb.Insert(0,tn.Position.ToString());
        else
          sb.Insert(0,@".\"+tn.Position.ToString());
      }
    }
    return sb.ToString();
  }

//--------------------------------------------------------
  // insert the node behind reitem
  internal void Attach(TreeNode2 reitem,ConfigLookup source) {
    this._tvnds_parent = source;
    TreeNode2 next = null;
    if (null != reitem) {
      next = reitem.NextSibling;
      reitem._tvnds_next = this;
    }
    if (null != next)
      next._tvnds_prev = this;
    this._tvnds_prev = reitem;
    this._tvnds_next = next;
    // Ancestors gain this node's whole visible subtree. A null reitem leaves the node with no
    // siblings.
    this.NotifyCountChanged(0,this.VisibleCount);
  }
  // insert the node in front of eitem
  internal void Adopt(TreeNode2 eitem,ConfigLookup source) {
    this._tvnds_parent = source;
    TreeNode2 prev = null;
    if (null != eitem) {
      prev = eitem.PreviousSibling;
      eitem._tvnds_prev = this;
      this._tvnds_next = eitem;
    }
    if (null != prev)
      prev._tvnds_next = this;
    this._tvnds_prev = prev;
    this.NotifyCountChanged(0,this.VisibleCount);
  }

  //
  // OWNER OPERATIONS
  //------------------------------------------------------------
  // remove item from the node collection.
  internal void Detach() {
    TreeNode2 next = this.NextSibling;
    TreeNode2 prev = this.PreviousSibling;
    if (null != next)
      next._tvnds_prev = prev;
    if (null != prev)
      prev._tvnds_next = next;
    this._tvnds_prev = null;
    this._tvnds_next = null;
    // Report the removal while Owner and Parent are still set, because NotifyCountChanged walks
    // them. Clearing them first would leave the ancestors' counts too high.
    this.NotifyCountChanged(this.VisibleCount,0);
    this._tvnds_parent = null;
    this._tvnds_index = -1;
  }
  //------------------------------------------------------------
  internal static void SetVisible( TreeNode2 node ,bool value) { if ( null != node ) node._tvnds_checked = value; }

  #region Private Stuff
  // update the count of visible descendants and pass the change on
  void UpdateVisibleCount(int offset,int count) {
    int t = VisibleCount;
    // Shift the descendant count by count-offset. Take the totals before and after so that
    // ancestors get the change to this node's own VisibleCount. While this node is collapsed both
    // totals stay 1, so nothing changes above it.
    this._tvnds_count += count-offset;
    this.NotifyCountChanged(t,this.VisibleCount);
  }
  // walk up the tree
  void NotifyCountChanged(int offset,int count) {
    if (null != Owner) Owner.n(offset,count);
    if (null != Parent)   Parent.UpdateVisibleCount(offset,count);
  }
  private void InvalidateField(int index) {
  }
  #endregion
} // class
