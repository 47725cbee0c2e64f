/*
 * Turns user actions such as dialogs, confirmations and file pickers into background tasks placed
 * on the queues of EventHub.Current, and reacts to those tasks as their state changes. Tasks from
 * one batch share a CacheEntry whose Ticks counter, changed only under its SyncRoot lock, tracks
 * how many are still pending. When that counter reaches zero, the handlers save the inventory and
 * invoke QuotaExceeded, QueueDrained or ConnectionDropped. Between completions the inventory is
 * also saved at most about every five seconds. Large files are split into parts and, when a byte
 * limit is set, spread over four-hour slots.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

public static partial class FileTransfer
{
    /// <summary>
    /// State on which HandleTaskProgress and HandleTaskDone raise TaskCompleted before doing their
    /// other work.
    /// </summary>
    private const int StateFinished = 6;
    /// <summary>
    /// State the handlers treat as success. It triggers inventory updates, share requests, the
    /// version comparison and the cleanup after a deletion.
    /// </summary>
    private const int StateSucceeded = 7;

    /// <summary>
    /// Environment.TickCount value at the last periodic save. HandleTaskProgress and HandleTaskDone
    /// both read and write it, so between them a periodic save happens at most once per 5000 ms.
    /// </summary>
    private static long lastSaveTicks;

    /// <summary>
    /// These three are plain delegate fields, not events, so any code may replace or invoke them;
    /// each is null-checked before use. QuotaExceeded is invoked by HandleTaskProgress when a batch
    /// counter reaches zero.
    /// </summary>
    public static RefreshCallback QuotaExceeded;
    /// <summary>
    /// Invoked by QueueWithDelay or DecrementPending when an upload batch counter reaches zero.
    /// </summary>
    public static RefreshCallback QueueDrained;
    /// <summary>
    /// Invoked by HandleTaskDone when the counter shared by a scan's uploads reaches zero.
    /// </summary>
    public static RefreshCallback ConnectionDropped;

    public static event RefreshCallback Refreshed;
    public static event StatusCallback StatusReported;
    public static event TaskCallback TaskCompleted;

    public delegate void RefreshCallback();
    public delegate void StatusCallback(string _parameter);
    public delegate void TaskCallback(AppInfo _task);

    /// <summary>
    /// Does nothing when there are no subscribers. A null or empty text is replaced by the Theme
    /// setting's string, so RaiseStatus(null) restores the default status.
    /// </summary>
    public static void RaiseStatus(string _text)
    {
        if (StatusReported == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(_text))
        {
            _text = AppSettings.Instance.Theme.StringValue;
        }
        StatusReported(_text);
    }

    public static DialogResult PromptForSettings()
    {
        // Unless this is the limited edition with two or more accounts, the account dialog is
        // shown. The account is added only when the user confirms with OK.
        if (!AppState.IsLimitedEdition || NameFormatter.Accounts.Length < 2)
        {
            StorageSettingsDialog form = new StorageSettingsDialog(null);
            if (DialogResult.OK != form.ShowDialog())
            {
                return form.DialogResult;
            }
            NameFormatter.AddAccount(form.Settings);
            return form.DialogResult;
        }

        // In the limited edition with two or more accounts, no dialog is shown. The user may open
        // a mailto help link instead, and the method always returns Cancel.
        string message = glacier_ui.Properties.Resources.TextBz + StringTable2.Get(20260) + glacier_ui.Properties.Resources.TextBx;
        DialogResult result = MessageBox.Show(message, ReportStrings.DebugInfo, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
        if (DialogResult.Yes == result)
        {
            HelpLauncher.ShowHelpFile(ReportStrings.Mailto(StringTable2.Get(23299)));
        }
        return DialogResult.Cancel;
    }

    /// <summary>
    /// Returns _text unchanged when either argument is null or empty, or when there is no prefix
    /// match; for example, ("abc", "ab") gives "c". The StartsWith overload with one string
    /// argument compares using the current culture.
    /// </summary>
    public static string TrimPrefix(string _text, string _prefix)
    {
        if (string.IsNullOrEmpty(_prefix))
        {
            return _text;
        }
        if (string.IsNullOrEmpty(_text))
        {
            return _text;
        }
        if (_text.StartsWith(_prefix))
        {
            _text = _text.Remove(0, _prefix.Length);
        }
        return _text;
    }

    /// <summary>
    /// The Priority setting holds the day of the month of the last check, so at most one check is
    /// queued per day number. Because only the day number is kept, the 5th of a later month matches
    /// a stored 5 and is skipped. The day is stored as soon as the check is queued, not when it
    /// succeeds.
    /// </summary>
    public static void CheckDailyReset()
    {
        bool enabled = AppSettings.Instance.KeepAlive.BoolValue;
        if (enabled == false) return;
        if (AppSettings.Instance.Priority.IntValue == DateTime.Now.Day) return;
        VersionCheckTask check = new VersionCheckTask();
        check.StateChanged += new AppInfo.ItemEventHandler(OnVersionChecked);
        EventHub.Current.Third.Enqueue(check);
        AppSettings.Instance.Priority.IntValue = DateTime.Now.Day;
    }

    /// <summary>
    /// This handler may run on a worker thread. If a form is open and needs invoking, the handler
    /// re-posts itself to that form's thread and returns; with no open forms it runs on the calling
    /// thread. Refreshed fires when the reported version string differs in any way from
    /// ProductVersion.
    /// </summary>
    private static void OnVersionChecked(AppInfo _task)
    {
        if (StateSucceeded != _task.State)
        {
            return;
        }
        Form owner = (Application.OpenForms.Count > 0) ? Application.OpenForms[0] : null;
        if ((owner != null) && owner.InvokeRequired)
        {
            owner.BeginInvoke(new AppInfo.ItemEventHandler(OnVersionChecked), new object[] { _task });
            return;
        }
        VersionCheckTask check = (VersionCheckTask)_task;
        if (check.LatestVersion != ReportStrings.ProductVersion)
        {
            if (Refreshed != null)
            {
                Refreshed();
            }
        }
    }

    /// <summary>
    /// The message template receives the task's Status, Label, Message and a resource text, in that
    /// order.
    /// </summary>
    public static void ShowTaskError(AppInfo _task)
    {
        string message = string.Format(StringTable2.Get(23358), _task.Status, _task.Label, _task.Message, glacier_ui.Properties.Resources.TextBy);
        MessageBox.Show(message, ReportStrings.DebugInfo, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// Multiple files may be chosen. They are opened into the current folder, last path and current
    /// view.
    /// </summary>
    public static void SelectFiles()
    {
        OpenFileDialog form = new OpenFileDialog();
        form.Multiselect = true;
        if (DialogResult.OK != form.ShowDialog())
        {
            return;
        }
        OpenFiles(FileWriter.CurrentFolder, FileWriter.LastPath, form.FileNames, FileWriter.CurrentView);
    }

    /// <summary>
    /// The first selected file is saved in the Language setting, which seeds InitialDirectory the
    /// next time the picker opens.
    /// </summary>
    public static void BrowseForInput(IntPtr _owner)
    {
        FilePicker inputFile = new FilePicker();
        inputFile.AllowMultiple = true;
        inputFile.InitialDirectory = AppSettings.Instance.Language.StringValue;
        if (!inputFile.ShowFileDialog(_owner))
        {
            return;
        }
        AppSettings.Instance.Language.StringValue = inputFile.SelectedFiles[0];
        OpenFiles(FileWriter.CurrentFolder, FileWriter.LastPath, inputFile.SelectedFiles, FileWriter.CurrentView);
    }

    /// <summary>
    /// Cancelling either dialog aborts. The settings form's LimitBytes decides in QueueWithDelay
    /// whether uploads are spread over time slots.
    /// </summary>
    public static void ChooseOutputPath(IntPtr _owner)
    {
        SettingsForm4 form = new SettingsForm4();
        if (DialogResult.OK != form.ShowDialog())
        {
            return;
        }
        FilePicker otherInputFile = new FilePicker();
        otherInputFile.InitialDirectory = AppSettings.Instance.Layout.StringValue;
        if (!otherInputFile.ShowFileDialog(_owner))
        {
            return;
        }
        AppSettings.Instance.Layout.StringValue = otherInputFile.SelectedFiles[0];
        QueueWithDelay(FileWriter.CurrentFolder, FileWriter.SelectedItemsArray, otherInputFile.SelectedFiles[0], form.LimitBytes);
    }

    /// <summary>
    /// The count picks a singular or plural message, and only the singular form reads items[0].
    /// With no selection the plural text shows a count of 0.
    /// </summary>
    public static void ConfirmRemoveItems()
    {
        FileEntry[] items = FileWriter.SelectedItemsArray;
        string message = (items.Length == 1)
            ? string.Format(StringTable2.Get(23409), items[0].Payload.Name)
            : string.Format(StringTable2.Get(23328), items.Length);
        string caption = (items.Length == 1) ? StringTable2.Get(23477) : StringTable2.Get(23432);
        DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (DialogResult.Yes != result)
        {
            return;
        }
        EnqueueItems(FileWriter.CurrentFolder, items, FileWriter.CurrentView);
    }

    /// <summary>
    /// The counter starts at the item count rather than rising per enqueue, so HandleTaskProgress
    /// counts down from the full batch size. An empty array queues nothing, so QuotaExceeded is
    /// never invoked for it.
    /// </summary>
    public static void EnqueueItems(TaskContext _context, FileEntry[] _items, FolderInfo _folder)
    {
        CacheEntry cacheEntry = new CacheEntry(_items.Length, _folder);
        foreach (FileEntry item in _items)
        {
            ResourceRequestTask request = new ResourceRequestTask(_context, item);
            request.Credentials = NameFormatter.SelectedAccount;
            request.Context = cacheEntry;
            request.StateChanged += new AppInfo.ItemEventHandler(HandleTaskProgress);
            EventHub.Current.Third.Enqueue(request);
        }
        TypeCatalog.RefreshTasks();
    }

    /// <summary>
    /// Runs on every state change of each request in a batch. Work under the lock is serialized per
    /// CacheEntry, while lastSaveTicks is shared across all batches.
    /// </summary>
    public static void HandleTaskProgress(AppInfo _task)
    {
        if (StateFinished == _task.State)
        {
            if (TaskCompleted != null)
            {
                TaskCompleted(_task);
            }
        }
        lock (_task.Context.SyncRoot)
        {
            // On success, the requested resource name is removed from the batch's job inventory.
            if (StateSucceeded == _task.State)
            {
                _task.Context.Job.RemoveEntry((_task as ResourceRequestTask).ResourceName);
            }
            if (Environment.TickCount - lastSaveTicks > 5000L)
            {
                VaultFileStore.SaveInventory(_task.Credentials.Id, _task.config, _task.Context.Job);
                VaultNotifier.RaiseVaultChanged(_task.config, _task.Context.Job);
                lastSaveTicks = Environment.TickCount;
            }
            // Once the counter is at zero, later calls return here, so the completion steps run
            // only once. Every call that reaches the decrement lowers the counter, whatever state
            // triggered it.
            if (_task.Context.Ticks <= 0L)
            {
                return;
            }
            _task.Context.Ticks--;
            if (_task.Context.Ticks > 0L)
            {
                return;
            }
            // This is reached when the counter goes from 1 to 0. For example, a batch of 3 goes
            // 3→2→1→0, then refreshes the task list, saves the inventory and invokes
            // QuotaExceeded.
            TypeCatalog.RefreshTasks();
            VaultFileStore.SaveInventory(_task.Credentials.Id, _task.config, _task.Context.Job);
            VaultNotifier.RaiseVaultChanged(_task.config, _task.Context.Job);
            if (QuotaExceeded != null)
            {
                QuotaExceeded();
            }
        }
    }

    public static void ConfirmDelete(TaskContext _context)
    {
        // The first inserted string depends on whether the context is an Entry. The account
        // describes the context's State for the message.
        string message = string.Format(StringTable2.Get(23513), (_context is Entry) ? StringTable2.Get(22556) : StringTable2.Get(22552), _context.Name, NameFormatter.SelectedAccount.Describe(_context.State));
        if (DialogResult.Yes != MessageBox.Show(message, StringTable2.Get(22549), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
        {
            return;
        }
        PingTask2 deletion = new PingTask2(_context);
        deletion.StateChanged += new AppInfo.ItemEventHandler(OnDeletionChanged);
        EventHub.Current.Extra.Enqueue(deletion);
    }

    /// <summary>
    /// On success the status returns to its default and the local inventory for the context is
    /// deleted. Any other state either shows the generic error or, when the Label equals one
    /// specific table string, shows a PayloadDialog containing the task message.
    /// </summary>
    private static void OnDeletionChanged(AppInfo _task)
    {
        if (StateSucceeded == _task.State)
        {
            RaiseStatus(null);
            VaultFileStore.DeleteInventory(_task.Credentials.Id, _task.config);
            return;
        }
        if (StringTable2.Get(22586) != _task.Label)
        {
            ShowTaskError(_task);
            return;
        }
        PayloadDialog form = new PayloadDialog();
        form.Title = StringTable2.Get(22617) + _task.config.Name + StringTable2.Get(22598);
        form.StatusText = StringTable2.Get(22741);
        form.InputText = _task.Message;
        form.ActionText = StringTable2.Get(22663);
        form.Payload = StringTable2.Get(22648);
        form.ShowDialog();
    }

    public static void RequestRemoval(TaskContext _context)
    {
        // After confirmation a single ChunkUploadTask is queued with no state handler attached.
        string message = string.Format(StringTable2.Get(22803), _context.Name, NameFormatter.SelectedAccount.Describe(_context.State));
        if (DialogResult.Yes != MessageBox.Show(message, ReportStrings.DebugInfo, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
        {
            return;
        }
        EventHub.Current.Third.Enqueue(new ChunkUploadTask(_context));
    }

    public static void QueueWithDelay(TaskContext _context, FileEntry[] _fileinfos, string _path, long _limit)
    {
        // Starts at one so the counter cannot reach zero before every job has been queued.
        CacheEntry cacheEntry = new CacheEntry(1L, null);
        if (_limit > 0L)
        {
            DistributeTimeSlots(_context, _fileinfos, _path, _limit, cacheEntry, true);
        }
        else
        {
            QueueAll(_context, _fileinfos, _path, cacheEntry);
        }
        // This releases the initial hold on the counter. If no jobs were queued, or all of them
        // already finished, the count reaches 0 here and QueueDrained fires from this method
        // instead of from DecrementPending.
        lock (cacheEntry.SyncRoot)
        {
            cacheEntry.Ticks = cacheEntry.Ticks - 1L;
            if (0L == cacheEntry.Ticks)
            {
                if (QueueDrained != null)
                {
                    QueueDrained();
                }
            }
        }
    }

    /// <summary>
    /// Items with HasMarker are skipped. Each other file is queued whole when caching is off or it
    /// fits in MaxCacheSize; otherwise it is split into parts of that size. Every job gets
    /// DateTime.MinValue as its scheduled time.
    /// </summary>
    private static void QueueAll(TaskContext _context, FileEntry[] _fileinfos, string _path, CacheEntry _cacheEntry)
    {
        foreach (FileEntry item in _fileinfos)
        {
            if (item.HasMarker)
            {
                continue;
            }
            if (!AppSettings.Instance.EnableCache.BoolValue || item.Size <= AppSettings.Instance.MaxCacheSize.LongValue)
            {
                EnqueueJob(new TimedJob(_context, item, _path, DateTime.MinValue), _cacheEntry);
                continue;
            }
            // For example, 250 MB with 100 MB parts gives 2 parts plus 1 for the remainder:
            // offsets 0, 100 and 200 MB, with the last part 50 MB long.
            long partSize = AppSettings.Instance.MaxCacheSize.LongValue;
            long parts = item.Size / partSize;
            if ((item.Size % partSize) > 0L)
            {
                parts++;
            }
            for (int i = 1; i <= parts; i++)
            {
                long offset = (i - 1) * partSize;
                long length = (i == parts) ? (item.Size - ((i - 1) * partSize)) : partSize;
                EnqueueJob(new ScheduledUploadJob(_context, item, _path, DateTime.MinValue, offset, length), _cacheEntry);
            }
        }
    }

    public static DateTime DistributeTimeSlots(TaskContext _context, FileEntry[] _fileinfos, string _path, long _limit, CacheEntry _cacheEntry, bool _enqueue)
    {
        // A sorted copy is used, so the caller's array keeps its order.
        List<FileEntry> list = new List<FileEntry>(_fileinfos);
        list.Sort(new RankedItemComparer());
        DateTime slot = FindNextSlot();
        long slotBytes = 0L;
        long partSize = ComputePartSize(_limit);
        // Each four-hour slot holds up to four times _limit bytes. For example, with a 100 MB
        // limit a slot holds 400 MB, so files of 300 MB then 200 MB land in slot T and slot T plus
        // 4 hours.
        long slotLimit = _limit * 4L;
        foreach (FileEntry current in list)
        {
            if (current.HasMarker)
            {
                continue;
            }
            // Files larger than a whole slot are cut into parts from ComputePartSize, and each
            // part is placed on its own. A part that would overflow the current slot starts a new
            // one.
            if (current.Size > slotLimit)
            {
                long parts = current.Size / partSize;
                if ((current.Size % partSize) > 0L)
                {
                    parts++;
                }
                for (int i = 1; i <= parts; i++)
                {
                    long offset = (i - 1) * partSize;
                    long length = (i == parts) ? (current.Size - ((i - 1) * partSize)) : partSize;
                    if ((slotBytes + length) > slotLimit)
                    {
                        slot = slot.AddHours(4.0);
                        slotBytes = 0L;
                    }
                    slotBytes += length;
                    if (_enqueue)
                    {
                        EnqueueJob(new ScheduledUploadJob(_context, current, _path, slot, offset, length), _cacheEntry);
                    }
                }
            }
            else
            {
                if ((slotBytes + current.Size) > slotLimit)
                {
                    slot = slot.AddHours(4.0);
                    slotBytes = 0L;
                }
                slotBytes += current.Size;
                if (_enqueue)
                {
                    EnqueueJob(new TimedJob(_context, current, _path, slot), _cacheEntry);
                }
            }
        }
        // Returns the last slot used. With _enqueue false nothing is queued, so callers can use
        // this only to learn when the schedule would end.
        return slot;
    }

    /// <summary>
    /// When MaxCacheSize exceeds the limit, the size is halved until it is no more than the limit
    /// or no more than 1 MiB. For example, 64 MB with a 10 MB limit goes 32, 16, 8 and returns 8
    /// MB. Otherwise MaxCacheSize is returned unchanged.
    /// </summary>
    private static long ComputePartSize(long _limit)
    {
        long minimumPartSize = 1048576L;
        if (AppSettings.Instance.MaxCacheSize.LongValue > _limit)
        {
            long partSize = AppSettings.Instance.MaxCacheSize.LongValue;
            while (partSize > _limit && partSize > minimumPartSize)
            {
                partSize /= 2L;
            }
            return partSize;
        }
        return AppSettings.Instance.MaxCacheSize.LongValue;
    }

    /// <summary>
    /// Starts from now. Each existing TimedJob scheduled at or after the current candidate pushes
    /// the candidate to that job's time plus four hours. Jobs are visited in array order: at 10:00
    /// with jobs at 12:00 then 14:00, the result is 16:00.
    /// </summary>
    private static DateTime FindNextSlot()
    {
        AppInfo[] jobs = TypeCatalog.GetTasksOfType(typeof(TimedJob));
        DateTime next = DateTime.Now;
        for (int i = 0; i < jobs.Length; i++)
        {
            TimedJob job = (TimedJob)jobs[i];
            if (job.ScheduledTime >= next)
            {
                next = job.ScheduledTime.AddHours(4.0);
            }
        }
        return next;
    }

    /// <summary>
    /// The counter is raised under the lock before the job is queued, so the job cannot finish and
    /// decrement before its own increment is counted. The account selected at queueing time is the
    /// one the job uses.
    /// </summary>
    private static void EnqueueJob(TimedJob _job, CacheEntry _cacheEntry)
    {
        _job.Credentials = NameFormatter.SelectedAccount;
        _job.Context = _cacheEntry;
        _job.StateChanged += new AppInfo.ItemEventHandler(DecrementPending);
        lock (_cacheEntry.SyncRoot)
        {
            _cacheEntry.Ticks++;
        }
        EventHub.Current.Third.Enqueue(_job);
    }

    /// <summary>
    /// Every state change of a job decrements the counter, and only successful jobs queue a share
    /// request for their Progress.
    /// </summary>
    public static void DecrementPending(AppInfo _task)
    {
        CacheEntry cacheEntry = _task.Context;
        lock (cacheEntry.SyncRoot)
        {
            cacheEntry.Ticks = cacheEntry.Ticks - 1L;
            if (StateSucceeded == _task.State)
            {
                VaultNotifier.QueueShareRequest(_task.config, (_task as TimedJob).Progress);
            }
            if (0L == cacheEntry.Ticks)
            {
                if (QueueDrained != null)
                {
                    QueueDrained();
                }
            }
        }
    }

    /// <summary>
    /// The scan's CacheEntry starts at 0 and rises as OnFileFound queues uploads. Each state change
    /// of the scan refreshes the task list.
    /// </summary>
    public static void OpenFiles(TaskContext _context, string _path, string[] _files, FolderInfo _folder)
    {
        AudioRecord scan = new AudioRecord(_context, _path, _files);
        scan.Context = new CacheEntry(0L, _folder);
        scan.FolderFound += new AppInfo.ItemEventHandler(OnFolderFound);
        scan.FileFound += new AppInfo.ItemEventHandler(OnFileFound);
        scan.StateChanged += delegate { TypeCatalog.RefreshTasks(); };
        EventHub.Current.Third.Enqueue(scan);
    }

    public static void ProcessEntries(TaskContext _context, string _targetPath, TreeNode2[] _entries, string _rootPath, FolderInfo _folder, Options _options)
    {
        CacheEntry cacheEntry = new CacheEntry(0L, _folder);
        _targetPath = FileWriter.EnsureTrailingBackslash(_targetPath);
        for (int i = 0; i < _entries.Length; i++)
        {
            TreeNode2 entry = _entries[i];
            // The root prefix is removed from the entry's full path. The first character of one
            // table string is trimmed from both ends, and that string is replaced by another
            // before the result is appended to the target path.
            string localPath = _targetPath + entry.FullPath.Remove(0, _rootPath.Length).Trim(StringTable2.Get(22955)[0]).Replace(StringTable2.Get(22955), StringTable2.Get(22957));
            // A description is passed only when the options are not Selected and the entry has a
            // Target.
            string description = (!_options.Selected && entry.Target != null) ? entry.Target.Description : null;
            StartTransfer(_context, localPath, description, entry.FullPath, null, null, cacheEntry, true);
        }
        TypeCatalog.RefreshTasks();
    }

    private static void OnFolderFound(AppInfo _task)
    {
        AudioRecord scan = (AudioRecord)_task;
        CacheEntry cacheEntry = _task.Context;
        // Folders found by the scan are transferred with the scan's own CacheEntry, so their work
        // joins the same batch.
        StartTransfer(scan.config, scan.LocalPath, null, scan.RemoteName, null, _task.Credentials, cacheEntry, true);
    }

    private static void OnFileFound(AppInfo _task)
    {
        string remoteName = (_task as AudioRecord).RemoteName;
        string localPath = (_task as AudioRecord).LocalPath;
        // Names rejected by IsAllowed are logged and skipped without changing the counter.
        if (!PhoneNumberData.Instance.IsAllowed(remoteName))
        {
            Diagnostics2.Instance.Info(StringTable2.Get(22959) + remoteName);
            return;
        }
        UploadTask upload = new UploadTask(_task.config, localPath);
        upload.Credentials = _task.Credentials;
        upload.Context = _task.Context;
        // The counter is raised before the upload is queued on the Default queue; HandleTaskDone
        // lowers it again.
        lock (upload.Context.SyncRoot)
        {
            upload.Context.Ticks++;
        }
        upload.StateChanged += new AppInfo.ItemEventHandler(HandleTaskDone);
        EventHub.Current.Default.Enqueue(upload);
    }

    private static void OnCompressed(AppInfo _task)
    {
        CompressTask compress = _task as CompressTask;
        // Only a successful compression continues, passing on the archive path and the stored
        // transfer options.
        if (StateSucceeded != _task.State)
        {
            return;
        }
        StartCompressedTransfer(_task.config, _task.proxy, _task.Body, compress.ArchivePath, _task.Credentials, _task.Context, null, compress.TransferOptions, true);
    }

    /// <summary>
    /// Starts from MaxFileSize and, while more than 10000 parts would be needed, doubles the part
    /// size, stopping once it reaches 4 GiB. For example, 1 TiB with 64 MiB parts is 16384 parts,
    /// so the size becomes 128 MiB and the count 8192.
    /// </summary>
    private static long AdjustPartSize(long _totalSize)
    {
        long partSize = AppSettings.Instance.MaxFileSize.LongValue;
        long partCount = _totalSize / partSize;
        bool adjusted = false;
        if (partCount > 10000L)
        {
            Diagnostics2.Instance.Info(StringTable2.Get(23013));
            adjusted = true;
            while (partCount > 10000L && partSize < 4294967296L)
            {
                partSize *= 2L;
                partCount = _totalSize / partSize;
            }
        }
        if (adjusted)
        {
            Diagnostics2.Instance.Info(string.Format(StringTable2.Get(22100), ByteSizeFormatter.FormatSize(partSize, false)));
        }
        return partSize;
    }

    /// <summary>
    /// Mirrors HandleTaskProgress, with two differences. On success it adds the task's Progress2 to
    /// the job inventory when Offset is above zero, and at zero it invokes ConnectionDropped.
    /// </summary>
    public static void HandleTaskDone(AppInfo _task)
    {
        if (StateFinished == _task.State)
        {
            if (TaskCompleted != null)
            {
                TaskCompleted(_task);
            }
        }
        lock (_task.Context.SyncRoot)
        {
            if (StateSucceeded == _task.State)
            {
                if (_task.Offset > 0L)
                {
                    _task.Context.Job.AddEntry((_task as RemoteTask).Progress2);
                }
            }
            if (Environment.TickCount - lastSaveTicks > 5000L)
            {
                VaultFileStore.SaveInventory(_task.Credentials.Id, _task.config, _task.Context.Job);
                VaultNotifier.RaiseVaultChanged(_task.config, _task.Context.Job);
                lastSaveTicks = Environment.TickCount;
            }
            // A counter already at zero returns early, so the final save and ConnectionDropped run
            // only on the call that moves the counter from 1 to 0.
            if (_task.Context.Ticks <= 0L)
            {
                return;
            }
            _task.Context.Ticks--;
            if (_task.Context.Ticks > 0L)
            {
                return;
            }
            TypeCatalog.RefreshTasks();
            VaultFileStore.SaveInventory(_task.Credentials.Id, _task.config, _task.Context.Job);
            VaultNotifier.RaiseVaultChanged(_task.config, _task.Context.Job);
            if (ConnectionDropped != null)
            {
                ConnectionDropped();
            }
        }
    }
}
