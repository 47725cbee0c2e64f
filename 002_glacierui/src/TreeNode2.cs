/*
 * Models a tree of file and directory entries whose child lists are guarded by locking each list,
 * so lookups and snapshots can run while other threads add children. Nodes are built from a name
 * or copied from another node, then linked with AddChild, which also folds the child's size into
 * the parent. Rebase re-creates a node's ancestor chain under this tree by name before attaching
 * it, and RecalculateTotals walks a subtree top-down, locking each child list in turn, to refresh
 * totals and inclusion. The many aliases only forward to the fields and members below.
 */
using System;
using System.Collections.Generic;
using System.Threading;

public class TreeNode2
{
	public string Name;
	public string Description;
	public string Path;
	public int Attributes;
	public DateTime Modified;
	private long size;
	public bool IsIncluded = true;
	public bool IsDirectory;
	public bool IsReadOnly;
	private TreeNode2 parent;
	private List<TreeNode2> children = new List<TreeNode2>();
	public TreeNode2 Target;

	// The names another part calls Target and Description by.
	public TreeNode2 Next { get { return this.Target; } }
	public string Title { get { return this.Description; } }
	// The names the sync tool and its jobs call these by.
	public string tc { get { return this.Description; } set { this.Description = value; } }
	public string td { get { return this.Path; } set { this.Path = value; } }
	public int te { get { return this.Attributes; } set { this.Attributes = value; } }
	public DateTime tf { get { return this.Modified; } set { this.Modified = value; } }
	public bool Checked { get { return this.IsIncluded; } }
	public bool Deleted { get { return this.IsDirectory; } }
	public bool i { get { return this.IsReadOnly; } set { this.IsReadOnly = value; } }
	public TreeNode2 l { get { return this.Target; } set { this.Target = value; } }
	public long ar_ { get { return this.Size; } set { this.Size = value; } }
	public TreeNode2[] as_ { get { return this.Children; } }
	public TreeNode2[] Inventory { get { return this.Children; } }
	public bool at_ { get { return this.HasChildren; } }
	public bool IsDir { get { return this.HasChildren; } }
	public string au_ { get { return this.FullPath; } }
	public void b(TreeNode2 child) { this.AddChild(child); }
	public void c(TreeNode2 child) { this.Rebase(child); }
	// The names the grid's state column reads these by.
	public bool IsMarked { get { return this.IsReadOnly; } }
	public bool IsHidden { get { return this.IsDirectory; } }
	public bool IsComplete { get { return this.IsIncluded; } }
	public long TotalSize;
	public long ItemCount;
	/// <summary>
	/// Setting Size also overwrites TotalSize, so AddChild's running sum keeps both equal until
	/// RecalculateTotals replaces TotalSize with the subtree sum.
	/// </summary>
	public long Size {
		get {
			return size;
		}
		set {
			size = TotalSize = value;
		}
	}
	/// <summary>
	/// Returns a copy taken under the lock, so callers can iterate it while other threads add
	/// children.
	/// </summary>
	public TreeNode2[] Children {
		get {
			Monitor.Enter(children);
			object result;
			try {
				result = children.ToArray();
			} finally {
				Monitor.Exit(children);
			}
			return (TreeNode2[])result;
		}
	}
	public bool HasChildren {
		get {
			Monitor.Enter(children);
			object result;
			try {
				result = (children.Count > 0);
			} finally {
				Monitor.Exit(children);
			}
			return (bool)result;
		}
	}
	public TreeNode2(TreeNode2 source)
	{
		Name = source.Name;
		IsIncluded = source.IsIncluded;
		Description = source.Description;
		Path = source.Path;
		Modified = source.Modified;
		Size = source.Size;
		IsDirectory = source.IsDirectory;
		IsReadOnly = source.IsReadOnly;
	}
	public TreeNode2(string s)
	{
		// Slashes at either end are trimmed, e.g. "/docs/" becomes "docs"; a null or empty
		// argument leaves Name null.
		if (!string.IsNullOrEmpty(s)) {
			Name = s.Trim('/');
		}
	}
	public static void RecalculateTotals(TreeNode2 p)
	{
		// A node whose children are all excluded, or that has no children, ends up with IsIncluded
		// false.
		bool anyIncluded = false;
		p.TotalSize = 0L;
		p.ItemCount = 0L;
		Monitor.Enter(p.children);
		try {
			foreach (TreeNode2 child in p.children) {
				// A node with children counts its subtree's items and TotalSize rather than its
				// own Size; a leaf counts as one item. Example: a folder with files of 3 and 4
				// bytes gets TotalSize 7 and ItemCount 2.
				if (child.HasChildren) {
					TreeNode2.RecalculateTotals(child);
					p.ItemCount += child.ItemCount;
					if (child.IsIncluded) {
						anyIncluded = true;
					}
					p.TotalSize += child.TotalSize;
				} else {
					if (child.IsIncluded) {
						anyIncluded = true;
					}
					p.TotalSize += child.Size;
					p.ItemCount++;
				}
			}
			p.IsIncluded = anyIncluded;
		} finally {
			Monitor.Exit(p.children);
		}
	}
	public void AddChild(TreeNode2 child)
	{
		Monitor.Enter(children);
		try {
			child.parent = this;
			children.Add(child);
		} finally {
			Monitor.Exit(children);
		}
		Size += child.Size;
	}
	public void Rebase(TreeNode2 child)
	{
		// The ancestor list is built from the child upward and then reversed, so path[0] is the
		// old root and pairs with this node.
		TreeNode2 target = null;
		List<TreeNode2> parents = new List<TreeNode2>();
		for (TreeNode2 n = child.parent; n != null; n = n.parent) {
			parents.Add(n);
		}
		parents.Reverse();
		target = TreeNode2.MergePath(0, this, parents.ToArray());
		// AddChild also repoints the child's parent to the merged node.
		target.AddChild(child);
	}
	private static TreeNode2 MergePath(int level, TreeNode2 node, TreeNode2[] path)
	{
		level++;
		TreeNode2 result = node;
		// Once level reaches the path length, every ancestor has been matched and this node is
		// where the child goes.
		if (path.Length == level) {
			return node;
		}
		// An ancestor is matched by Name alone; if none exists, a copy of it is added and the
		// descent continues beneath it.
		TreeNode2 existing = node.FindChild(path[level].Name);
		if (existing == null) {
			result = new TreeNode2(path[level]);
			node.AddChild(result);
			result = TreeNode2.MergePath(level, result, path);
		} else {
			TreeNode2[] siblings = node.Children;
			int index = 0;
			while (index < siblings.Length) {
				result = TreeNode2.MergePath(level, existing, path);
				index++;
			}
		}
		return result;
	}
	public TreeNode2 FindChild(string name)
	{
		Monitor.Enter(children);
		try {
			foreach (TreeNode2 child in children) {
				if (name == child.Name) {
					return child;
				}
			}
		} finally {
			Monitor.Exit(children);
		}
		return null;
	}
	public TreeNode2 FindByNameAndPath(TreeNode2 other)
	{
		Monitor.Enter(children);
		try {
			foreach (TreeNode2 child in children) {
				if (!(other.Name != child.Name) && !(other.Path != child.Path)) {
					return child;
				}
			}
		} finally {
			Monitor.Exit(children);
		}
		return null;
	}
	public TreeNode2 FindSameVersion(TreeNode2 other)
	{
		TreeNode2 match = null;
		Monitor.Enter(children);
		try {
			foreach (TreeNode2 child in children) {
				// Times match to the whole second, so ticks below a second are ignored, and Size
				// must be equal too.
				if (!(other.Name != child.Name) && !(other.Modified.Date != child.Modified.Date) && other.Modified.Hour == child.Modified.Hour && other.Modified.Minute == child.Modified.Minute && other.Modified.Second == child.Modified.Second && other.Size == child.Size) {
					match = child;
					return match;
				}
			}
		} finally {
			Monitor.Exit(children);
		}
		return null;
	}
	public string FullPath {
		get {
			string value = Name;
			// Walks upward, prepending each named ancestor's name via
			// FileWriter.EnsureTrailingSlash, and stops at the first ancestor whose Name is null.
			for (TreeNode2 parentObject = parent; parentObject != null && parentObject.Name != null; parentObject = parentObject.parent) {
				value = value.Insert(0, FileWriter.EnsureTrailingSlash(parentObject.Name));
			}
			return value;
		}
	}
}
