using System;
using System.Collections.Generic;
using System.Windows.Forms;

using glacier_ui.Properties;

class VaultTreeView : TreeView
{
    /// <summary>
    /// Raised from OnAfterSelect only when a child node is selected, with that node's Tag as a
    /// PageModel.
    /// </summary>
    public VaultSelectedHandler VaultSelected;
    /// <summary>
    /// Raised on every accepted selection with the Name of the selected node's top-level node.
    /// </summary>
    public RegionSelectedHandler RegionSelected;
    /// <summary>
    /// The Name of the current top-level node, which CurrentNode, CurrentItems and HasChildren
    /// resolve through FindNode.
    /// </summary>
    public string CurrentKey;
    public VaultTreeView(string prev_selected_region_code)
    {
        // Seeding the key lets CurrentNode resolve to the earlier selection once the nodes load.
        CurrentKey = prev_selected_region_code;
        Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        FullRowSelect = true;
        HideSelection = false;
        TabIndex = 0;
        ImageList = new ImageList();
        ImageList.Images.Add(Resources.Image79);
        ImageList.Images.Add(Resources.Image62);
        ImageList.Images.Add(Resources.Image111);
        ImageList.Images.Add(Resources.Image114);
        ImageList.Images.Add(Resources.Image43);
    }
    private TreeNode CurrentNode
    {
        get
        {
            return this.FindNode(CurrentKey);
        }
    }
    private TreeNode FindNode(string region_code)
    {
        // Lookups by Name key only search top-level nodes, so children are never matched here.
        EnsureLoaded();
        return Nodes[region_code];
    }
    public bool IsChildSelected
    {
        get
        {
            // True for any node with a parent; in this tree that means a child of a top-level
            // node.
            return null != SelectedNode && !(null == SelectedNode.Parent);
        }
    }
    public void LoadNodes()
    {
        // When this flag is false the tree stays empty, so the next FindNode tries to load again.
        if (!Catalog3.p_)
        {
            return;
        }
        try
        {
            BeginUpdate();
            foreach (string region_code in Catalog3.Catalog.k_)
            {
                var region = new TreeNode();
                region.Text = region_code;
                // Text shows the code, while Name, which is the key used by every lookup, takes
                // the value returned by d.
                region.Name = Catalog3.Catalog.d(region_code);
                region.ImageIndex = 0;
                region.SelectedImageIndex = 0;
                Nodes.Add(region);
            }
        }
        catch { throw; }
        finally { EndUpdate(); }
        ExpandAll();
    }
    private void EnsureLoaded()
    {
        if (0 == Nodes.Count)
        {
            LoadNodes();
        }
    }
    public void ClearNodes()
    {
        Nodes.Clear();
    }
    public PageModel[] CurrentItems
    {
        get
        {
            if (null == CurrentNode)
            {
                return new PageModel[] { };
            }
            var vaults = new List<PageModel>();
            foreach (TreeNode node in CurrentNode.Nodes)
            {
                if (null != node.Tag)
                {
                    if (node.Tag is PageModel)
                    {
                        vaults.Add(node.Tag as PageModel);
                    }
                }
            }
            return vaults.ToArray();
        }
    }
    public PageModel[] GetItems(string region_code)
    {
        var node = this.FindNode(region_code);
        if (null == node)
        {
            return new PageModel[] { };
        }
        var vaults = new List<PageModel>();
        foreach (TreeNode tn in node.Nodes)
        {
            var tag = tn.Tag;
            if (null == tag || !(tn.Tag is PageModel))
            {
                continue;
            }
            vaults.Add(tn.Tag as PageModel);
        }
        return vaults.ToArray();
    }
    public bool HasChildren()
    {
        if (null == CurrentNode)
        {
            return false;
        }
        return !(null == CurrentNode.FirstNode);
    }
    public void RefreshItems(string region_code, PageModel[] vaults, string selected_vault_name)
    {
        // This guards calls made after the control has been disposed.
        if (IsDisposed)
        {
            return;
        }
        var root = this.FindNode(region_code);
        try
        {
            BeginUpdate();
            root.Nodes.Clear();
            foreach (var v in vaults)
            {
                var vaultnode = this.AddNode(root, v, 1);
                // If several names match, the last one added stays selected.
                if (selected_vault_name == v.b)
                {
                    SelectedNode = vaultnode;
                }
            }
        }
        catch { throw; }
        finally { EndUpdate(); }
        EndUpdate();
    }
    public TreeNode AddItemNode(EntryResult parent_node, string selected_vault_name)
    {
        var parent = this.FindNode(parent_node.a);
        var child_vault_node = this.AddNode(parent, parent_node, 4);
        if (selected_vault_name == parent_node.b)
        {
            SelectedNode = child_vault_node;
        }
        if (parent.Nodes[0].Tag is PlaceholderTag)
        {
            parent.Nodes[0].Remove();
        }
        parent.Expand();
        return child_vault_node;
    }
    private TreeNode AddNode(TreeNode parent, PageModel vault, int icon_index)
    {
        var node = new TreeNode();
        node.Text = vault.b;
        node.Name = vault.b;
        node.Tag = vault;
        node.ImageIndex = icon_index;
        node.SelectedImageIndex = icon_index;
        parent.Nodes.Add(node);
        return node;
    }
    public void AddPlaceholder(string region_code)
    {
        var root = this.FindNode(region_code);
        root.Nodes.Clear();
        var loading = new TreeNode();
        loading.Text = "Loading vaults...";
        loading.Tag = new PlaceholderTag();
        loading.ImageIndex = 2;
        loading.SelectedImageIndex = 2;
        root.Nodes.Add(loading);
    }
    public void AddFolderNode(string vault_name, string parent_node_name)
    {
        var parent = this.FindNode(parent_node_name);
        parent.Nodes.Clear();
        var loading = new TreeNode();
        loading.Text = vault_name;
        loading.Tag = new PlaceholderTag();
        loading.ImageIndex = 3;
        loading.SelectedImageIndex = 3;
        parent.Nodes.Add(loading);
        parent.Collapse();
    }
    protected override void OnAfterSelect(TreeViewEventArgs e)
    {
        base.OnAfterSelect(e);
        if (null == SelectedNode)
        {
            return;
        }
        if (null != SelectedNode.Tag)
        {
            if (SelectedNode.Tag is PlaceholderTag)
            {
                SelectedNode = null;
                return;
            }
        }
        var selected = IsChildSelected ? SelectedNode.Parent : SelectedNode;
        CurrentKey = selected.Name;
        if (null != RegionSelected)
        {
            RegionSelected.Invoke(CurrentKey);
        }

        if (IsChildSelected)
        {
            if (VaultSelected != null)
            {
                VaultSelected.Invoke(SelectedNode.Tag as PageModel);
            }
        }
    }
    protected override void OnMouseUp(MouseEventArgs e)
    {
        if (MouseButtons.Right == e.Button)
        {
            var node = GetNodeAt(e.X, e.Y);
            if (null == node)
            {
                return;
            }
            // GetNodeAt matches the whole row, so this check only accepts clicks on the node's own
            // bounds.
            if (!node.Bounds.Contains(e.X, e.Y))
            {
                return;
            }
            // The node is selected before the menu opens, so menu actions act on the clicked node
            // and the selection events fire first.
            SelectedNode = node;
            ContextMenuStrip.Show(this, e.X, e.Y);
        }
        base.OnMouseUp(e);
    }
    public delegate void VaultSelectedHandler(PageModel vault);
    public delegate void RegionSelectedHandler(string region_code);
}
