using System;

/// <summary>
/// The upload core: how one local file is sent to a vault.
/// </summary>
public static partial class AppController
{
	/// <summary>
	/// Queues the upload of one file under the given name. A file within the single-upload limit
	/// goes in one request (compressing or encrypting it first when the rules ask for it); a
	/// bigger one, or one whose multipart upload is resumed, goes in parts, after being zipped
	/// when the rules ask for it. With start false the tasks are only put in the transfer list,
	/// stopped, as the saved queue is restored. Each counted task adds one to the record.
	/// </summary>
	public static void QueueUpload(TaskContext context, string name, string replacedArchive, string sourcePath, string uploadId, StorageProvider provider, Record record, bool start) {
		FileRecord file = new FileRecord(name, FileSystemHelper.GetLastWriteTime(sourcePath));
		long size = FileSystemHelper.GetFileSize(sourcePath);
		bool big = AppSettings2.AppContext.ave.fp_ && size > AppSettings2.AppContext.avf.fo_;
		if(!big && string.IsNullOrEmpty(uploadId)) {
			FileTask task = new FileTask(context, file, replacedArchive, sourcePath);
			Queue(task, ChannelHub.Instance.PrimaryChannel, provider, record, start);
			return;
		}
		if(CompressionRules.ShouldCompress(context, name)) {
			// The zip is made first; OnItemFetched then sends it in parts.
			AlbumItem prepare = new AlbumItem(context, file, replacedArchive, sourcePath);
			prepare.Credentials = provider;
			prepare.ResponseHandler = record;
			prepare.Finished += new RequestTask.ItemEventHandler(OnItemFetched);
			ChannelHub.Instance.ReserveChannel.Add(prepare);
			return;
		}
		QueueTransfer(context, file, sourcePath, null, provider, record, uploadId, replacedArchive, start);
	}

	/// <summary>
	/// Queues a multipart upload of the file at path: one task a part, sharing one session that
	/// holds the upload's id (a new upload when uploadId is empty) and the parts already sent.
	/// The password is the one the file was zipped with, kept so that the saved queue has it.
	/// </summary>
	public static void QueueTransfer(TaskContext context, FileRecord file, string path, string password, StorageProvider provider, Record record, string uploadId, string replacedArchive, bool start) {
		long size = FileSystemHelper.GetFileSize(path);
		long partSize = ChooseChunkSize(size);
		long count = Math.Max(1L, size / partSize + (size % partSize > 0L ? 1L : 0L));
		ChunkedUploadTask[] parts = new ChunkedUploadTask[count];
		for(long index = 0; index < count; index += 1) {
			long offset = index * partSize;
			long length = Math.Min(partSize, size - offset);
			parts[index] = new ChunkedUploadTask(context, file, path, size, offset, length, index + 1, count, partSize, null);
		}
		UploadSession session = new UploadSession(parts, size);
		session.ResultId = uploadId;
		foreach(ChunkedUploadTask part in parts) {
			part.gl_ = session;
			part.ReplacedArchive = replacedArchive;
			part.Password = password;
			part.IsDirty = password != null;
			Queue(part, ChannelHub.Instance.PrimaryChannel, provider, record, start);
		}
	}

	/// <summary>
	/// Uploads the given files into the vault folder. The record is held at one more than the
	/// tasks queued until every file is queued, so the batch can't end early; the last task to
	/// end, or the release here when every task has already ended, saves the catalog and raises
	/// RefreshHandler.
	/// </summary>
	public static void Upload(TaskContext context, string folder, string[] files, Catalog catalog) {
		Record record = new Record(1L, catalog);
		string prefix = AppSelection.NormalizePath(folder ?? string.Empty);
		foreach(string file in files) {
			QueueUpload(context, prefix + System.IO.Path.GetFileName(file), null, file, null, null, record, true);
		}
		lock(record.SyncRoot) {
			record.Key--;
			if(record.Key > 0L) {
				return;
			}
		}
		if(RefreshHandler != null) {
			RefreshHandler();
		}
	}

	public static event TaskHandler JobFailed {
		add { TaskChanged += value; }
		remove { TaskChanged -= value; }
	}

	public static event PlainAction Finished {
		add { RefreshHandler += value; }
		remove { RefreshHandler -= value; }
	}

	// The name another part calls ScheduleWithLimit by.
	public static DateTime DistributeTimeSlots(TaskContext context, CatalogItem[] items, string targetFolder, long limit, Record record, bool enqueue) {
		return ScheduleWithLimit(context, items, targetFolder, limit, record, enqueue);
	}

	// The names the file list and the bottom tool strip call these by.
	public static void UploadFiles(TaskContext context, string folder, string[] files, Catalog catalog) {
		QueueFiles(context, folder, files, catalog);
	}

	public static void g() {
		SelectFiles();
	}

	public static void h(IntPtr owner) {
		ImportDialog(owner);
	}

	public static void i(IntPtr owner) {
		ChooseAndAddItems(owner);
	}

	public static void j() {
		ConfirmDelete();
	}

	// The names the compare form and the duplicate finder call these by.
	public static void ProcessEntries(TaskContext context, string prefix, TreeNode2[] nodes, string root, Catalog catalog, SyncOptions options) {
		ResolvePaths(context, prefix, nodes, root, catalog, options);
	}

	public static void EnqueueItems(TaskContext context, CatalogItem[] items, Catalog catalog) {
		DeleteItems(context, items, catalog);
	}

	public static void k(TaskContext context, CatalogItem[] items, Catalog catalog) {
		DeleteItems(context, items, catalog);
	}

	private static void Queue(RequestTask task, Display channel, StorageProvider provider, Record record, bool start) {
		task.Credentials = provider;
		task.ResponseHandler = record;
		lock(record.SyncRoot) {
			record.Key++;
		}
		task.Finished += new RequestTask.ItemEventHandler(RunTask);
		if(start) {
			channel.Add(task);
			return;
		}
		task.listener = channel;
		task.State = TaskState.Queued;
		TransferListController.AddItem(task);
	}
}
