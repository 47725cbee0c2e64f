/*
 * Base for scan jobs: it turns exceptions into error nodes for ItemReceived, and it holds the
 * progress callback and last-report tick that subclasses use for throttling.
 */
using System;
using System.Security.Cryptography;
using System.IO;

public abstract class ScanTask : UploadState
{
    public delegate void ItemCallback(TreeNode2 item);

    public ItemCallback ItemReceived;
    public AppInfo.ItemEventHandler ProgressChanged;

    protected long lastReportTick;

    // The names another part calls ProgressChanged and lastReportTick by.
    public AppInfo.ItemEventHandler b { get { return this.ProgressChanged; } set { this.ProgressChanged = value; } }
    protected long us { get { return this.lastReportTick; } set { this.lastReportTick = value; } }

    public ScanTask() : base(null)
    {
        isCompleted = false;
    }

    /// <summary>
    /// The error node is marked as a directory. Its Path holds the exception type name and message
    /// joined by a table string, and the node is dropped if nothing is subscribed.
    /// </summary>
    protected void ReportError(Exception error, string path)
    {
        Label = error.GetType().ToString();

        Message = error.Message;

        var item = new TreeNode2(path);

        item.IsDirectory = true;

        item.Path = Label + StringTable2.Get(31104) + Message;

        if (ItemReceived != null)
            ItemReceived(item);
    }
}
