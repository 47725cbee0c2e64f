/*
 * Handles one byte range of a file that is split across tasks sharing one SegmentedFile. After
 * base.Do succeeds, the range's chunk file is hash-checked and marked complete in the shared
 * store. The task whose mark completes the set copies every chunk into one file at its offset and
 * hash-checks the whole file. It then hands the chunks to DeleteChunks, releases the cache entry,
 * and either passes the file to g or moves it to Body. StopRequested ends the work early with a
 * true result at each check.
 */
using System;
using System.IO;

public class DownloadTask2 : ArchiveTaskBase
{
	public DownloadTask2(AppContext context, PageDescriptor descriptor) : base(context, descriptor)
	{
		this.TimeoutTicks = descriptor.Count;
		// Attach reads this task's Record range, so it has to follow the base constructor; tasks
		// built from descriptors with the same bq_ share one store.
		this.Store2 = FileCache.Acquire(descriptor.Meta.bq_, descriptor.Length);
		this.Store2.Attach(this);
		this.AssignStatus();
	}

	protected override string TmpFileName
	{
		get
		{
			return SegmentedFile.PathForRange(this.az);
		}
	}

	public override bool Do()
	{
		long count = this.Record.Count;
		// TimeoutTicks is set from the range length on each run, because the assembly step below
		// overwrites it with the whole file length.
		this.TimeoutTicks = count;
		if (!this.LoadOptions())
		{
			return false;
		}
		if (!base.Do())
		{
			return false;
		}
		if (this.StopRequested)
		{
			return true;
		}
		this.SetStatusInfo(string.Format(StringResources.GetString(65273), this.ByteRangeText, this.Config.b, this.az.Meta.d));
		if (!this.VerifyContentHash(this.az.Category, this.TmpFileName, this.TimeoutTicks))
		{
			this.StartTicks = 0L;
			this.SetStatusError(string.Format(StringResources.GetString(65084), this.ByteRangeText, this.Config.b, this.az.Meta.d));
			return false;
		}
		this.SetStatusInfo(string.Format(StringResources.GetString(65033), this.ByteRangeText, this.Config.b, this.az.Meta.d));
		bool isLast;
		// Marking and checking run as one step under the store's lock. When tasks finish together,
		// one that marks an earlier range sees the set incomplete and returns, and the one whose
		// mark finishes it goes on to assemble.
		lock (this.Store2)
		{
			this.Store2.MarkComplete(this.Record.Start, this.Record.Count);
			isLast = this.Store2.IsComplete;
		}
		if (!isLast)
		{
			return true;
		}
		this.SetStatusInfo(string.Format(StringResources.GetString(65091), this.Config.b, this.az.Meta.d));
		this.Status = string.Format(StringResources.GetString(65450), this.Config.b, this.az.Meta.d);
		this.TimeoutTicks = this.Store2.TotalLength;
		this.Reset();
		base.FlushTimer.Enabled = true;
		using (FileStream fileStream = File.Create(base.TmpFileName))
		{
			// The output is sized to the full length first, and each chunk is written at its own
			// Start offset. For a chunk at 1048576 holding 3145728 bytes, the seek lands there and
			// 48 reads of 65536 bytes fill it, with StartTicks counting the copied bytes.
			fileStream.SetLength(this.Record.Length);
			foreach (SegmentedFile.Segment segment in this.Store2.Chunks)
			{
				fileStream.Seek(segment.Start, SeekOrigin.Begin);
				string path = this.Store2.GetChunkPath(segment);
				using (Stream stream = FileSystemUtil.OpenReadStream(path))
				{
					long size = FileSystemUtil.GetFileSize(path);
					long copied = 0L;
					byte[] buffer = new byte[65536];
					for (;;)
					{
						int read = stream.Read(buffer, 0, 65536);
						fileStream.Write(buffer, 0, read);
						copied += (long)read;
						this.StartTicks += (long)read;
						if (copied >= size)
						{
							break;
						}
						if (this.StopRequested)
						{
							break;
						}
					}
					stream.Close();
				}
			}
			fileStream.Close();
		}
		this.Reset();
		base.FlushTimer.Enabled = false;
		if (this.StopRequested)
		{
			return true;
		}
		this.SetStatusInfo(string.Format(StringResources.GetString(65414), this.Config.b, this.az.Meta.d));
		this.Status = string.Format(StringResources.GetString(64198), this.Config.b, this.az.Meta.d);
		if (!this.VerifyContentHash(this.az.Author, base.TmpFileName, this.az.Length))
		{
			this.StartTicks = 0L;
			this.SetStatusError(string.Format(StringResources.GetString(64892), this.Config.b, this.az.Meta.d));
			return false;
		}
		this.SetStatusInfo(string.Format(StringResources.GetString(64837), this.Config.b, this.az.Meta.d));
		this.Store2.DeleteChunks();
		FileCache.Release(this.az.Meta.bq_);
		if (this.UseCompression || this.Encrypt)
		{
			if (!this.g(base.TmpFileName, this.Body))
			{
				this.Entries = ItemKind.f;
				return false;
			}
			FileDeleter.a(base.TmpFileName);
		}
		else
		{
			FileSystemUtil.MoveFile(base.TmpFileName, this.Body);
		}
		try
		{
			// A timestamp out of range is passed to Logger.Logger.j and does not fail the task.
			FileSystemUtil.SetLastWriteTime(this.Body, this.Record.Meta.br_);
		}
		catch (ArgumentOutOfRangeException ex)
		{
			Logger.Logger.j(StringResources.GetString(65501) + this.Record.Meta.br_.ToString() + StringResources.GetString(20477) + ex.Message);
		}
		return true;
	}

	public SegmentedFile Store2;
}
