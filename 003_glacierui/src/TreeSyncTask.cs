/*
 * Compares a source TreeNode2 tree with a target tree as a background task and reports differences
 * through the ItemRemoved, ItemAdded and ItemChanged callbacks. Do first walks the source with
 * CompareNodes, matching children by Segment; when settings.Enabled is false it then walks the
 * target with FindNewNodes. settings.Mode decides which differences are reported, and
 * settings.Verbose switches the file check from FindSameVersion to a content hash from
 * ComputeHash.
 */
using System;

public class TreeSyncTask : BackgroundTask
{
    #region Fields

    public BackgroundTask.ErrorCallback ItemRemoved;

    public BackgroundTask.ErrorCallback ItemAdded;

    public BackgroundTask.ErrorCallback ItemChanged;

    private SettingsSerializer settings;

    private TreeNode2 sourceTree;

    private TreeNode2 targetTree;

    private long totalCount;

    private long processedCount;

    #endregion Fields

    #region Methods

    protected override void AssignStatus()
    {
        Status = StringResources.GetString(19250);
    }

    public TreeSyncTask(TreeNode2 source, TreeNode2 target, SettingsSerializer options)
    {
        // Totals are computed before ItemCount is read, so ItemCount holds the total shown in the
        // progress text.
        TreeNode2.ComputeTotals(source);

        sourceTree = source;
        targetTree = target;
        totalCount = source.ItemCount;
        settings = options;
        AssignStatus();
    }

    public override bool Do()
    {
        if (Equals(base.Do(), false))
        {
            return false;
        }

        if (this.StopRequested)
        {
            return true;
        }

        var source = this.sourceTree; var target = this.targetTree;
        this.CompareNodes(source, target);

        // The second pass swaps the trees, so FindNewNodes looks for target entries with no
        // counterpart in the source.
        if (!this.settings.Enabled)
        {
            this.FindNewNodes(this.targetTree, this.sourceTree);
        }

        this.Status = null;

        return true;
    }

    /// <summary>
    /// Walks one source folder against its target counterpart. A missing child goes to ItemRemoved
    /// only in the default mode and StorageMode.c, and a missing folder is reported once, not per
    /// file. A matched leaf gets Link set to its target node; in modes b and c a failed version or
    /// hash lookup goes to ItemAdded, otherwise IsComplete is cleared. An error on one child is
    /// reported and the loop moves on.
    /// </summary>
    private void CompareNodes(TreeNode2 source, TreeNode2 target)
    {
        var children = source.Children;
        for (var index = 0; index < children.Length; index++)
        {
            var child = children[index];
            try
            {
                if (!child.HasChildren)
                {
                    this.processedCount++;
                }

                if (this.StopRequested)
                {
                    break;
                }

                // The status text is rebuilt only when a handler exists, but lastTick is reset
                // either way, keeping updates about 500 ms apart.
                if ((Environment.TickCount - lastTick) > 500)
                {
                    if (null != base.ProgressChanged)
                    {
                        this.Status = string.Format(StringResources.GetString(19234), this.processedCount, this.totalCount, child.Segment);
                        base.ProgressChanged(this);
                    }

                    this.lastTick = Environment.TickCount;
                }

                var match = target.FindChild(child.Segment);
                if (null == match)
                {
                    if (default(StorageMode) == settings.Mode || StorageMode.c == settings.Mode)
                    {
                        this.ItemRemoved?.Invoke(child);
                    }

                    continue;
                }

                if (child.HasChildren)
                {
                    this.CompareNodes(child, match);
                    continue;
                }

                child.Link = match;

                if (StorageMode.b == settings.Mode || StorageMode.c == settings.Mode)
                {
                    if (this.settings.Verbose)
                    {
                        // Kind gets the hash of the source file, computed as match.Source selects,
                        // before FindMatch searches the target; if ComputeHash fails, Kind becomes
                        // null.
                        child.Kind = this.ComputeHash(child.FullPath, match.Source);
                        if (null == target.FindMatch(child))
                        {
                            this.ItemAdded?.Invoke(child);
                            continue;
                        }
                    }
                    else if (null == target.FindSameVersion(child))
                    {
                        this.ItemAdded?.Invoke(child);
                        continue;
                    }
                }

                child.IsComplete = false;
            }
            catch (Exception ex)
            {
                this.ReportError(ex, child.FullPath);
            }
        }
    }

    /// <summary>
    /// Walks one tree against another by Segment. An unmatched child is flagged IsMarked, passed to
    /// ItemChanged and not descended into; without an ItemChanged handler it is left unflagged.
    /// Matched folders are searched recursively.
    /// </summary>
    private void FindNewNodes(TreeNode2 source, TreeNode2 target)
    {
        int i;

        var children = source.Children;
        for (i = 0; i < children.Length; i++)
        {
            var child = children[i];
            try
            {
                if (this.StopRequested)
                {
                    break;
                }

                if ((Environment.TickCount - lastTick) > 500)
                {
                    if (null != base.ProgressChanged)
                    {
                        this.Status = string.Format(StringResources.GetString(19316), child.Segment);
                        base.ProgressChanged(this);
                    }

                    this.lastTick = Environment.TickCount;
                }


                var match = target.FindChild(child.Segment);
                if (null == match)
                {
                    if (null != this.ItemChanged)
                    {
                        //如果以前不存在，说明新增
                        child.IsMarked = true;
                        this.ItemChanged(child);
                        continue;

                    }
                }
                else if (child.HasChildren)
                {
                    this.FindNewNodes(child, match);
                }
            }
            catch (Exception ex)
            {
                this.ReportError(ex, child.FullPath);
            }
        }
    }

    /// <summary>
    /// Hashes a file's content according to the NodeSource: the default value uses
    /// ComputeBlockHashes, NodeSource.b uses ComputeChecksum, and any other value leaves the result
    /// null. Progress is raised on every call, without the 500 ms limit. Open or read errors are
    /// reported and null is returned.
    /// </summary>
    private string ComputeHash(string path, NodeSource source)
    {
        string hash = null;

        try
        {
            //更新状态
            if (null != base.ProgressChanged)
            {
                this.Status = string.Format(StringResources.GetString(19287), this.processedCount, this.totalCount, path);
                base.ProgressChanged(this);
            }

            var stream = FileSystemUtil.OpenReadStream(path);
            try
            {
                if (default(NodeSource) == source)
                {
                    hash = HexConverter.a(this.ComputeBlockHashes(stream, stream.Length));
                }
                else if (NodeSource.b == source)
                {
                    hash = HexConverter.a(this.ComputeChecksum(stream, stream.Length));
                }

                stream.Close();
                stream.Dispose();
            }
            finally
            {
                if (null != stream)
                {
                    ((IDisposable)stream).Dispose();
                }
            }
        }
        catch (Exception ex)
        {
            this.ReportError(ex, path);
        }

        return hash;
    }

    #endregion Methods
}
