/*
 * Runs a zip-based cache transfer of the file at SourcePath. CreateWriter needs Compress, Encrypt,
 * Password and SourcePath set first. Finish points Body at SourcePath and clears Password. Cancel
 * sets StopRequested, which the inherited loops and OnSaveProgress poll.
 */
using System;
using System.IO;
using Ionic.Zip;

public abstract class ZipCache : CacheBase
{
	public long BytesWritten;

	public long BytesRead;

	public long EntryCount;

	protected string CacheName;

	public bool Compress;

	public bool Encrypt;

	private Ionic.Zlib.CompressionLevel compressionLevel;

	private string archivePath;

	protected bool IsRunning;

	protected bool IsReadable;

	protected bool IsWritable;

	protected bool IsValid;

	public bool Dirty;

	public string Password;

	public string SourcePath;

	/// <summary>
	/// Used only when the base status is null: the message depends on which of IsReadable and
	/// IsWritable are set, then on IsValid, else null.
	/// </summary>
	public override string Status
	{
		get
		{
			string status = base.Status;
			if (status != null)
			{
				return base.Status;
			}
			if (this.IsReadable && !this.IsWritable)
			{
				return string.Format(StringResources.GetString(57773), this.SourcePath);
			}
			if (!this.IsReadable && this.IsWritable)
			{
				return string.Format(StringResources.GetString(57757), this.SourcePath);
			}
			if (this.IsReadable && this.IsWritable)
			{
				return string.Format(StringResources.GetString(57742), this.SourcePath);
			}
			if (this.IsValid)
			{
				return string.Format(StringResources.GetString(57839), this.SourcePath);
			}
			return null;
		}
	}

	protected override void AssignStatus()
	{
		Status = null;
	}

	public SegmentTracker Entries2
	{
		get
		{
			return this.entryList;
		}
		set
		{
			this.entryList = value;
		}
	}

	public string Name
	{
		get
		{
			return this.CacheName;
		}
	}

	protected SegmentTracker entryList = new SegmentTracker(new CancelHandle[0], 0L);

	public ZipCache(AppContext context, string cacheName) : base(context)
	{
		this.CacheName = cacheName;
	}

	private static string GetCachePath(string name)
	{
		try
		{
			return Path.Combine(AppContext3.ey_.i, string.Format(StringResources.GetString(57808), HashUtil.ComputeHexHash(name)));
		}
		catch (Exception ex)
		{
			throw new Exception(StringResources.GetString(57655) + ex.ToString());
		}
	}

	public void CreateWriter()
	{
		try
		{
			// The same writer goes to both Store.cuy and Context, so Finish calls d on each.
			base.Store.cuy.cvf = Context.cvf = new ZipWriter(this.Compress, this.Encrypt, this.Password, FileSystemUtil.GetFileSize(this.SourcePath));
		}
		catch (Exception ex)
		{
			throw new Exception(StringResources.GetString(58010) + ex.ToString());
		}
	}

	public void Finish()
	{
		this.RefreshOutputPath();
		this.Dirty = false;
		this.Password = null;
		if (this.StoreInstance != null && this.StoreInstance.cuy != null)
		{
			this.StoreInstance.cuy.cvf.d();
		}
		if (Context != null)
		{
			Context.cvf.d();
		}
	}

	/// <summary>
	/// Does nothing unless Body and SourcePath are both set. TimeoutTicks becomes the file's size,
	/// the byte limit CopyStream stops at.
	/// </summary>
	public void RefreshOutputPath()
	{
		if (string.IsNullOrEmpty(Body))
		{
			return;
		}
		if (string.IsNullOrEmpty(this.SourcePath))
		{
			return;
		}
		if (Body != this.SourcePath)
		{
			FileDeleter.a(Body);
		}
		Body = this.SourcePath;
		if (FileSystemUtil.FileExists(Body))
		{
			TimeoutTicks = FileSystemUtil.GetFileSize(Body);
		}
	}

	public override void Finally()
	{
		// A store is queued only when Entries casts to 6 and a name exists; base.Finally runs
		// regardless and disables the timer.
		if ((int)this.Entries == 6 && !string.IsNullOrEmpty(this.CacheName))
		{
			CacheStore store = new CacheStore(this.CacheName, this.StoreInstance.cuy);
			if (TaskQueue.d(new AttributeItem(Config, store) { Credentials = Credentials }))
			{
				Response.b.c(this.CacheName);
			}
		}
		base.Finally();
	}

	public override void Cancel()
	{
		// Set before taking the lock so running loops start exiting at once.
		this.StopRequested = true;
		lock (zipLock)
		{
			this.RefreshOutputPath();
		}
		base.Cancel();
	}

	private static object zipLock = new object();

	/// <summary>
	/// Mirrors the save's byte count into StartTicks for the rate timer and cancels the save once a
	/// stop is requested.
	/// </summary>
	private void OnSaveProgress(object sender, SaveProgressEventArgs e)
	{
		StartTicks = e.BytesTransferred;
		e.Cancel = this.StopRequested;
	}
}
