using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using glacier_ui.Properties;

public static class TransferListController
{
    private static ActivationClient mClient = null;
    private static BufferedListView mListView = null;
    private static Dictionary<int, RequestTask> mTasks = new Dictionary<int, RequestTask>();
    private static Dictionary<int, DownloadListItem> mItemMap = new Dictionary<int, DownloadListItem>();
    private static StatusBanner mStatusBanner = null;
    public static bool autoRefreshEnabled = true;
    private static Timer mRefreshTimer = new Timer();
    private static int mLastReloadTick = Environment.TickCount;
    private static bool mImporting = false;
    private static bool mReloading = false;

    private static ContextMenuStrip mContextMenu = new ContextMenuStrip();
    private static ToolStripMenuItem toggleTaskMenuItem;
    private static ToolStripMenuItem removeTaskMenuItem;
    private static ToolStripMenuItem openFolderMenuItem;
    private static ToolStripMenuItem selectAllTasksMenuItem;
    private static ToolStripMenuItem invertSelectionMenuItem;
    private static ToolStripMenuItem resumeAllTasksMenuItem;
    private static ToolStripMenuItem stopAllTasksMenuItem;
    private static ToolStripMenuItem cancelAllTasksMenuItem;
    private static ToolStripSeparator jobSeparator;
    private static ToolStripMenuItem showJobMenuItem;

    public static event JobHandler JobOpened;
    public static event NotifyHandler ItemsUpdated;
    public static event NotifyHandler ViewChanged;
    public static NotifyHandler itemsRefreshed;

    public static int completedCount;
    public static int queuedCount;
    public static int failedCount;
    public static int pausedCount;
    public static int processedCount;
    public static long totalBytesReceived;
    public static long totalBytesSent;
    public static long totalBytesPending;

    private static int mFilterMode = 0;

    public delegate void JobHandler(ItemInfo _job);
    public delegate void NotifyHandler();

    private static ActivationClient Client
    {
        get
        {
            if (null == mClient)
            {
                mClient = new ActivationClient(1);
                mClient.ConnectionOpened += new ActivationClient.TaskHandler(OnTaskCreated);
            }
            return mClient;
        }
    }

    private static RequestTask[] DisplayedTasks
    {
        get
        {
            List<RequestTask> result;
            lock (mItemMap)
            {
                result = new List<RequestTask>(mItemMap.Values.Count);
                foreach (DownloadListItem item in mItemMap.Values)
                {
                    result.Add(item.Download);
                }
                return result.ToArray();
            }
        }
    }

    public static bool Initialized { get { return null != mListView; } }

    /****************************************************************/
    // FUNCTIONS EXPOSED FOR THE SITE CONTROLLER
    /****************************************************************/

    public static void AttachListView(BufferedListView container)
    {
        if (Initialized) return;
        mListView = container;
        mStatusBanner = new StatusBanner(container);

        mListView.KeyUp += new KeyEventHandler(KeyPressedHandler);

        CreateMenuItems();

        // Timer to Update GUI
        mRefreshTimer.Interval = AppSettings2.AppContext.Events.RefreshInterval * 1000;
        mRefreshTimer.Enabled = true;
        mRefreshTimer.Tick += new EventHandler(RefreshTimerTick);

        AppSettings2.AppContext.Events.Changed += new ChannelEvents.ChangedHandler(settingsChangedHandler);
        ChannelHub.Instance.ClientCreated += new ChannelHub.ChangeHandler(clientCreatedHandler);

        ImportLibrary();
    }

    private static void ReloadIfDue()
    {
        if (Environment.TickCount - mLastReloadTick < 10000)
            return;

        mLastReloadTick = Environment.TickCount;
        ReloadItems();
    }

