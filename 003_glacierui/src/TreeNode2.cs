using System;
using System.Collections.Generic;

/// <summary>
/// Elementy aplikacji
/// </summary>
public class TreeNode2
{
	/// <summary>
	/// Nazwa elementu
	/// </summary>
	public string Segment;

	public string Title;

	public string Kind;

	/// <summary>
	/// Rodzaj elementu
	/// </summary>
	public NodeSource Source;

	/// <summary>
	/// Data ostatniej modyfikacji
	/// </summary>
	public System.DateTime Modified;

	/// <summary>
	/// Rozmiar
	/// </summary>
	private long size;

	public bool IsHidden;

	public bool IsMarked;

	/// <summary>
	/// Element nadrzędny
	/// </summary>
	private TreeNode2 parent;

	public TreeNode2 Link;

	/// <summary>
	/// Rozmiar plików
	/// </summary>
	public long TotalSize;

	/// <summary>
	/// Ilość plików
	/// </summary>
	public long ItemCount;

	/// <summary>
	/// Rozmiar
	/// </summary>
	public long Size
	{
		get
		{
			return this.size;
		}
		set
		{
			// Setting Size also resets TotalSize. ComputeTotals later overwrites TotalSize with
			// the subtree sum.
			this.size = this.TotalSize = value;
		}
	}

	/// <summary>
	/// Podelementy
	/// </summary>
	private System.Collections.Generic.List<TreeNode2> children = new System.Collections.Generic.List<TreeNode2>();

	/// <summary>
	/// Podelementy
	/// </summary>
	public TreeNode2[] Children
	{
		get
		{
			lock (this.children)
			{
				// Returns a copy taken under the lock, so callers iterate a snapshot while other
				// threads add children.
				return this.children.ToArray();
			}
		}
	}

	/// <summary>
	/// Czy są podelementy
	/// </summary>
	public bool HasChildren
	{
		get
		{
			lock (this.children)
			{
				return this.children.Count > 0;
			}
		}
	}

	public bool IsComplete = true;

	/// <summary>
	/// Tworzy element z innego elementu
	/// </summary>
	/// <param name="source">element wzorcowy</param>
	public TreeNode2(TreeNode2 source)
	{
		this.Segment = source.Segment;
		this.Title = source.Title;
		this.Kind = source.Kind;
		// Copies through the property, so TotalSize equals the source Size. Parent, Link, Source
		// and children are not copied.
		this.Size = source.Size;
		this.IsHidden = source.IsHidden;
		this.IsComplete = source.IsComplete;
		this.IsMarked = source.IsMarked;
		this.Modified = source.Modified;
	}

	/// <summary>
	/// Tworzy element z ciągu tekstowego
	/// </summary>
	/// <param name="name">nazwa elementu wraz z ewentualnymi separatorami</param>
	public TreeNode2(string name)
	{
		this.IsComplete = true;
		this.children = new System.Collections.Generic.List<TreeNode2>();
		// A null or empty name leaves Segment null, and FullPath stops climbing at such a node.
		if (string.IsNullOrEmpty(name))
		{
			return;
		}
		// Trims the separator from both ends, so a folder name with a trailing separator is stored
		// without it.
		this.Segment = name.Trim(new char[]
		{
			StringResources.GetString(31623)[0]
		});
	}

	/// <summary>
	/// Przelicza elementy w drzewie
	/// </summary>
	/// <param name="node">element na którym rozpocząć</param>
	public static void ComputeTotals(TreeNode2 node)
	{
		node.ItemCount = 0L;
		node.TotalSize = 0L;
		// Locks parent before child while recursing, so other code taking these locks must keep
		// that order.
		lock (node.children)
		{
			// A branch is complete if any child is complete, not all. A node with no children ends
			// up incomplete.
			bool complete = false;
			foreach (TreeNode2 child in node.children)
			{
				if (child.HasChildren)
				{
					TreeNode2.ComputeTotals(child);
					node.TotalSize += child.TotalSize;
					node.ItemCount += child.ItemCount;
					if (child.IsComplete)
					{
						complete = true;
					}
					continue;
				}
				if (child.IsComplete)
				{
					complete = true;
				}
				// Example: leaves of 10 and 5 plus a folder holding three leaves totalling 20 give
				// TotalSize 35 and ItemCount 5. Folders themselves are not counted.
				node.TotalSize += child.Size;
				node.ItemCount += 1L;
			}
			node.IsComplete = complete;
		}
	}

