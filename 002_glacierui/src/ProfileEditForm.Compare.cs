/// <summary>
/// The comparison the form starts when it opens and on Scan: the folder is listed into the local
/// tree and the stored inventory under the vault folder into the remote tree, both on the form's
/// queue; once both are listed, the comparison sorts the local files into added and changed and,
/// with the Visible option, the vault's files that are gone from the folder into removed. Errors on
/// the way are gathered as ignored. The console sync tool runs the same jobs.
/// </summary>
public partial class ProfileEditForm
{
    private void d()
    {
        // The jobs report back through the window's thread, which needs the window's handle: made
        // here, since the constructor starts the first comparison before the window is shown.
        if (!IsHandleCreated)
        {
            CreateHandle();
        }
        uploadNodes = new TreeNode2(uploadFileName);
        unchangedNodes = new TreeNode2(uploadArchiveName);
        addedNodes = new TreeNode2(uploadFileName);
        changedNodes = new TreeNode2(uploadFileName);
        removedNodes = new TreeNode2(uploadArchiveName);
        ignoredNodes = new TreeNode2(string.Empty);
        loadTask = null;

        hashJob = new FileHashJob(uploadNodes, uploadFileName);
        hashJob.ItemReceived += new ScanTask.ItemCallback(this.AddIgnoredNode);
        hashJob.ProgressChanged += new AppInfo.ItemEventHandler(this.ShowTaskStatus);
        hashJob.Finished += new AppInfo.ItemEventHandler(this.OnTreeListed);
        scanTask = new TreeScanTask(unchangedNodes, vaultDescription.Items, uploadArchiveName);
        scanTask.ItemReceived += new ScanTask.ItemCallback(this.AddIgnoredNode);
        scanTask.ProgressChanged += new AppInfo.ItemEventHandler(this.ShowTaskStatus);
        scanTask.Finished += new AppInfo.ItemEventHandler(this.OnTreeListed);
        TaskQueue.Enqueue(hashJob);
        TaskQueue.Enqueue(scanTask);
    }

    /// <summary>
    /// The comparison counts the local files when it is made, so it is made when the second list
    /// has ended; a stopped list starts none.
    /// </summary>
    private void OnTreeListed(AppInfo task)
    {
        if (hashJob.State < 6 || scanTask.State < 6 || loadTask != null)
        {
            return;
        }
        loadTask = new TreeLoadTask(uploadNodes, unchangedNodes, options);
        loadTask.ItemReceived += new ScanTask.ItemCallback(this.AddIgnoredNode);
        loadTask.ProgressChanged += new AppInfo.ItemEventHandler(this.ShowTaskStatus);
        loadTask.OnLoaded += new ScanTask.ItemCallback(this.RebaseAddedNode);
        loadTask.OnFailed += new ScanTask.ItemCallback(this.RebaseChangedNode);
        loadTask.OnMissing += new ScanTask.ItemCallback(this.MoveToRemoved);
        loadTask.Finished += new AppInfo.ItemEventHandler(this.OnTaskCompleted);
        TaskQueue.Enqueue(loadTask);
    }
}