    public static void ReloadItems()
    {
        if (mImporting)
        {
            RaiseItemsRefreshed();
            return;
        }
        if (mReloading)
            return;

        mReloading = true;
        if (!Client.IsConnected)
        {
            Client.Connect();
        }

        RequestTask[] snapshot = null;
        lock (mTasks)
        {
            snapshot = new RequestTask[mTasks.Count];
            mTasks.Values.CopyTo(snapshot, 0);
        }
        ListExporter exporter = new ListExporter(snapshot);
        exporter.Finished += new RequestTask.ItemEventHandler(exportFinishedHandler);
        Client.Submit(exporter);
    }

    private static void RaiseItemsRefreshed()
    {
        if (null != itemsRefreshed)
        {
            itemsRefreshed();
        }
    }

    private static void ImportLibrary()
    {
        mImporting = true;
        XmlLibraryImporter importer = new XmlLibraryImporter();
        importer.Items += new RequestTask.ItemEventHandler(OnTaskCreated);
        ((RequestTask)importer).Finished += new RequestTask.ItemEventHandler(importFinishedHandler);
        Client.Submit(importer);
    }

    public static void AddItem(RequestTask task)
    {
        if (!Initialized) return;
        if (task is ListExporter) return;

        lock (mTasks)
        {
            if (!mTasks.ContainsKey(task.Id))
            {
                mTasks.Add(task.Id, task);
            }
        }
        if (task is ThrottledFileHasher)
        {
            mStatusBanner.ShowMessage(StringTable.Get(41448));
        }
        ItemRegistry.Add(task);
    }

    public static RequestTask FindItemByName(string name)
    {
        lock (mTasks)
        {
            foreach (int key in mTasks.Keys)
            {
                RequestTask task = mTasks[key];

                if (!(task is ReferenceItem))
                    continue;

                if (name != ((CancelableRequest)task).Items.Name)
                    continue;

                return task;
            }
        }

        return null;
    }

    public static RequestTask[] GetItemsOfType(Type type)
    {
        List<RequestTask> filteredTasksByType = new List<RequestTask>();
        lock (mTasks)
        {
            foreach (int key in mTasks.Keys)
            {
                RequestTask task = mTasks[key];
                if (task.GetType() != type)
                    continue;

                filteredTasksByType.Add(mTasks[key]);
            }
        }
        return filteredTasksByType.ToArray();
    }

    public static void SetFilterMode(int mode)
    {
        if (mFilterMode == mode)
            return;

        mFilterMode = mode;
        RebuildList(true);
    }

    public static void ResumeAllItems()
    {
        RequestTask.accessKeysFailed = false;
        RebuildList(false);

        RequestTask[] snapshot = null;
        lock (mTasks)
        {
            snapshot = new RequestTask[mTasks.Count];
            mTasks.Values.CopyTo(snapshot, 0);
        }
        foreach (RequestTask task in snapshot)
        {
            ResumeTask(task);
        }
    }

    public static void RefreshItemStates()
    {
        RebuildList(false);
        lock (mTasks)
        {
            foreach (int key in mTasks.Keys)
            {
                RequestTask task = mTasks[key];
                if (3 == task.State)
                    continue;

                task.Pause();
            }
        }
    }

    public static void ClearStoredItems()
    {
        RebuildList(false);
        lock (mTasks)
        {
            List<PingTask> pings = new List<PingTask>();
            foreach (int key in mTasks.Keys)
            {
                RequestTask task = mTasks[key];
                if (5 == task.State)
                    continue;

                PingTask ping = null;
                CancelTask(task, out ping);
                if (null != ping)
                {
                    pings.Add(ping);
                }
            }
            foreach (PingTask ping in pings)
            {
                ChannelHub.Instance.PrimaryChannel.Enqueue(ping);
            }
        }
        ChannelHub.Instance.PrimaryChannel.Flush();
        ChannelHub.Instance.TertiaryChannel.Flush();
        ChannelHub.Instance.ReserveChannel.Flush();
        ChannelHub.Instance.ArchiveChannel.Flush();
        RefreshList();
        ReloadItems();
    }

