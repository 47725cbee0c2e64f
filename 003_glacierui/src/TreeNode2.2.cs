/*
 * Builds a tree of named entries with sizes, timestamps and flags, each node guarding its own
 * child list with a lock on that list. AddChild links a child to its parent and adds the child's
 * size into the parent's Size. RebuildPath copies a node's ancestor chain from another tree into
 * this one, reusing children matched by name, then attaches the node. RecomputeTotals walks the
 * tree bottom-up to set TotalSize, ItemCount and the include flag.
 */
using System;
using System.Collections.Generic;

public class TreeNode2
{
	public string Name;
	public string Title;
	public string Key;
	public int Rank;
	public DateTime Timestamp;
	private long size;
	public bool IsHidden;
	public bool IsReadOnly;
	private TreeNode2 parent = default(TreeNode2);
	public TreeNode2 Next = null;
	public long TotalSize;
	public long ItemCount;
	private List<TreeNode2> children = new List<TreeNode2>();
	public bool IsIncluded = true;

	public long Size
	{
		get
		{
			return size;
		}
		set
		{
			// Setting Size also overwrites TotalSize, so RecomputeTotals is needed afterwards to
			// restore summed values for nodes with children.
			size = (TotalSize = value);
		}
	}

	public TreeNode2[] Children
	{
		get
		{
			lock (children)
			{
				// Returns a snapshot, so callers can iterate it without holding the lock.
				return children.ToArray();
			}
		}
	}

	public bool HasChildren
	{
		get
		{
			lock (children)
			{
				return children.Count > 0;
			}
		}
	}

	/// <summary>
	/// Copies only the node's own values; parent, children, Rank and counts are not carried over,
	/// so the copy starts detached.
	/// </summary>
	public TreeNode2(TreeNode2 source)
	{
		Name = source.Name;
		Title = source.Title;
		Key = source.Key;
		Size = source.Size;
		Timestamp = source.Timestamp;
		IsIncluded = source.IsIncluded;
		IsReadOnly = source.IsReadOnly;
		IsHidden = source.IsHidden;
	}

	public TreeNode2(string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			// Leading and trailing backslashes are removed, so "\\docs\\" becomes "docs".
			Name = name.Trim('\\');
		}
	}

	public static void RecomputeTotals(TreeNode2 node)
	{
		node.TotalSize = 0L;
		node.ItemCount = 0L;
		lock (node.children)
		{
			bool flag = false;
			foreach (TreeNode2 item in node.children)
			{
				if (item.HasChildren)
				{
					RecomputeTotals(item);
					if (item.IsIncluded)
					{
						flag = true;
					}
					node.TotalSize += item.TotalSize;
					node.ItemCount += item.ItemCount;
				}
				else
				{
					if (item.IsIncluded)
					{
						flag = true;
					}
					node.TotalSize += item.Size;
					node.ItemCount++;
				}
			}
			// For two included leaf children of sizes 10 and 5, the node ends with TotalSize 15,
			// ItemCount 2 and IsIncluded true; the flag is true only if some direct child is
			// included.
			node.IsIncluded = flag;
		}
	}

	public void AddChild(TreeNode2 child)
	{
		lock (children)
		{
			child.parent = this;
			children.Add(child);
		}
		Size += child.Size;
	}

	public void RebuildPath(TreeNode2 node)
	{
		List<TreeNode2> ancestors = new List<TreeNode2>();
		for (TreeNode2 current = node.parent; current != null; current = current.parent)
		{
			ancestors.Add(current);
		}
		// After reversal, index 0 is the topmost ancestor; MergeBranch increments before reading,
		// so that ancestor is matched to this node itself.
		ancestors.Reverse();
		TreeNode2 target = MergeBranch(0, this, ancestors.ToArray());
		target.AddChild(node);
	}

	private static TreeNode2 MergeBranch(int index, TreeNode2 target, TreeNode2[] branch)
	{
		index++;
		TreeNode2 result = target;
		if (index == branch.Length)
		{
			return target;
		}
		TreeNode2 existing = target.FindChild(branch[index].Name);
		if (existing == null)
		{
			TreeNode2 created = new TreeNode2(branch[index]);
			target.AddChild(created);
			return MergeBranch(index, created, branch);
		}
		TreeNode2[] siblings = target.Children;
		foreach (TreeNode2 sibling in siblings)
		{
			result = MergeBranch(index, existing, branch);
		}
		return result;
	}

	public TreeNode2 FindChild(string name)
	{
		lock (children)
		{
			foreach (TreeNode2 item in children)
			{
				if (name == item.Name)
				{
					return item;
				}
			}
		}
		return null;
	}

	public TreeNode2 FindChildByKey(TreeNode2 other)
	{
		lock (children)
		{
			foreach (TreeNode2 item in children)
			{
				if (other.Name == item.Name && other.Key == item.Key)
				{
					return item;
				}
			}
		}
		return null;
	}

	public TreeNode2 FindMatchingChild(TreeNode2 other)
	{
		lock (children)
		{
			foreach (TreeNode2 item in children)
			{
				// Timestamps match down to the second, ignoring fractions of a second.
				if (other.Name == item.Name && other.Timestamp.Date == item.Timestamp.Date && other.Timestamp.Hour == item.Timestamp.Hour && other.Timestamp.Minute == item.Timestamp.Minute && other.Timestamp.Second == item.Timestamp.Second && other.Size == item.Size)
				{
					return item;
				}
			}
		}
		return null;
	}

	public string FullPath
	{
		get
		{
			string text = Name;
			for (TreeNode2 node = parent; node != null && node.Name != null; node = node.parent)
			{
				// Stops at the first ancestor with a null Name, so an unnamed root adds no prefix.
				text = text.Insert(0, node.Name + "/");
			}
			return text;
		}
	}
}