	/// <summary>
	/// Dodaje element
	/// </summary>
	/// <param name="child">element</param>
	public void AddChild(TreeNode2 child)
	{
		lock (this.children)
		{
			child.parent = this;
			this.children.Add(child);
		}
		// Updated outside the lock. A child added while its Size is still 0 contributes nothing
		// here, even if it grows later.
		this.Size += child.Size;
	}

	/// <summary>
	/// Dołącza element w miejscu drzewa odpowiadającym jego ścieżce dostępu
	/// </summary>
	/// <param name="node">element</param>
	public void MergeInto(TreeNode2 node)
	{
		System.Collections.Generic.List<TreeNode2> ancestors = new System.Collections.Generic.List<TreeNode2>();
		// The node must have at least one ancestor. The topmost ancestor stands for this node and
		// is skipped by FindOrCreatePath.
		for (TreeNode2 current = node.parent; current != null; current = current.parent)
		{
			ancestors.Add(current);
		}
		ancestors.Reverse();
		TreeNode2.FindOrCreatePath(0, this, ancestors.ToArray()).AddChild(node);
	}

	/// <summary>
	/// Odnajduje lub tworzy element po ścieżce dostępu
	/// </summary>
	/// <param name="index">indeks w ścieżce</param>
	/// <param name="current">poprzedni element</param>
	/// <param name="path">ścieżka dostępu</param>
	/// <returns>element</returns>
	private static TreeNode2 FindOrCreatePath(int index, TreeNode2 current, TreeNode2[] path)
	{
		index = index + 1;
		if (path.Length == index)
		{
			return current;
		}
		TreeNode2 existing = current.FindChild(path[index].Segment);
		if (existing == null)
		{
			// Missing levels are shallow copies without children, linked into this tree.
			TreeNode2 created = new TreeNode2(path[index]);
			current.AddChild(created);
			return TreeNode2.FindOrCreatePath(index, created, path);
		}
		return TreeNode2.FindOrCreatePath(index, existing, path);
	}

	/// <summary>
	/// Zwraca podelement o określonej nazwie
	/// </summary>
	/// <param name="name">nazwa elementu</param>
	/// <returns>element lub null jeśli nie znaleziono</returns>
	public TreeNode2 FindChild(string name)
	{
		lock (this.children)
		{
			foreach (TreeNode2 child in this.children)
			{
				// The first child with an equal Segment wins. Duplicates are never detected.
				if (name == child.Segment)
				{
					return child;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Zwraca podelement o określonej nazwie i wersji
	/// </summary>
	/// <param name="pattern">wzorcowy element będący nazwą i wersją</param>
	/// <returns>element lub null jeśli nie znaleziono</returns>
	public TreeNode2 FindMatch(TreeNode2 pattern)
	{
		lock (this.children)
		{
			foreach (TreeNode2 child in this.children)
			{
				if (pattern.Segment == child.Segment && pattern.Kind == child.Kind)
				{
					return child;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Zwraca podelement o określonej nazwie, dacie i rozmiarze
	/// </summary>
	/// <param name="pattern">wzorcowy element będący nazwą, datą i rozmiarem</param>
	/// <returns>element lub null jeśli nie znaleziono</returns>
	public TreeNode2 FindSameVersion(TreeNode2 pattern)
	{
		lock (this.children)
		{
			foreach (TreeNode2 child in this.children)
			{
				if (pattern.Segment != child.Segment)
				{
					continue;
				}
				// Compares to the whole second, ignoring sub-second ticks: 12:00:05.1 and
				// 12:00:05.9 match. Kind is not compared.
				if (pattern.Modified.Date != child.Modified.Date || pattern.Modified.Hour != child.Modified.Hour)
				{
					continue;
				}
				if (pattern.Modified.Minute != child.Modified.Minute)
				{
					continue;
				}
				if (pattern.Modified.Second != child.Modified.Second)
				{
					continue;
				}
				if (pattern.Size != child.Size)
				{
					continue;
				}
				return child;
			}
		}
		return null;
	}

	/// <summary>
	/// Ścieżka dostępu do elementu względnie korzenia.
	/// W razie braku nadrzędnego elementu zwracana jest nazwa elementu.
	/// </summary>
	public string FullPath
	{
		get
		{
			string path = this.Segment;
			for (TreeNode2 node = this.parent; node != null; node = node.parent)
			{
				if (node.Segment == null)
				{
					break;
				}
				// Each ancestor's Segment goes through AppState.d before being prepended, up to
				// the first ancestor with a null Segment.
				path = path.Insert(0, AppState.d(node.Segment));
			}
			return path;
		}
	}
}