    private static void OnTaskCreated(RequestTask task)
    {
        if (null != mListView && mListView.InvokeRequired)
        {
            mListView.BeginInvoke(new RequestTask.ItemEventHandler(OnTaskCreated), new object[] { task });
            return;
        }

        AddItem(task);
    }

    /****************************************************************/
    // LIST VIEW MANAGEMENT
    /****************************************************************/

    private static void RefreshList()
    {
        mRefreshTimer.Stop();
        List<DownloadListItem> newItems = new List<DownloadListItem>();
        ResetCounters();

        lock (mTasks)
        {
            List<RequestTask> finishedTasks = new List<RequestTask>();
            foreach (int key in mTasks.Keys)
            {
                RequestTask task = mTasks[key];
                totalBytesReceived += task.ByteLimit;
                totalBytesSent += task.TransferredBytes;
                totalBytesPending += task.TotalBytes;

                if (7 == task.State || 5 == task.State)
                {
                    finishedTasks.Add(task);
                    continue;
                }

                CountState(task);
                if (0 == mFilterMode && 2 != task.State)
                {
                    RemoveListItem(task);
                }
                else if (1 == mFilterMode && 1 != task.State)
                {
                    RemoveListItem(task);
                }
                else if (2 == mFilterMode && 4 != task.State)
                {
                    RemoveListItem(task);
                }
                else if (3 == mFilterMode && 6 != task.State)
                {
                    RemoveListItem(task);
                }
                else
                {
                    lock (mItemMap)
                    {
                        if (mItemMap.ContainsKey(task.Id))
                        {
                            if (0 == mFilterMode)
                                mItemMap[task.Id].UpdateDisplay();
                            else
                                mItemMap[task.Id].UpdateStatusText();
                            continue;
                        }

                        DownloadListItem item = new DownloadListItem(task);
                        mItemMap.Add(task.Id, item);
                        newItems.Add(item);
                    }
                }
            }

            if (null != ItemsUpdated)
            {
                ItemsUpdated();
            }

            if (finishedTasks.Count > 0)
            {
                mListView.BeginUpdate();
                foreach (RequestTask task in finishedTasks)
                {
                    RemoveTask(task);
                }
                mListView.EndUpdate();
            }

            if (newItems.Count > 0)
            {
                mListView.BeginUpdate();
                mListView.Items.AddRange(newItems.ToArray());
                mListView.EndUpdate();
            }

            mRefreshTimer.Start();
        }
    }

    private static void SyncTaskStates()
    {
        mRefreshTimer.Stop();
        long activeCount = 0;
        lock (mTasks)
        {
            foreach (int key in mTasks.Keys)
            {
                if (7 == mTasks[key].State)
                {
                    ItemRegistry.Remove(mTasks[key]);
                    continue;
                }
                if (2 == mTasks[key].State)
                {
                    activeCount++;
                    ItemRegistry.Refresh(mTasks[key]);
                }
            }
        }
        if (activeCount < 1)
        {
            ItemRegistry.Reset();
        }
        mRefreshTimer.Start();
    }

    private static void RemoveTask(RequestTask task)
    {
        lock (mTasks)
        {
            if (mTasks.ContainsKey(task.Id))
            {
                mTasks.Remove(task.Id);
            }
            ItemRegistry.Remove(task);
            if (mTasks.Count < 1)
            {
                ItemRegistry.Reset();
            }
        }
        RemoveListItem(task);
    }

    private static void RemoveListItem(RequestTask task)
    {
        DownloadListItem item = null;
        lock (mItemMap)
        {
            if (!mItemMap.TryGetValue(task.Id, out item))
                return;

            mItemMap.Remove(item.Download.Id);
        }
        item.Remove();
    }

