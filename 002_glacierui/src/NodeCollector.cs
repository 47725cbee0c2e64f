/*
 * Walks a TreeNode2 tree depth-first through each node's Inventory, recursing into directory nodes
 * and appending leaf nodes to the caller's list in traversal order.
 */
using System.Collections.Generic;

public static class NodeCollector
{
    public static void CollectNodes(TreeNode2 obj, ref List<TreeNode2> list)
    {
        TreeNode2[] inventory = obj.Inventory;
        for (int i = 0; i < inventory.Length; i++)
        {
            TreeNode2 mx = inventory[i];
            // Directories are never added themselves, and their Checked and Deleted flags are not
            // consulted.
            if (mx.IsDir)
            {
                CollectNodes(mx, ref list);
                continue;
            }
            if (!mx.Checked)
            {
                continue;
            }
            if (!mx.Deleted)
            {
                list.Add(mx);
            }
        }
    }

    public static void CollectInfos(TreeNode2 obj, ref List<FileEntry> list)
    {
        TreeNode2[] inventory = obj.Inventory;
        for (int num1 = 0; num1 < inventory.Length; num1++)
        {
            TreeNode2 mx = inventory[num1];
            if (mx.IsDir)
            {
                CollectInfos(mx, ref list);
            }
            else
            {
                // Unlike CollectNodes, every leaf is included whatever its Checked or Deleted
                // state.
                list.Add(new FileEntry(mx.Description, new FileRecord(mx.FullPath)));
            }
        }
    }
}
