using System.Collections.Generic;

/// <summary>
/// Helpers that flatten a tree of nodes
/// </summary>
public static class NodeFlattener
{
    /// <summary>
    /// Gets the leaf nodes below a node that are neither included nor hidden.
    /// </summary>
    /// <param name="node"> The node to walk </param>
    /// <param name="nodes"> A list to add the matching nodes to </param>
    public static void CollectNodes(TreeNode2 node, ref List<TreeNode2> nodes)
    {
        TreeNode2 child;
        int index;

        // Leaves are appended depth-first in child order to the caller's list, which is never
        // cleared here.
        for (index = 0; index < node.Children.Length; index++)
        {
            child = node.Children[index];

            // A node with children is never added itself, and only leaves are checked for included
            // or hidden, so leaves under a hidden branch are still collected.
            if (child.HasChildren)
            {
                NodeFlattener.CollectNodes(child, ref nodes);
            }
            else if (!child.IsIncluded && !child.IsHidden)
            {
                nodes.Add(child);
            }
        }
    }

    /// <summary>
    /// Gets a catalog item for every leaf node below a node.
    /// </summary>
    /// <param name="node"> The node to walk </param>
    /// <param name="nodes"> A list to add the catalog items to </param>
    public static void CollectNodeInfos(TreeNode2 node, ref List<CatalogItem> nodes)
    {
        TreeNode2 child;
        int index;

        for (index = 0; index < node.Children.Length; index++)
        {
            child = node.Children[index];

            // No included or hidden check here, so every leaf yields one item.
            if (child.HasChildren)
            {
                NodeFlattener.CollectNodeInfos(child, ref nodes);
            }
            else
            {
                var file = child.Title;

                var archiveFile = new CatalogItem(file, new SerializedDocument(child.FullPath));

                nodes.Add(archiveFile);
            }
        }
    }
}