    private static void RebuildList(bool refresh)
    {
        lock (mListView)
        {
            mListView.Items.Clear();
            List<Control> progressBars = new List<Control>();
            foreach (Control control in mListView.Controls)
            {
                if (control is ProgressBar)
                {
                    progressBars.Add(control);
                }
            }
            for (int i = 0; i < progressBars.Count; i++)
            {
                mListView.Controls.Remove(progressBars[i]);
                progressBars[i].Dispose();
                progressBars[i] = null;
            }
        }

        lock (mItemMap)
        {
            mItemMap.Clear();
        }

        if (refresh)
        {
            RefreshList();
        }

        if (null != ViewChanged)
        {
            ViewChanged();
        }
    }

    /****************************************************************/
    // ITEM COUNTS
    /****************************************************************/

    private static void ResetCounters()
    {
        completedCount = 0;
        queuedCount = 0;
        failedCount = 0;
        pausedCount = 0;
        processedCount = 0;
        totalBytesReceived = 0;
        totalBytesSent = 0;
        totalBytesPending = 0;
    }

    private static void CountState(RequestTask task)
    {
        processedCount++;
        switch (task.State)
        {
            case 1:
                queuedCount++;
                break;
            case 2:
                completedCount++;
                break;
            case 4:
                failedCount++;
                break;
            case 6:
                pausedCount++;
                break;
        }
    }

    /****************************************************************/
    // TASK ACTIONS
    /****************************************************************/

