/// <summary>
/// A tree view whose top-level nodes are built from the selected account's `k_` names, each keyed
/// by the account's `d` of that name. Child nodes carry `Result` items in their `Tag`, and nodes
/// tagged with `PlaceholderTag` stand in for children with a message. Every key lookup goes through
/// `FindNode`, which loads the top level when the tree is empty, so callers can ask for a key
/// without loading first. Selecting a node reports its top-level node's `Name` through
/// `OnRegionSelected`. Selecting a child also passes the child's `Result` to `OnVaultSelected`.
/// </summary>
internal sealed class FolderTreeView : System.Windows.Forms.TreeView {
    public FolderTreeView.VaultHandler OnVaultSelected;
    public FolderTreeView.RegionHandler OnRegionSelected;
    /// <summary>
    /// Set at construction and overwritten on each selection with the selected top-level node's
    /// `Name`; `RootNode` and `RootItems` read it.
    /// </summary>
    public string RootNodeKey;
    public FolderTreeView(string rootNodeKey) {
        RootNodeKey = rootNodeKey;
        Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        FullRowSelect = true;
        HideSelection = false;
        TabIndex = 0;
        // The order of these `Add` calls fixes the image indexes: 0 for top-level nodes, 1 for
        // `ReplaceItems` children, 2 for `AddPlaceholderNodes`, 3 for `ResetNode` and 4 for
        // `AddItemNode`.
        ImageList = new System.Windows.Forms.ImageList();
        ImageList.Images.Add(glacier_ui.Properties.Resources.ImageCm);
        ImageList.Images.Add(glacier_ui.Properties.Resources.ImageBq);
        ImageList.Images.Add(glacier_ui.Properties.Resources.ImageDs);
        ImageList.Images.Add(glacier_ui.Properties.Resources.ImageDv);
        ImageList.Images.Add(glacier_ui.Properties.Resources.ImageAw);
    }
    private System.Windows.Forms.TreeNode RootNode {
        get {
            return this.FindNode(RootNodeKey);
        }
    }
    private System.Windows.Forms.TreeNode FindNode(string key) {
        this.EnsureLoaded();
        // Searches only the top-level nodes by `Name`; the string indexer yields null when no node
        // has that key.
        return Nodes[key];
    }
    public bool HasSelectedParent {
        get {
            // True only for a selected node below the top level.
            return null != SelectedNode && !(null == SelectedNode.Parent);
        }
    }
    public void LoadNodes() {
        string name;
        System.Windows.Forms.TreeNode node;
        string[] names;
        int index;
        // With no account selected the tree stays empty, so the next `FindNode` call tries to load
        // again.
        if (!NameFormatter.HasSelectedAccount) {
            return;
        }
        try {
            BeginUpdate();
            names = NameFormatter.SelectedAccount.k_;
            for (index = 0; index < names.Length; index++) {
                name = names[index];
                node = new System.Windows.Forms.TreeNode();
                node.SelectedImageIndex = 0;
                Nodes.Add(node);
                node.ImageIndex = 0;
                // The key is derived from the name while `Text` shows the raw name, so lookups
                // must use the derived value.
                node.Name = NameFormatter.SelectedAccount.d(name);
                node.Text = name;
            }
        } catch {
            throw;
        } finally {
            EndUpdate();
        }
        ExpandAll();
    }
    private void EnsureLoaded() {
        // Loads only an empty tree; after `ClearNodes`, the next lookup reloads the top level.
        if (Nodes.Count == 0) {
            this.LoadNodes();
        }
    }
    public void ClearNodes() {
        Nodes.Clear();
    }
    public Result[] RootItems {
        get {
            // Returns an empty array when no top-level node matches `RootNodeKey`. Otherwise it
            // returns the current root's children whose `Tag` is a `Result`, which skips
            // placeholders.
            if (RootNode == null) {
                return new Result[0];
            }
            System.Collections.Generic.List<Result> items = new System.Collections.Generic.List<Result>();
            foreach (System.Windows.Forms.TreeNode node in RootNode.Nodes) {
                if (node.Tag != null) {
                    if (node.Tag is Result) {
                        items.Add(node.Tag as Result);
                    }
                }
            }
            return items.ToArray();
        }
    }
    /// <summary>
    /// Uses the same filter as `RootItems`, but for any top-level key.
    /// </summary>
    public Result[] GetChildItems(string key) {
        System.Windows.Forms.TreeNode parent = this.FindNode(key);
        if (parent == null) {
            return new Result[0];
        }
        System.Collections.Generic.List<Result> items = new System.Collections.Generic.List<Result>();
        foreach (System.Windows.Forms.TreeNode node in parent.Nodes) {
            if (node.Tag == null) {
                continue;
            }
            if (!(node.Tag is Result)) {
                continue;
            }
            items.Add(node.Tag as Result);
        }
        return items.ToArray();
    }
    public bool HasRootChildren() {
        if (RootNode == null) {
            return false;
        }
        // Counts any first child, so a lone placeholder also yields true.
        return !(null == RootNode.FirstNode);
    }
    public void ReplaceItems(string key, Result[] items, string selectedName) {
        Result item;
        System.Windows.Forms.TreeNode node;
        Result[] list;
        int index;
        // Nothing is done once the control is disposed.
        if (this.IsDisposed) {
            return;
        }
        System.Windows.Forms.TreeNode parent = this.FindNode(key);
        try {
            BeginUpdate();
            list = items;
            // Existing children, placeholders included, are dropped before the new items are
            // added.
            parent.Nodes.Clear();
            for (index = 0; index < list.Length; index++) {
                item = list[index];
                node = this.AddNode(parent, item, 1);
                // Each item whose `b` equals `selectedName` becomes selected in turn, so the last
                // match wins. Setting `SelectedNode` runs `OnAfterSelect` and its callbacks.
                if (!(selectedName == ((TaskContext)item).b)) {
                    continue;
                }
                SelectedNode = node;
            }
        } catch {
            throw;
        } finally {
            EndUpdate();
        }
        EndUpdate();
    }
    public System.Windows.Forms.TreeNode AddItemNode(Entry item, string selectedName) {
        // The parent is looked up by the item's `a` value, and the item is shown with image 4.
        System.Windows.Forms.TreeNode parent = this.FindNode(((TaskContext)item).a);
        System.Windows.Forms.TreeNode node = this.AddNode(parent, item, 4);
        bool isSelected = selectedName == ((TaskContext)item).b;
        if (isSelected) {
            SelectedNode = node;
        }
        // Once a real item is present, a leading placeholder is removed so it no longer shows
        // beside the items.
        if (parent.Nodes[0].Tag is PlaceholderTag) {
            parent.Nodes[0].Remove();
        }
        parent.Expand();
        return node;
    }
    private System.Windows.Forms.TreeNode AddNode(System.Windows.Forms.TreeNode parent, Result item, int imageIndex) {
        System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode();
        node.ImageIndex = imageIndex;
        node.SelectedImageIndex = imageIndex;
        parent.Nodes.Add(node);
        node.Tag = item;
        // `Text` and `Name` are both the item's `b`, and `Tag` keeps the item for `GetChildItems`
        // and `OnVaultSelected`.
        node.Text = ((TaskContext)item).b;
        node.Name = ((TaskContext)item).b;
        return node;
    }
    public void AddPlaceholderNodes(string key) {
        System.Windows.Forms.TreeNode placeholder;
        System.Windows.Forms.TreeNode parent = this.FindNode(key);
        System.Windows.Forms.TreeNodeCollection children = parent.Nodes;
        // Replaces all children of the keyed node with a single placeholder using image 2 and a
        // string-table text.
        children.Clear();
        placeholder = new System.Windows.Forms.TreeNode();
        placeholder.Tag = new PlaceholderTag();
        placeholder.SelectedImageIndex = 2;
        placeholder.ImageIndex = 2;
        placeholder.Text = StringTable2.a(15711);
        parent.Nodes.Add(placeholder);
    }
    public void ResetNode(string text, string key) {
        System.Windows.Forms.TreeNode placeholder;
        System.Windows.Forms.TreeNode parent = this.FindNode(key);
        System.Windows.Forms.TreeNodeCollection children = parent.Nodes;
        // Like `AddPlaceholderNodes`, but it uses image 3 with caller text and collapses the
        // parent.
        children.Clear();
        placeholder = new System.Windows.Forms.TreeNode();
        placeholder.Tag = new PlaceholderTag();
        placeholder.SelectedImageIndex = 3;
        placeholder.ImageIndex = 3;
        parent.Collapse();
        parent.Nodes.Add(placeholder);
        placeholder.Text = text;
    }
    protected override void OnAfterSelect(System.Windows.Forms.TreeViewEventArgs e) {
        base.OnAfterSelect(e);
        if (SelectedNode == null) {
            return;
        }
        if (SelectedNode.Tag != null) {
            // Choosing a placeholder clears the selection and returns, so no callback fires for
            // it.
            if (SelectedNode.Tag is PlaceholderTag) {
                SelectedNode = null;
                return;
            }
        }
        // For example, selecting a child of top-level node "x" sets `RootNodeKey` to "x", calls
        // `OnRegionSelected("x")`, then passes the child's `Result` to `OnVaultSelected`. The key
        // is updated before the callbacks so handlers see the new root.
        System.Windows.Forms.TreeNode regionNode = (HasSelectedParent) ? SelectedNode.Parent : SelectedNode;
        RootNodeKey = regionNode.Name;
        if (OnRegionSelected != null) {
            OnRegionSelected.Invoke(RootNodeKey);
        }
        if (HasSelectedParent) {
            if (OnVaultSelected != null) {
                OnVaultSelected.Invoke(SelectedNode.Tag as Result);
            }
        }
    }
    protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e) {
        if (e.Button == System.Windows.Forms.MouseButtons.Right) {
            // A right click selects the node under the pointer before showing the context menu,
            // but only when the point lies inside that node's bounds. Otherwise the method returns
            // early, and `base.OnMouseUp` is skipped too.
            System.Windows.Forms.TreeNode node = GetNodeAt(e.X, e.Y);
            if (node == null) {
                return;
            }
            if (!node.Bounds.Contains(e.X, e.Y)) {
                return;
            }
            SelectedNode = node;
            this.ContextMenuStrip.Show(this, e.X, e.Y);
        }
        base.OnMouseUp(e);
    }
    public delegate void VaultHandler(Result vault);
    public delegate void RegionHandler(string region_code);
}
