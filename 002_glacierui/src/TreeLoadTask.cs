/*
 * Compares a source tree against a target tree and reports each difference through callbacks. The
 * constructor fixes the progress total. Execute first walks the source, recursing into matched
 * folders and checking matched leaves by hash or version. When Visible is set, it then walks the
 * target to find nodes that are absent from the source. Status text is refreshed at most about
 * every 500 ms, and an exception on one node is reported without stopping the walk.
 */
using System;
using System.IO;

public class TreeLoadTask : ScanTask
{
    /// <summary>
    /// OnLoaded fires for source nodes with no target match in modes 0 and 2. OnFailed fires for
    /// matched leaves that fail the check, and OnMissing fires for target nodes absent from the
    /// source.
    /// </summary>
    public ScanTask.ItemCallback OnLoaded;
    public ScanTask.ItemCallback OnFailed;
    public ScanTask.ItemCallback OnMissing;

    private Options _options;
    private TreeNode2 _source;
    private TreeNode2 _target;
    private long _total;
    private long _processed;

    protected override void AssignStatus()
    {
        Status = StringTable2.Get(30213);
    }

    public TreeLoadTask(TreeNode2 source, TreeNode2 target, Options options)
    {
        // Totals are recalculated before ItemCount is read, so the progress denominator matches
        // the tree as it is now.
        TreeNode2.RecalculateTotals(source);
        _total = source.ItemCount;
        _source = source;
        _target = target;
        _options = options;
        AssignStatus();
    }

    public override bool Execute()
    {
        if (!base.Execute())
            return false;

        // A cancel requested before the walk starts still returns true, as a normal finish does.
        if (isCancelRequested)
            return true;

        CompareSource(_source, _target);
        if (_options.Visible)
            CompareTarget(_target, _source);

        // Clearing Status marks the end of the run for anything showing progress.
        Status = null;
        return true;
    }

    private void CompareSource(TreeNode2 source, TreeNode2 target)
    {
        foreach (TreeNode2 node in source.Children)
        {
            try
            {
                // Only leaves are counted, and before the cancel check, so a cancelled run has
                // already counted the node it stopped at.
                if (!node.HasChildren)
                    _processed++;

                if (isCancelRequested)
                    return;

                // If the last report was at tick 10000 and the current tick is 10600, the
                // difference 600 exceeds 500 and a report is made. Either way, lastReportTick is
                // reset whenever the interval has passed.
                if (Environment.TickCount - lastReportTick > 500L)
                {
                    if (null != ProgressChanged)
                    {
                        Status = string.Format(StringTable2.Get(30261), _processed, _total, node.Name);
                        ProgressChanged(this);
                    }
                    lastReportTick = Environment.TickCount;
                }

                // Matching is by name among the direct children of the current target node only.
                TreeNode2 match = target.FindChild(node.Name);
                if (null == match)
                {
                    if (0 == _options.Mode || 2 == _options.Mode)
                    {
                        if (null != OnLoaded)
                            OnLoaded(node);
                    }
                    continue;
                }

                if (node.HasChildren)
                {
                    CompareSource(node, match);
                    continue;
                }

                // Target is linked before the checks, so a leaf that fails still points to its
                // match.
                node.Target = match;

                if (1 == _options.Mode || 2 == _options.Mode)
                {
                    if (_options.Expanded)
                    {
                        // The match's Attributes value selects the hash kind: 0 for chunked, 1 for
                        // MD5.
                        node.Path = ComputeHash(node.FullPath, match.Attributes);
                        if (null == target.FindByNameAndPath(node))
                        {
                            if (null != OnFailed)
                                OnFailed(node);
                            continue;
                        }
                    }
                    else if (null == target.FindSameVersion(node))
                    {
                        if (null != OnFailed)
                            OnFailed(node);
                        continue;
                    }
                }

                // A matched leaf is excluded only if it passes the mode's check, or always in mode
                // 0.
                node.IsIncluded = false;
            }
            catch (Exception ex)
            {
                ReportError(ex, node.FullPath);
            }
        }
    }

    private void CompareTarget(TreeNode2 target, TreeNode2 source)
    {
        foreach (TreeNode2 node in target.Children)
        {
            try
            {
                if (isCancelRequested)
                    return;

                if (Environment.TickCount - lastReportTick > 500L)
                {
                    if (null != ProgressChanged)
                    {
                        Status = string.Format(StringTable2.Get(30275), node.Name);
                        ProgressChanged(this);
                    }
                    lastReportTick = Environment.TickCount;
                }

                TreeNode2 match = source.FindChild(node.Name);
                if (null == match && null != OnMissing)
                {
                    // Target-only nodes are marked read-only before the callback sees them.
                    node.IsReadOnly = true;
                    OnMissing(node);
                    continue;
                }

                if (node.HasChildren)
                    CompareTarget(node, match);
            }
            catch (Exception ex)
            {
                ReportError(ex, node.FullPath);
            }
        }
    }

    /// <summary>
    /// Returns null for a hash type other than 0 or 1, or when opening or reading the file throws
    /// after the error is reported.
    /// </summary>
    private string ComputeHash(string path, int hashType)
    {
        string hash = null;
        try
        {
            if (null != ProgressChanged)
            {
                Status = string.Format(StringTable2.Get(30304), _processed, _total, path);
                ProgressChanged(this);
            }

            using (FileStream stream = FileHelper.OpenForRead(path))
            {
                if (0 == hashType)
                    hash = HexConverter.ToHexString(ComputeChunkedHash(stream, stream.Length));
                else if (1 == hashType)
                    hash = HexConverter.ToHexString(ComputeMd5(stream, stream.Length));

                stream.Close();
            }
        }
        catch (Exception ex)
        {
            ReportError(ex, path);
        }
        return hash;
    }
}