    private static void CancelTask(RequestTask task, out PingTask ping)
    {
        ping = null;
        task.Cancel();

        ChunkedFileTask chunkedTask = task as ChunkedFileTask;
        if (null != chunkedTask)
        {
            CachedPage page = chunkedTask.Page;
            ChunkedFileTask[] pages = page.Pages;
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].Cancel();
            }
            page.Clear();
        }

        if (task is CancellableTransfer)
        {
            CancellableTransfer transfer = task as CancellableTransfer;
            transfer.Options.Close();
            if (!string.IsNullOrEmpty(transfer.Options.UploadId))
            {
                ping = new PingTask(transfer.config, transfer.Options.UploadId);
                transfer.Options.UploadId = null;
            }
        }
    }

    private static void StopTask(RequestTask task)
    {
        task.Stop();
    }

    private static void ResumeTask(RequestTask task)
    {
        if (2 == task.State || 1 == task.State)
            return;

        if (3 == task.State)
        {
            task.Resume();
            return;
        }
        task.Reset();
    }

    /****************************************************************/
    // MENU PROVIDER
    /****************************************************************/

    private static void CreateMenuItems()
    {
        toggleTaskMenuItem = new ToolStripMenuItem(StringTable.Get(41110));
        toggleTaskMenuItem.Image = Resources.Image87;
        toggleTaskMenuItem.Enabled = false;
        toggleTaskMenuItem.Click += new EventHandler(toggleTaskMenuItemClickHandler);
        toggleTaskMenuItem.ShortcutKeys = Keys.S | Keys.Control;

        removeTaskMenuItem = new ToolStripMenuItem(StringTable.Get(41091));
        removeTaskMenuItem.Image = Resources.Image17;
        removeTaskMenuItem.Enabled = false;
        removeTaskMenuItem.Click += new EventHandler(removeTaskMenuItemClickHandler);
        removeTaskMenuItem.ShortcutKeys = Keys.Z | Keys.Control;

        ToolStripSeparator firstSeparator = new ToolStripSeparator();

        resumeAllTasksMenuItem = new ToolStripMenuItem(StringTable.Get(41151));
        resumeAllTasksMenuItem.Image = Resources.Image76;
        resumeAllTasksMenuItem.Enabled = false;
        resumeAllTasksMenuItem.Click += new EventHandler(resumeAllTasksMenuItemClickHandler);
        resumeAllTasksMenuItem.ShortcutKeys = Keys.S | Keys.Shift | Keys.Control;

        stopAllTasksMenuItem = new ToolStripMenuItem(StringTable.Get(41127));
        stopAllTasksMenuItem.Image = Resources.Image88;
        stopAllTasksMenuItem.Enabled = false;
        stopAllTasksMenuItem.Click += new EventHandler(stopAllTasksMenuItemClickHandler);
        stopAllTasksMenuItem.ShortcutKeys = Keys.T | Keys.Shift | Keys.Control;

        cancelAllTasksMenuItem = new ToolStripMenuItem(StringTable.Get(41288));
        cancelAllTasksMenuItem.Image = Resources.Image16;
        cancelAllTasksMenuItem.Enabled = false;
        cancelAllTasksMenuItem.Click += new EventHandler(cancelAllTasksMenuItemClickHandler);
        cancelAllTasksMenuItem.ShortcutKeys = Keys.Z | Keys.Shift | Keys.Control;

        ToolStripSeparator secondSeparator = new ToolStripSeparator();

        openFolderMenuItem = new ToolStripMenuItem(StringTable.Get(41335));
        openFolderMenuItem.Image = Resources.Image63;
        openFolderMenuItem.Enabled = false;
        openFolderMenuItem.Click += new EventHandler(openFolderMenuItemClickHandler);
        openFolderMenuItem.ShortcutKeys = Keys.O | Keys.Control;

        ToolStripSeparator thirdSeparator = new ToolStripSeparator();

        selectAllTasksMenuItem = new ToolStripMenuItem(StringTable.Get(41246));
        selectAllTasksMenuItem.Image = Resources.Image83;
        selectAllTasksMenuItem.Click += new EventHandler(selectAllTasksMenuItemClickHandler);
        selectAllTasksMenuItem.ShortcutKeys = Keys.A | Keys.Control;

        invertSelectionMenuItem = new ToolStripMenuItem(StringTable.Get(23813));
        invertSelectionMenuItem.Image = Resources.Image84;
        invertSelectionMenuItem.Click += new EventHandler(invertSelectionMenuItemClickHandler);
        invertSelectionMenuItem.ShortcutKeys = Keys.I | Keys.Control;

        jobSeparator = new ToolStripSeparator();

        showJobMenuItem = new ToolStripMenuItem(StringTable.Get(29148));
        showJobMenuItem.Image = Resources.Image86;
        showJobMenuItem.Click += new EventHandler(showJobMenuItemClickHandler);
        showJobMenuItem.ShortcutKeys = Keys.P | Keys.Control;

        mContextMenu.Items.AddRange(new ToolStripItem[]{
            toggleTaskMenuItem, removeTaskMenuItem, firstSeparator,
            resumeAllTasksMenuItem, stopAllTasksMenuItem, cancelAllTasksMenuItem, secondSeparator,
            openFolderMenuItem, thirdSeparator,
            selectAllTasksMenuItem, invertSelectionMenuItem, jobSeparator, showJobMenuItem});

        mContextMenu.Opened += new EventHandler(OpenMenuHandler);

        mListView.ContextMenuStrip = mContextMenu;
    }

    /****************************************************************/
    // MENU VALIDITY
    /****************************************************************/

    private static bool allSelectedTasksAreActive
    {
        get
        {
            foreach (DownloadListItem item in mListView.SelectedItems)
            {
                if (2 != item.Download.State)
                    return false;
            }
            return true;
        }
    }

    private static bool allSelectedTasksArePaused
    {
        get
        {
            foreach (DownloadListItem item in mListView.SelectedItems)
            {
                if (3 != item.Download.State)
                    return false;
            }
            return true;
        }
    }

    private static bool allSelectedTasksAreFailed
    {
        get
        {
            foreach (DownloadListItem item in mListView.SelectedItems)
            {
                if (4 != item.Download.State)
                    return false;
            }
            return true;
        }
    }

    private static bool allSelectedTasksAreFinished
    {
        get
        {
            foreach (DownloadListItem item in mListView.SelectedItems)
            {
                if (6 != item.Download.State)
                    return false;
            }
            return true;
        }
    }

    private static void UpdateMenu()
    {
        bool hasItems = 0 < mListView.Items.Count;
        ListView.SelectedListViewItemCollection selectedItems = mListView.SelectedItems;
        bool hasSelection = (null != selectedItems && 0 < mListView.SelectedItems.Count);

        selectAllTasksMenuItem.Enabled = hasItems;
        invertSelectionMenuItem.Enabled = hasSelection;
        resumeAllTasksMenuItem.Enabled = hasItems;
        stopAllTasksMenuItem.Enabled = hasItems;
        cancelAllTasksMenuItem.Enabled = hasItems;

        if (!hasSelection)
        {
            toggleTaskMenuItem.Enabled = false;
            removeTaskMenuItem.Enabled = false;
            openFolderMenuItem.Enabled = false;
            jobSeparator.Visible = false;
            showJobMenuItem.Visible = false;
            return;
        }

        removeTaskMenuItem.Enabled = hasSelection;
        openFolderMenuItem.Enabled = hasSelection;
        toggleTaskMenuItem.Enabled = false;

        if (allSelectedTasksAreActive)
        {
            toggleTaskMenuItem.Enabled = true;
            toggleTaskMenuItem.Text = StringTable.Get(41229);
            toggleTaskMenuItem.Image = Resources.Image87;
        }
        else if (allSelectedTasksAreFailed || allSelectedTasksArePaused)
        {
            toggleTaskMenuItem.Enabled = true;
            toggleTaskMenuItem.Image = Resources.Image74;
            toggleTaskMenuItem.Text = StringTable.Get(41275);
        }
        else if (allSelectedTasksAreFinished)
        {
            toggleTaskMenuItem.Enabled = true;
            toggleTaskMenuItem.Text = StringTable.Get(41264);
            toggleTaskMenuItem.Image = Resources.Image77;
        }

        if (hasSelection)
        {
            bool isSyncTask = (mListView.SelectedItems[0] as DownloadListItem).Download is SyncTask;
            jobSeparator.Visible = isSyncTask;
            showJobMenuItem.Visible = isSyncTask;
            return;
        }

        jobSeparator.Visible = false;
        showJobMenuItem.Visible = false;
    }

    /****************************************************************/
    // MENU CLICK LOGIC
    /****************************************************************/

    private static void ToggleSelectedTasks()
    {
        if (allSelectedTasksAreActive)
        {
            foreach (DownloadListItem item in mListView.SelectedItems)
            {
                StopTask(item.Download);
            }
        }
        else if (allSelectedTasksAreFailed || allSelectedTasksArePaused || allSelectedTasksAreFinished)
        {
            foreach (DownloadListItem item in mListView.SelectedItems)
            {
                ResumeTask(item.Download);
            }
        }
        RebuildList(true);
    }

    private static void RemoveSelectedTasks()
    {
        foreach (DownloadListItem item in mListView.SelectedItems)
        {
            PingTask ping = null;
            CancelTask(item.Download, out ping);
            if (null != ping)
            {
                ChannelHub.Instance.PrimaryChannel.Enqueue(ping);
            }
        }
        RebuildList(true);
        ReloadItems();
    }

    private static void ResumeDisplayedTasks()
    {
        RequestTask.accessKeysFailed = false;
        RequestTask[] tasks = DisplayedTasks;
        RebuildList(false);
        foreach (RequestTask task in tasks)
        {
            ResumeTask(task);
        }
        RebuildList(true);
    }

    private static void StopDisplayedTasks()
    {
        RequestTask[] tasks = DisplayedTasks;
        RebuildList(false);
        foreach (RequestTask task in tasks)
        {
            StopTask(task);
        }
        RebuildList(true);
    }

    private static void CancelDisplayedTasks()
    {
        RequestTask[] tasks = DisplayedTasks;
        RebuildList(false);
        foreach (RequestTask task in tasks)
        {
            PingTask ping = null;
            CancelTask(task, out ping);
            if (null != ping)
            {
                ChannelHub.Instance.PrimaryChannel.Enqueue(ping);
            }
        }
        RebuildList(true);
        ReloadItems();
    }

    private static void OpenAssignedLocation()
    {
        ListView.SelectedListViewItemCollection selectedItems = mListView.SelectedItems;
        if (null == selectedItems || 0 == mListView.SelectedItems.Count)
        {
            Log.ErrorLog.Write(StringTable.Get(41261));
            return;
        }
        string fileName = (mListView.SelectedItems[0] as DownloadListItem).FileName;
        Process.Start(StringTable.Get(19422), StringTable.Get(41457) + fileName);
    }

    private static void SelectAllTasks()
    {
        foreach (ListViewItem item in mListView.Items)
        {
            item.Selected = true;
        }
    }

    private static void InvertSelection()
    {
        foreach (ListViewItem item in mListView.Items)
        {
            item.Selected = !item.Selected;
        }
    }

    private static void OpenSelectedJob()
    {
        if (0 == mListView.SelectedItems.Count)
            return;

        SyncTask task = (mListView.SelectedItems[0] as DownloadListItem).Download as SyncTask;
        if (null != task && null != JobOpened)
        {
            JobOpened(task.CurrentState);
        }
    }

    /****************************************************************/
    // EVENT HANDLERS
    /****************************************************************/

    private static void KeyPressedHandler(object sender, KeyEventArgs e)
    {
        if (Keys.Delete == e.KeyCode)
        {
            RemoveSelectedTasks();
        }
    }

    private static void RefreshTimerTick(object sender, EventArgs e)
    {
        try
        {
            ReloadIfDue();
        }
        catch (Exception ex)
        {
            Log.ErrorLog.Write(StringTable.Get(41389) + ex.ToString());
        }

        if (autoRefreshEnabled)
        {
            RefreshList();
        }
        SyncTaskStates();
    }

    private static void settingsChangedHandler()
    {
        mRefreshTimer.Interval = AppSettings2.AppContext.Events.RefreshInterval * 1000;
    }

    private static void clientCreatedHandler(ActivationClient client)
    {
        client.ConnectionOpened += new ActivationClient.TaskHandler(OnTaskCreated);
    }

    private static void exportFinishedHandler(RequestTask task)
    {
        mLastReloadTick = Environment.TickCount;
        mReloading = false;
        RaiseItemsRefreshed();
    }

    private static void importFinishedHandler(RequestTask task)
    {
        mImporting = false;
    }

    private static void toggleTaskMenuItemClickHandler(object sender, EventArgs e)
    {
        ToggleSelectedTasks();
    }

    private static void removeTaskMenuItemClickHandler(object sender, EventArgs e)
    {
        RemoveSelectedTasks();
    }

    private static void resumeAllTasksMenuItemClickHandler(object sender, EventArgs e)
    {
        ResumeDisplayedTasks();
    }

    private static void stopAllTasksMenuItemClickHandler(object sender, EventArgs e)
    {
        StopDisplayedTasks();
    }

    private static void cancelAllTasksMenuItemClickHandler(object sender, EventArgs e)
    {
        CancelDisplayedTasks();
    }

    private static void openFolderMenuItemClickHandler(object sender, EventArgs e)
    {
        OpenAssignedLocation();
    }

    private static void selectAllTasksMenuItemClickHandler(object sender, EventArgs e)
    {
        SelectAllTasks();
    }

    private static void invertSelectionMenuItemClickHandler(object sender, EventArgs e)
    {
        InvertSelection();
    }

    private static void showJobMenuItemClickHandler(object sender, EventArgs e)
    {
        OpenSelectedJob();
    }

    private static void OpenMenuHandler(object sender, EventArgs e)
    {
        UpdateMenu();
    }
}
