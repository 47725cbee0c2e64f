/*
 * Walks a TreeNode2 tree depth-first and appends to a caller-supplied list, either leaves that are
 * complete and not hidden, or a new CacheStore for every leaf; nodes with children are only
 * descended into.
 */
using System.Collections.Generic;

public static class NodeExporter
{
	public static void CollectCompleteLeaves(TreeNode2 node, ref System.Collections.Generic.List<TreeNode2> result)
	{
		TreeNode2[] children = node.Children;
		for (int i = 0; i < children.Length; i++)
		{
			TreeNode2 child = children[i];
			// A node with children counts as a folder even if it is complete.
			if (child.HasChildren)
			{
				NodeExporter.CollectCompleteLeaves(child, ref result);
				continue;
			}
			if (!child.IsComplete || child.IsHidden)
			{
				continue;
			}
			result.Add(child);
		}
	}

	public static void CollectCacheEntries(TreeNode2 node, ref System.Collections.Generic.List<CacheStore> result)
	{
		TreeNode2[] children = node.Children;
		for (int i = 0; i < children.Length; i++)
		{
			TreeNode2 child = children[i];
			if (child.HasChildren)
			{
				NodeExporter.CollectCacheEntries(child, ref result);
			}
			else
			{
				// Unlike CollectCompleteLeaves, this also takes hidden and incomplete leaves.
				result.Add(new CacheStore(child.Title, new AppContext2(child.FullPath)));
			}
		}
	}
}
