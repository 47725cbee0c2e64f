/*
 * Turns user actions (picking files, selecting catalog items, confirming deletes and removals)
 * into request tasks and queues them on the ChannelHub channels, then reacts to their Finished
 * callbacks. Each batch shares one Record: its Key counts outstanding tasks and its Value holds
 * the catalog that completions update. Schedulers raise Key before a task is queued, and callbacks
 * lower it under Record.SyncRoot. When Key reaches zero, the handler for that batch fires
 * IdleHandler, RefreshHandler or resetHandler, and the catalog is saved. lastSaveTick is shared by
 * the upload and delete callbacks, so saves in between happen at most about every five seconds
 * across both.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using glacier_ui.Properties;

public static partial class AppController
{
    public delegate void PlainAction();

    public static PlainAction IdleHandler;

    private static long lastSaveTick = 0;

    public static PlainAction RefreshHandler;

    public delegate void MessageHandler(string _parameter);

    /// <summary>
    /// The add and remove accessors are marked Synchronized, which for static members locks on the
    /// type, so handlers can subscribe from any thread; the same pattern is used for the two events
    /// below.
    /// </summary>
    public static event PlainAction UpdateAvailable
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            updateAvailable += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            updateAvailable -= value;
        }
    }
    /// <summary>
    /// Backing field that is invoked directly when an update is found; it stays null until someone
    /// subscribes.
    /// </summary>
    private static PlainAction updateAvailable;

    public delegate void TaskHandler(RequestTask _task);

    public static event MessageHandler StatusMessage
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            statusMessage += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            statusMessage -= value;
        }
    }
    private static MessageHandler statusMessage;

    public static event TaskHandler TaskChanged
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            taskChanged += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            taskChanged -= value;
        }
    }
    private static TaskHandler taskChanged;

    public static PlainAction resetHandler;

	public static void ProcessBatch(TaskContext context, CatalogItem[] items, string targetFolder, long limit) {
		// Counts the queued tasks; starting at one keeps Key above zero until every task is queued.
		Record record = new Record(1L, null);
		// A positive limit spreads the work over four-hour windows; zero or less queues everything
		// to start at once.
		if(limit > 0L) {
			ScheduleWithLimit(context, items, targetFolder, limit, record, true);
		} else {
			ScheduleAll(context, items, targetFolder, record);
		}
		lock(record.SyncRoot) {
			// Removes the initial count; if every queued task has already finished, this is the
			// point where the idle handler fires.
			record.Key -= 1;
			if(0 == record.Key && IdleHandler != null) {
				IdleHandler();
			}
		}
	}

	private static void ScheduleAll(TaskContext context, CatalogItem[] items, string targetFolder, Record record) {
		foreach(CatalogItem item in items) {
			if(item.HasRelatedExtension) {
				continue;
			}
			// Items at or below the part size, or all items when splitting is off, become one
			// whole-item task.
			if(!AppSettings2.AppContext.SplitRetrievals.Value || item.Size <= AppSettings2.AppContext.PartSize.Value) {
				Enqueue(new ThrottledUpload(context, item, targetFolder, DateTime.MinValue), record);
				continue;
			}
			long partSize = AppSettings2.AppContext.PartSize.Value;
			// Rounds the part count up, e.g. a 250 MB item with 100 MB parts gives 3 parts at
			// offsets 0, 100 and 200 with lengths 100, 100 and 50.
			long parts = item.Size / partSize;
			if(item.Size % partSize > 0L) {
				parts += 1;
			}
			for(int part = 1; part <= parts; part += 1) {
				long offset = (part - 1) * partSize;
				long length = part == parts ? item.Size - (part - 1) * partSize : partSize;
				Enqueue(new ProgressTask(context, item, targetFolder, DateTime.MinValue, offset, length), record);
			}
		}
	}

	/// <summary>
	/// Packs items into windows of four times the limit, each starting four hours after the
	/// previous one, and returns the start time of the last window; with enqueue false it only
	/// computes that time.
	/// </summary>
	public static DateTime ScheduleWithLimit(TaskContext context, CatalogItem[] items, string targetFolder, long limit, Record record, bool enqueue) {
		List<CatalogItem> sorted = new List<CatalogItem>(items);
		sorted.Sort(new CatalogItemComparer());
		DateTime schedule = NextScheduleTime();
		long used = 0L;
		long partSize = ChoosePartSize(limit);
		long window = limit * 4L;
		foreach(CatalogItem item in sorted) {
			if(item.HasRelatedExtension) {
				continue;
			}
			// An item larger than the whole window is cut into parts so that each part can fall
			// into a different window.
			if(item.Size > window) {
				long parts = item.Size / partSize;
				if(item.Size % partSize > 0L) {
					parts += 1;
				}
				for(int part = 1; part <= parts; part += 1) {
					long offset = (part - 1) * partSize;
					long length = part == parts ? item.Size - (part - 1) * partSize : partSize;
					if(used + length > window) {
						schedule = schedule.AddHours(4);
						used = 0L;
					}
					used += length;
					if(enqueue) {
						Enqueue(new ProgressTask(context, item, targetFolder, schedule, offset, length), record);
					}
				}
			} else {
				// E.g. limit 1 GB gives a 4 GB window; items of 3 GB then 2 GB put the second one
				// four hours later with used reset to 2 GB.
				if(used + item.Size > window) {
					schedule = schedule.AddHours(4);
					used = 0L;
				}
				used += item.Size;
				if(enqueue) {
					Enqueue(new ThrottledUpload(context, item, targetFolder, schedule), record);
				}
			}
		}
		return schedule;
	}

	/// <summary>
	/// Uses the configured part size if it fits the limit, otherwise halves it until it is at most
	/// the limit or at most 1048576 bytes, e.g. 64 MiB with a 10 MiB limit gives 8 MiB.
	/// </summary>
	private static long ChoosePartSize(long limit) {
		long minimum = 1048576L;
		if(AppSettings2.AppContext.PartSize.Value <= limit) {
			return AppSettings2.AppContext.PartSize.Value;
		}
		long size = AppSettings2.AppContext.PartSize.Value;
		while(size > limit && size > minimum) {
			size /= 2;
		}
		return size;
	}

	/// <summary>
	/// Starts at the current time and, scanning the queued ThrottledUpload tasks in list order,
	/// moves past any task scheduled at or after the running value to four hours after it.
	/// </summary>
	private static DateTime NextScheduleTime() {
		RequestTask[] tasks = TransferListController.GetItemsOfType(typeof(ThrottledUpload));
		DateTime next = DateTime.Now;
		for(int index = 0; index < tasks.Length; index += 1) {
			if(((ThrottledUpload)tasks[index]).Items >= next) {
				DateTime scheduled = ((ThrottledUpload)tasks[index]).Items;
				next = scheduled.AddHours(4);
			}
		}
		return next;
	}

	/// <summary>
	/// Takes ThrottledUpload, so ProgressTask parts go through here too. The count is raised under
	/// the lock before the task is added, so a task that finishes at once cannot bring Key to zero
	/// while other tasks are still being queued.
	/// </summary>
	private static void Enqueue(ThrottledUpload task, Record record) {
		task.Credentials = Catalog3.Catalog;
		task.ResponseHandler = record;
		task.Finished += new RequestTask.ItemEventHandler(CompleteTask);
		lock(record.SyncRoot) {
			record.Key += 1;
		}
		ChannelHub.Instance.ReserveChannel.Add(task);
	}

	/// <summary>
	/// Finished handler for scheduled transfers. When Items equals 7 it also writes the task's
	/// context through CacheWriter, and it calls IdleHandler once the last outstanding task
	/// finishes.
	/// </summary>
	public static void CompleteTask(RequestTask task) {
		Record record = task.ResponseHandler;
		lock(record.SyncRoot) {
			record.Key -= 1;
			if(7 == task.Items) {
				CacheWriter.WriteContext(task.config, ((RemoteUploadBase)(task as ThrottledUpload)).Context);
			}
			if(0 == record.Key && IdleHandler != null) {
				IdleHandler();
			}
		}
	}

	/// <summary>
	/// The Record starts at zero; OnPrepareFinished and OnArchivePrepared add to it as the
	/// preparation task reports files and prepared archives.
	/// </summary>
	public static void QueueFiles(TaskContext context, string folder, string[] files, Catalog catalog) {
		PrepareUploadTask task = new PrepareUploadTask(context, folder, files);
		task.ResponseHandler = new Record(0L, catalog);
		task.FileFound += new RequestTask.ItemEventHandler(OnPrepareFinished);
		task.Prepared += new RequestTask.ItemEventHandler(OnArchivePrepared);
		task.Finished += delegate(RequestTask finished) { TransferListController.ReloadItems(); };
		ChannelHub.Instance.ReserveChannel.Add(task);
	}

	public static void ResolvePaths(TaskContext context, string prefix, TreeNode2[] nodes, string root, Catalog catalog, SyncOptions options) {
		Record record = new Record(0L, catalog);
		prefix = AppSelection.NormalizePath(prefix);
		foreach(TreeNode2 node in nodes) {
			// Drops the root from the node path, trims the separator character from the ends,
			// swaps it for the replacement string, and prefixes the normalized target prefix.
			string target = prefix + node.FullPath.Remove(0, root.Length).Trim(new char[] { StringTable.Get(14164)[0] }).Replace(StringTable.Get(14164), StringTable.Get(14154));
			// A title is taken from the next node unless the options skip titles or there is no
			// next node.
			string title = !options.SkipTitles && node.Next != null ? node.Next.Title : null;
			QueueUpload(context, target, title, node.FullPath, null, null, record, true);
		}
		TransferListController.ReloadItems();
	}

	private static void OnPrepareFinished(RequestTask task) {
		PrepareUploadTask prepared = (PrepareUploadTask)task;
		Record record = task.ResponseHandler;
		QueueUpload(prepared.config, prepared.TargetName, null, prepared.SourcePath, null, task.Credentials, record, true);
	}

	/// <summary>
	/// Raises the shared Key before queuing the archive upload, so RunTask can count it down when
	/// it finishes.
	/// </summary>
	private static void OnArchivePrepared(RequestTask task) {
		string sourcePath = (task as PrepareUploadTask).SourcePath;
		string targetName = (task as PrepareUploadTask).TargetName;
		// An invalid source path is logged and skipped; no task is queued and the count is not
		// raised.
		if(!PathValidator.Default.IsValid(sourcePath)) {
			Log.ErrorLog.Write(StringTable.Get(14152) + sourcePath);
			return;
		}
		ArchiveUploadTask upload = new ArchiveUploadTask(task.config, targetName);
		upload.Credentials = task.Credentials;
		upload.ResponseHandler = task.ResponseHandler;
		lock(upload.ResponseHandler.SyncRoot) {
			upload.ResponseHandler.Key++;
		}
		upload.Finished += new RequestTask.ItemEventHandler(RunTask);
		ChannelHub.Instance.PrimaryChannel.Add(upload);
	}

	private static void OnItemFetched(RequestTask task) {
		AlbumItem item = task as AlbumItem;
		// Continues only when the fetch ended with Items equal to 7, passing the task's settings
		// and the item's password and output path on to QueueTransfer.
		if(7 != task.Items) {
			return;
		}
		QueueTransfer(task.config, task.payload, task.Body, item.Password, task.Credentials, task.ResponseHandler, null, item.OutputFilePath, true);
	}

	/// <summary>
	/// Doubles the chunk size until there are at most 10000 chunks or the size reaches 4294967296
	/// bytes, e.g. 20000 MiB with 1 MiB chunks stops at 2 MiB, and logs the chosen size.
	/// </summary>
	private static long ChooseChunkSize(long length) {
		long chunkSize = AppSettings2.AppContext.ChunkSize.Value;
		long chunks = length / chunkSize;
		bool adjusted = false;
		if(chunks > 10000L) {
			Log.ErrorLog.Write(StringTable.Get(14082));
			adjusted = true;
		}
		while(chunks > 10000L && chunkSize < 4294967296L) {
			chunkSize *= 2;
			chunks = length / chunkSize;
		}
		if(adjusted) {
			Log.ErrorLog.Write(string.Format(StringTable.Get(14323), FormatHelper.FormatSize(chunkSize, false)));
		}
		return chunkSize;
	}

	/// <summary>
	/// Finished handler for archive uploads; when Items equals 6 it passes the task to TaskChanged
	/// subscribers before taking the lock.
	/// </summary>
	public static void RunTask(RequestTask task) {
		if(6 == task.Items && taskChanged != null) {
			taskChanged(task);
		}
		lock(task.ResponseHandler.SyncRoot) {
			if(7 == task.Items && task.ByteLimit > 0L) {
				// When Items equals 7 and the task has a byte limit, the hasher state is added to
				// the shared catalog.
				task.ResponseHandler.Value.Add(((ThrottledFileHasher)(task as ZipSaveTask)).CurrentState);
			}
			// Saves in between at most about every 5000 ms of TickCount, using the shared
			// lastSaveTick.
			if(Environment.TickCount - lastSaveTick > 5000L) {
				EntryFactory.SaveCatalog(task.Credentials.Label, task.config, task.ResponseHandler.Value);
				CacheWriter.WriteCatalog(task.config, task.ResponseHandler.Value);
				lastSaveTick = Environment.TickCount;
			}
			// A count already at zero or below is left alone, so the final save and refresh run
			// only on the change from one to zero.
			if(task.ResponseHandler.Key <= 0L) {
				return;
			}
			task.ResponseHandler.Key--;
			if(task.ResponseHandler.Key > 0L) {
				return;
			}
			TransferListController.ReloadItems();
			EntryFactory.SaveCatalog(task.Credentials.Label, task.config, task.ResponseHandler.Value);
			CacheWriter.WriteCatalog(task.config, task.ResponseHandler.Value);
			if(RefreshHandler != null) {
				RefreshHandler();
			}
		}
	}

	/// <summary>
	/// Does nothing without subscribers; a null or empty message is replaced by the configured idle
	/// status text.
	/// </summary>
	public static void RaiseStatus(string message) {
		if(statusMessage == null) {
			return;
		}
		if(string.IsNullOrEmpty(message)) {
			message = AppSettings2.AppContext.IdleStatus.Value;
		}
		statusMessage(message);
	}

	public static DialogResult ConfirmOverwrite() {
		// In restricted mode with two or more providers this always returns Cancel after the
		// notice, optionally opening a help topic; otherwise the provider is added only when the
		// dialog returns OK.
		if(ActivationResponse.IsRestricted && Catalog3.Providers.Length >= 2) {
			DialogResult answer = MessageBox.Show(Resources.Text7 + StringTable.Get(16232) + Resources.Text5,
			MessageTexts.ChannelSuffix, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
			if(DialogResult.Yes == answer) {
				HelpLauncher.ShowHelpTopic(MessageTexts.Prefixed(StringTable.Get(14239)));
			}
			return DialogResult.Cancel;
		}
		StorageSettingsDialog dialog = new StorageSettingsDialog(null);
		if(DialogResult.OK != dialog.ShowDialog()) {
			return dialog.DialogResult;
		}
		Catalog3.AddProvider(dialog.Settings);
		return dialog.DialogResult;
	}

	/// <summary>
	/// Removes the prefix only once and only at the start, e.g. "a/b" with "a/" gives "b"; a null
	/// or empty input or prefix returns the input unchanged.
	/// </summary>
	public static string TrimPrefix(string a, string prefix) {
		if(string.IsNullOrEmpty(prefix)) {
			return a;
		}
		if(string.IsNullOrEmpty(a)) {
			return a;
		}
		if(a.StartsWith(prefix)) {
			a = a.Remove(0, prefix.Length);
		}
		return a;
	}

	public static void CheckDailyReset() {
		if(!AppSettings2.AppContext.CheckForUpdates.Value) {
			return;
		}
		// Compares only the day of the month, so a check on the 5th of one month is skipped on the
		// 5th of the next.
		if(AppSettings2.AppContext.LastCheckDay.Value == DateTime.Now.Day) {
			return;
		}
		UpdateCheckTask task = new UpdateCheckTask();
		task.Finished += new RequestTask.ItemEventHandler(OnUpdateChecked);
		ChannelHub.Instance.ReserveChannel.Add(task);
		// The day is stored right after queuing, whatever the check's outcome.
		AppSettings2.AppContext.LastCheckDay.Value = DateTime.Now.Day;
	}

	private static void OnUpdateChecked(RequestTask task) {
		if(7 != task.Items) {
			return;
		}
		int count = Application.OpenForms.Count;
		Form form = null;
		if(count > 0) {
			form = Application.OpenForms[0];
		}
		// The task finishes off the UI thread, so the handler re-posts itself through the first
		// open form and runs again on that form's thread.
		if(form != null && form.InvokeRequired) {
			form.BeginInvoke(new RequestTask.ItemEventHandler(OnUpdateChecked), new object[] { task });
			return;
		}
		UpdateCheckTask check = (UpdateCheckTask)task;
		// An update is reported when the returned result differs from the product name.
		if(check.Result != MessageTexts.productName && updateAvailable != null) {
			updateAvailable();
		}
	}

	public static void ShowError(RequestTask task) {
		string format = StringTable.Get(14228);
		object[] args = { task.Status, task.RequestLabel, task.RequestTarget, Resources.Text6 };
		MessageBox.Show(string.Format(format, args), MessageTexts.ChannelSuffix, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
	}

	public static void SelectFiles() {
		OpenFileDialog dialog = new OpenFileDialog();
		dialog.Multiselect = true;
		if(DialogResult.OK != dialog.ShowDialog()) {
			return;
		}
		QueueFiles(AppSelection.Context, AppSelection.CurrentPath, dialog.FileNames, AppSelection.Catalog);
	}

	public static void ImportDialog(IntPtr owner) {
		PathPickerDialog picker = new PathPickerDialog();
		picker.Multiselect = true;
		picker.InitialDirectory = AppSettings2.AppContext.UploadFolder.Value;
		if(!picker.Show(owner)) {
			return;
		}
		// The first selected path becomes the starting folder for the next import.
		AppSettings2.AppContext.UploadFolder.Value = picker.SelectedPaths[0];
		QueueFiles(AppSelection.Context, AppSelection.CurrentPath, picker.SelectedPaths, AppSelection.Catalog);
	}

	public static void ChooseAndAddItems(IntPtr owner) {
		CacheSettingsForm settings = new CacheSettingsForm();
		if(DialogResult.OK != settings.ShowDialog()) {
			return;
		}
		PathPickerDialog picker = new PathPickerDialog();
		picker.InitialDirectory = AppSettings2.AppContext.DownloadFolder.Value;
		if(!picker.Show(owner)) {
			return;
		}
		AppSettings2.AppContext.DownloadFolder.Value = picker.SelectedPaths[0];
		// The limit chosen in the settings form decides whether ProcessBatch spreads the download
		// over time windows.
		ProcessBatch(AppSelection.Context, AppSelection.SelectedItems, picker.SelectedPaths[0], settings.LimitBytes);
	}

	public static void ConfirmDelete() {
		CatalogItem[] items = AppSelection.SelectedItems;
		// With one item the message names it; otherwise it shows the count.
		string message = items.Length == 1 ? string.Format(StringTable.Get(13385), items[0].Metadata.Name) : string.Format(StringTable.Get(14266), items.Length);
		string caption = items.Length == 1 ? StringTable.Get(13325) : StringTable.Get(13410);
		DialogResult answer = MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		if(DialogResult.Yes != answer) {
			return;
		}
		DeleteItems(AppSelection.Context, items, AppSelection.Catalog);
	}

	public static void DeleteItems(TaskContext context, CatalogItem[] items, Catalog catalog) {
		// The count starts at the number of items because every delete task is known up front, so
		// nothing needs to be added while queueing.
		Record record = new Record(items.Length, catalog);
		for(int index = 0; index < items.Length; index += 1) {
			GroupItem task = new GroupItem(context, items[index]);
			task.Credentials = Catalog3.Catalog;
			task.ResponseHandler = record;
			task.Finished += new RequestTask.ItemEventHandler(OnDeleteProgress);
			ChannelHub.Instance.ReserveChannel.Add(task);
		}
		TransferListController.ReloadItems();
	}

	/// <summary>
	/// Same counting and throttled saving as RunTask, but a result with Items equal to 7 removes
	/// the archive from the catalog, and the last finished task fires resetHandler.
	/// </summary>
	public static void OnDeleteProgress(RequestTask task) {
		if(6 == task.Items && taskChanged != null) {
			taskChanged(task);
		}
		lock(task.ResponseHandler.SyncRoot) {
			if(7 == task.Items) {
				task.ResponseHandler.Value.RemoveItem((task as GroupItem).ArchiveId);
			}
			if(Environment.TickCount - lastSaveTick > 5000L) {
				EntryFactory.SaveCatalog(task.Credentials.Label, task.config, task.ResponseHandler.Value);
				CacheWriter.WriteCatalog(task.config, task.ResponseHandler.Value);
				lastSaveTick = Environment.TickCount;
			}
			if(task.ResponseHandler.Key <= 0L) {
				return;
			}
			task.ResponseHandler.Key--;
			if(task.ResponseHandler.Key > 0L) {
				return;
			}
			TransferListController.ReloadItems();
			EntryFactory.SaveCatalog(task.Credentials.Label, task.config, task.ResponseHandler.Value);
			CacheWriter.WriteCatalog(task.config, task.ResponseHandler.Value);
			if(resetHandler != null) {
				resetHandler();
			}
		}
	}

	public static void ConfirmRemove(TaskContext context) {
		// The message text depends on whether the context is an EntryResult, and it shows the
		// vault name and resolved region.
		string message = string.Format(StringTable.Get(13361), context is EntryResult ? StringTable.Get(13558) : StringTable.Get(13554), context.VaultName, Catalog3.Catalog.ResolveRegion(context.Region));
		if(DialogResult.Yes != MessageBox.Show(message, StringTable.Get(13549), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)) {
			return;
		}
		RemoveTask task = new RemoveTask(context);
		task.Finished += new RequestTask.ItemEventHandler(OnRemoveCompleted);
		ChannelHub.Instance.FallbackChannel.Add(task);
	}

	/// <summary>
	/// On Items equal to 7 the status is reset and the local catalog for the vault is deleted;
	/// otherwise a generic error is shown unless the label matches the one string that gets the
	/// detailed dialog.
	/// </summary>
	private static void OnRemoveCompleted(RequestTask task) {
		if(7 == task.Items) {
			RaiseStatus(null);
			EntryFactory.DeleteCatalog(task.Credentials.Label, task.config);
			return;
		}
		if(StringTable.Get(13456) != task.RequestLabel) {
			ShowError(task);
			return;
		}
		ErrorDetailsDialog dialog = new ErrorDetailsDialog();
		dialog.Title = StringTable.Get(13774) + task.config.VaultName + StringTable.Get(13801);
		dialog.Summary = StringTable.Get(13682);
		dialog.Details = task.RequestTarget;
		dialog.Advice = StringTable.Get(13628);
		dialog.Heading = StringTable.Get(13489);
		dialog.ShowDialog();
	}

	/// <summary>
	/// After confirmation it queues a ContentDownloadTask for the context on the reserve channel.
	/// </summary>
	public static void ConfirmRemoveItem(TaskContext context) {
		string message = string.Format(StringTable.Get(13807), context.VaultName, Catalog3.Catalog.ResolveRegion(context.Region));
		if(DialogResult.Yes != MessageBox.Show(message, MessageTexts.ChannelSuffix, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)) {
			return;
		}
		ChannelHub.Instance.ReserveChannel.Add(new ContentDownloadTask(context));
	}
}
