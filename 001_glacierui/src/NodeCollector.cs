/*
 * Walks a FileNode tree depth-first and flattens its leaves into lists for later processing.
 */
using System.Collections.Generic;

public static class NodeCollector
  {
    public static void CollectFiles(FileNode source, ref List<FileNode> dest)
    {
      foreach (FileNode node in source.ChildArray)
      {
        // Nodes without children count as files, including empty folders; only settled, visible
        // ones are kept.
        if (!node.HasChildren)
        {
          if (node.IsSettled && !node.IsHidden)
            dest.Add(node);
        }
        else
        {
          NodeCollector.CollectFiles(node, ref dest);
        }
      }
    }

    public static void CollectEntries(FileNode source, ref List<CatalogEntry> dest)
    {
      foreach (FileNode node in source.ChildArray)
      {
        // Unlike CollectFiles, every leaf is included regardless of the settled or hidden flags.
        if (!node.HasChildren)
          dest.Add(new CatalogEntry(node.DisplayName, new StoredValue(node.FullPath)));
        else
          NodeCollector.CollectEntries(node, ref dest);
      }
    }
  }
