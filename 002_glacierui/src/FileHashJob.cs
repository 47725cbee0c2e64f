/*
 * Builds a tree of the files under a root directory, recording each non-empty file's size and last
 * write time. Zero-byte files are left out, and so are directories that end up empty. Execute runs
 * the inherited checks, then ScanDirectory recurses from the root node. Failures on single entries
 * go through ReportError, and ProgressChanged is raised at most about twice a second.
 */
using System;
using System.Windows.Forms;

public class FileHashJob : ScanTask
{
    private TreeNode2 rootNode;
    private string rootPath;

    protected override void AssignStatus()
    {
        Status = StringTable2.Get(31227);
    }

    public FileHashJob(TreeNode2 node, string path)
    {
        rootNode = node;

        this.rootPath = path;

        AssignStatus();
    }

    /// <summary>
    /// Returns false only when the base run fails. A cancel before scanning still returns true, but
    /// the tree stays empty and the status is not changed.
    /// </summary>
    public override bool Execute()
    {
        var succeeded = base.Execute();

        if (!succeeded)
            return false;

        if (isCancelRequested)
            return true;

        this.ScanDirectory(rootNode, this.rootPath);

        Status = StringTable2.Get(31202);
        return true;
    }

    private void ScanDirectory(TreeNode2 node, string path)
    {
        string[] entries = null;

        // If the directory cannot be listed, the error is reported and this node gets no children,
        // so the caller does not attach it.
        try
        {
            entries = FileHelper.GetChildPaths(path);
        }
        catch (Exception e)
        {
            this.ReportError(e, path);
            return;
        }

        foreach (var entry in entries)
        {
            try
            {
                if (isCancelRequested)
                    return;

                Status = StringTable2.Get(31183) + entry;

                // lastReportTick is shared across the whole recursion, so reports are spaced by
                // more than 500 ms of TickCount however deep the scan goes.
                if (System.Environment.TickCount - lastReportTick > 500)
                {
                    if (base.ProgressChanged != null)
                        base.ProgressChanged(this);

                    lastReportTick = System.Environment.TickCount;
                }

                if (FileHelper.IsDirectory(entry))
                {
                    var directory = new TreeNode2(FileHelper.GetFileName(entry));

                    this.ScanDirectory(directory, entry);

                    // A subdirectory is attached only if it holds at least one non-empty file
                    // somewhere below it.
                    if (directory.HasChildren)
                        node.AddChild(directory);

                    continue;
                }

                long size = FileHelper.GetFileSize(entry);

                if (0L == size)
                    continue;

                var file = new TreeNode2(FileHelper.GetFileName(entry));

                file.Size = size;
                file.Modified = FileHelper.GetLastWriteTime(entry);

                node.AddChild(file);
            }
            catch (Exception e)
            {
                this.ReportError(e, entry);
            }
        }
    }
}
