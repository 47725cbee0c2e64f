/*
 * Builds and queries a tree of file and folder entries carrying sizes, timestamps and checksum
 * data. Every member locks the child list before touching it, and callers read it through
 * ChildArray snapshots. AddChild links nodes and adds the child's size to this node only, so
 * RecalculateTotals must run afterwards to get subtree totals. Reparent copies a node's ancestor
 * folders under another root, and FullPath rebuilds a path by walking parents upward.
 */
using Ionic.Zip;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

  public class FileNode
  {
    public bool IsSettled = true;
    private List<FileNode> _Nodes = new List<FileNode>();
    public string Name;
    public string DisplayName;
    public string Category;
    public ChecksumMode Kind;
    public DateTime Timestamp;
    private long _Size;
    public bool IsHidden;
    public bool IsMarked;
    private FileNode _Parent;
    public FileNode Target;
    public long TotalSize;
    public long ItemCount;

    public long Size
    {
      get { return _Size; }
      set
      {
        // Assigning Size also resets TotalSize, so a leaf's total always equals its own size.
        _Size = TotalSize = value;
      }
    }

    public FileNode[] ChildArray
    {
      get
      {
        lock (_Nodes)
          return _Nodes.ToArray();
      }
    }

    public bool HasChildren
    {
      get
      {
        lock (_Nodes)
          return _Nodes.Count > 0;
      }
    }

    /// <summary>
    /// Copies only descriptive fields; Kind, Target, children and parent are not carried over.
    /// </summary>
    public FileNode(FileNode that)
    {
      this.Name = that.Name;
      this.DisplayName = that.DisplayName;
      this.Category = that.Category;
      this.Timestamp = that.Timestamp;
      this.Size = that.Size;
      this.IsSettled = that.IsSettled;
      this.IsHidden = that.IsHidden;
      this.IsMarked = that.IsMarked;
    }

    public FileNode(string path)
    {
      // Strips leading and trailing backslashes, so "docs\" becomes "docs"; a null or empty path
      // leaves Name null, which FullPath treats as the root.
      if (!String.IsNullOrEmpty(path))
        Name = path.Trim('\\');
    }

    /// <summary>
    /// Recursively recomputes the total size and item count of each folder below this node.
    /// </summary>
    public static void RecalculateTotals(FileNode _that)
    {
      // Leaves count as one item each; a child that has its own children adds its recomputed
      // totals. A node becomes settled if at least one child is settled, and a node with no
      // children ends up unsettled.
      _that.ItemCount = 0;
      _that.TotalSize = 0;
      lock (_that._Nodes)
      {
        bool settled = false;
        foreach (FileNode _node in _that._Nodes)
        {
          if (_node.HasChildren)
          {
            RecalculateTotals(_node);
            _that.TotalSize += _node.TotalSize;
            _that.ItemCount += _node.ItemCount;
            if (_node.IsSettled)
              settled = true;
            continue;
          }

          if (_node.IsSettled)
            settled = true;
          _that.TotalSize += _node.Size;
          _that.ItemCount++;
        }
        _that.IsSettled = settled;
      }
    }

    public void AddChild(FileNode Node)
    {
      lock (_Nodes)
      {
        _Nodes.Add(Node);
        Node._Parent = this;
      }
      Size += Node.Size;
    }

    /// <summary>
    /// Ancestors are gathered nearest-first and reversed so the outermost root comes first. For a
    /// node at R &gt; A &gt; B, the path [R, A, B] makes EnsurePath find or create A, then B, under
    /// this node and attach the node there.
    /// </summary>
    public void Reparent(FileNode node)
    {
      List<FileNode> ancestors = new List<FileNode>();
      for (FileNode parent = node._Parent; parent != null; parent = parent._Parent)
        ancestors.Add(parent);

      ancestors.Reverse();
      EnsurePath(0, this, ancestors.ToArray()).AddChild(node);
    }

    private static FileNode EnsurePath(int index, FileNode parent, FileNode[] path)
    {
      // Incrementing before use skips path[0], the source root, whose place is taken by this node;
      // reaching the path length means the deepest folder is found.
      index++;
      FileNode result = parent;
      if (path.Length == index)
        return parent;

      FileNode match = parent.FindChildByName(path[index].Name);
      if (match == null)
      {
        // Missing folders are created as copies of the source folder's fields.
        result = new FileNode(path[index]);
        parent.AddChild(result);
        result = EnsurePath(index, result, path);
      }
      else
      {
        foreach (FileNode child in parent.ChildArray)
          result = EnsurePath(index, match, path);
      }

      return result;
    }

    public FileNode FindChildByName(string name)
    {
      lock (_Nodes)
      {
        foreach (FileNode _node in _Nodes)
        {
          if (name == _node.Name)
            return _node;
        }
      }

      return null;
    }

    public FileNode FindChildByNameAndCategory(FileNode ThatNode)
    {
      lock (_Nodes)
      {
        foreach (FileNode _Node in _Nodes)
        {
          if (ThatNode.Name == _Node.Name && ThatNode.Category == _Node.Category)
            return _Node;
        }
      }

      return null;
    }

    public FileNode FindChildByNameAndDate(FileNode ThatNode)
    {
      lock (_Nodes)
      {
        foreach (FileNode _Node in _Nodes)
        {
          if (ThatNode.Name == _Node.Name)
          {
            // Timestamps match to the second, ignoring fractions, and sizes must also be equal.
            if (ThatNode.Timestamp.Date == _Node.Timestamp.Date && ThatNode.Timestamp.Hour == _Node.Timestamp.Hour
                && ThatNode.Size == _Node.Size
                && ThatNode.Timestamp.Minute == _Node.Timestamp.Minute && ThatNode.Timestamp.Second == _Node.Timestamp.Second
                )
            {
              return _Node;
            }
            
          }
        }

        return null;
      }
    }

    public string FullPath
    {
      get
      {
        string path = Name;

        FileNode parentNode = this._Parent;
        // Stops at a parent with a null name, so a root built from an empty path never appears in
        // the result.
        while (parentNode != null && parentNode.Name != null)
        {
          path = path.Insert(0, PathHelper.EnsureTrailingBackslash(parentNode.Name));
          parentNode = parentNode._Parent;
        }

        return path;
      }
    }
  }
