/*
 * Builds a TreeNode2 tree under a given node from a folder on disk, as a background task. Do
 * checks the base task and a stop request, runs the recursive ScanFolder, then sets a finished
 * status. Folders join the tree only if something was added under them, and empty files are left
 * out. Listing and entry errors are reported and the scan moves on to the next entry.
 */
using System;

public class FolderScanTask : BackgroundTask
{
    #region Fields

    private TreeNode2 root;

    private string folderPath;

    #endregion Fields

    #region Methods

    protected override void AssignStatus()
    {
        this.Status = StringResources.GetString(19452);
    }

    public FolderScanTask(TreeNode2 node, string path)
    {
        root = node;

        folderPath = path;

        this.AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do())
        {
            return false;
        }

        if (this.StopRequested)
        {
            // A stop seen before the scan starts counts as success, not failure.
            return true;
        }

        this.ScanFolder(this.root, this.folderPath);

        this.Status = StringResources.GetString(19413);

        return true;
    }

    // 使用递归方法扫描文件夹
    private void ScanFolder(TreeNode2 parent, string path)
    {
        string[] entries = null;

        try
        {
            entries = FileSystemUtil.ListAllEntries(path);
        }
        catch (Exception ex)
        {
            // The folder then adds no children, so the caller drops its node, unless it is the
            // root.
            this.ReportError(ex, path);

            // 结束递归
            return;
        }

        foreach (string entry in entries)
        {
            try
            {
                if (this.StopRequested)
                {
                    break;
                }

                this.Status = StringResources.GetString(19336) + entry;

                // Progress is raised at most about once per 500 ms; lastTick is updated even when
                // no handler is attached.
                if ((Environment.TickCount - lastTick) > 500)
                {
                    this.ProgressChanged?.Invoke(this);
                    lastTick = Environment.TickCount;
                }

                if (FileSystemUtil.IsDirectory(entry))
                {
                    var folderNode = new TreeNode2(FileSystemUtil.GetFileName(entry));
                    // The subfolder is scanned before it is attached, so a folder holding only
                    // empty files or empty subfolders never enters the tree.
                    this.ScanFolder(folderNode, entry);
                    if (folderNode.HasChildren)
                    {
                        parent.AddChild(folderNode);
                    }

                    // 跳出本次循环
                    continue;
                }

                var size = FileSystemUtil.GetFileSize(entry);
                if (0 != size)
                {
                    var fileNode = new TreeNode2(FileSystemUtil.GetFileName(entry));
                    fileNode.Size = size;
                    fileNode.Modified = FileSystemUtil.GetLastWriteTime(entry);
                    parent.AddChild(fileNode);
                }
            }
            catch (Exception ex)
            {
                // A failure on one entry is reported and the loop goes on with its siblings.
                this.ReportError(ex, entry);
            }
        }
    }

    #endregion Methods
}
