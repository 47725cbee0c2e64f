/*
 * Turns a flat list of catalog entries whose text holds backslash-separated paths into a FileNode
 * tree under a given node. Do runs the base checks, then Parse, which recurses once per new folder
 * level and rescans the whole list with a longer prefix each time. Leaf nodes take their checksum
 * and size from the entry's tag when it is complete, otherwise from the entry itself. Per-entry
 * failures are reported through RecordFailure, and progress through ProgressChanged.
 */
using System;
using System.Collections.Generic;

    public class ImportJob : JobBase
    {
        #region Constructor & methods
        FileNode NextNode;
        CatalogEntry[] Sources;
        string Prefix;

        protected override void AssignStatus()
        {
            Status = "Downloading data from Glacier...";
        }

        public ImportJob(FileNode Node, CatalogEntry[] source, string prefix)
        {
            NextNode = Node;

            // Sets the initial status text before the job is run.
            AssignStatus();

            Sources = source;

            Prefix = prefix;
        }

        public override bool Do()
        {
            if (!base.Do())
                return false;

            // A job already cancelled reports success without building anything.
            if (Cancel)
                return true;

            Parse(NextNode, Sources, Prefix);

            Status = "Download files from Glacier complete.";

            return true;
        }

        void Parse(FileNode ParentNode, CatalogEntry[] Children, string Parent)
        {
            FileNode node = null;
            List<string> newFolders = new List<string>();

            foreach (CatalogEntry _data in Children)
            {
                try
                {
                    if (Cancel)
                        return;

                    Status = "Downloading " + _data.Info.Text;

                    // Throttles progress callbacks to at most one per 500 ms of tick count; the
                    // delegate is copied to a local so the null check and the call use the same
                    // value.
                    if ((System.Environment.TickCount - LastReportTick) > 500)
                    {
                        DownloadJob.CompletionCallback callback = this.ProgressChanged;
                        if (callback != null)
                            callback(this);

                        LastReportTick = System.Environment.TickCount;
                    }

                    string S = _data.Info.Text;

                    if (!string.IsNullOrEmpty(Parent))
                    {
                        // Only entries under the current prefix belong to this level; for prefix
                        // "a\", the entry "a\x.txt" becomes "x.txt".
                        if (!S.StartsWith(Parent))
                            continue;

                        S = S.Remove(0, Parent.Length);

                        if (string.IsNullOrEmpty(S))
                            continue;
                    }

                    int index = S.IndexOf("\\");

                    // An index of 0 (text starting with a backslash) falls through and is treated
                    // as a file.
                    if (index > 0)
                    {
                        string dir = S.Substring(0, index + 1);

                        // With entries "a\x.txt" and "a\y.txt", only the first creates folder "a";
                        // its recursion with prefix "a\" adds both files, so the second is skipped
                        // here.
                        if (newFolders.Contains(dir))
                            continue;

                        newFolders.Add(dir);

                        FileNode folder = new FileNode(dir);
                        ParentNode.AddChild(folder);

                        Parse(folder, Children, Parent + dir);
                        continue;
                    }

                    node = new FileNode(S);
                    node.DisplayName = _data.Name;
                    node.Timestamp = _data.Info.Timestamp;

                    if (_data.Info.Tag.IsComplete)
                    {
                        node.Size = _data.Info.Tag.Bytes;
                        node.Category = _data.Info.Tag.MD5;
                        node.Kind = ChecksumMode.MD5;
                    }
                    else
                    {
                        node.Size = _data.Size;
                        node.Category = _data.Tag;
                        node.Kind = ChecksumMode.ETag;
                    }

                    ParentNode.AddChild(node);
                }
                catch (Exception E)
                {
                    // The failing entry is skipped and the loop continues with the next one.
                    RecordFailure(E, _data.Info.Text);
                }
            }

        }
        #endregion
    }
