/*
 * Base task that reports a local file's lock, read-only and missing flags as status text and keeps
 * the working file name (Body) in step with DisplayName. Cancel sets isStopping, which
 * OnSaveProgress hands to DotNetZip to abort a running save, then syncs the file name under a lock
 * shared by every instance. Finally may pass the source path on before the base finishing step
 * runs.
 */
using Ionic.Zip;
using Ionic.Zlib;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Management;
using System.Windows.Forms;

public abstract class ZipSaveTask:ThrottledFileHasher
{
	public override string Status
	{
		get
		{
			// The base status wins; the file flags are consulted only when it is null, and
			// "missing" is reported only when neither locked nor read-only is set.
			string status=base.Status;
			if(status!=null)return base.Status;
			if(IsLocked&&!IsReadOnly)return string.Format(StringTable.a(44564),DisplayName);
			if(!IsLocked&&IsReadOnly)return string.Format(StringTable.a(44548),DisplayName);
			if(IsLocked&&IsReadOnly)return string.Format(StringTable.a(44597),DisplayName);
			if(IsMissing)return string.Format(StringTable.a(44758),DisplayName);
			return null;
		}
	}
	public long ModifiedTicks;
	public long AccessedTicks;
	public long CreatedTicks;
	protected RangeDownloader OptionStore=new RangeDownloader(new CancellableTransfer[0],0L);
	protected string SourcePath;
	public bool Compress;
	public bool Overwrite;
	private CompressionLevel compressionLevel;
	private string workingPath;
	protected bool IsBusy;
	protected bool IsLocked;
	protected bool IsReadOnly;
	protected bool IsMissing;
	public bool IsDirty;
	public string ErrorMessage;
	public string DisplayName;
	public RangeDownloader Options
	{
		get
		{
			return OptionStore;
		}
		set
		{
			OptionStore=value;
		}
	}
	public string FileName
	{
		get
		{
			return SourcePath;
		}
	}
	protected override void AssignStatus()
	{
		Status=null;
	}
	public ZipSaveTask(TaskContext context,string sourcePath):base(context)
	{
		SourcePath=sourcePath;
	}
	/// <summary>
	/// Any failure is rethrown as a plain Exception carrying the original text, so callers lose the
	/// original exception type.
	/// </summary>
	private static string GetCachePath(string key)
	{
		try
		{
			return Path.Combine(AppSettings2.AppContext.h,string.Format(StringTable.a(44743),Md5Hasher2.ComputeMd5Hex(key)));
		}
		catch(Exception ex)
		{
			throw new Exception(StringTable.a(44782)+ex.ToString());
		}
	}
	public void ConfigureWriter()
	{
		try
		{
			// One ToggleState instance is assigned to both the current-state metadata and the
			// payload, so the two share it; its size is read from DisplayName.
			this.CurrentState.Metadata.aeb=payload.aeb=new ToggleState(Compress,Overwrite,ErrorMessage,FileSystemHelper.GetFileSize(DisplayName));
		}
		catch(Exception ex)
		{
			throw new Exception(StringTable.a(44857)+ex.ToString());
		}
	}
	public void ReleaseResources()
	{
		this.SyncFileName();
		IsDirty=false;
		ErrorMessage=null;
		if(stateInfo!=null&&stateInfo.Metadata!=null)stateInfo.Metadata.aeb.Reset();
		if(payload!=null)payload.aeb.Reset();
	}
	public void SyncFileName()
	{
		// No-op when either name is empty.
		if(string.IsNullOrEmpty(Body)||string.IsNullOrEmpty(DisplayName))return;
		if(Body!=DisplayName)
		{
			// The old working file is queued for deletion only when it differs from DisplayName.
			DeferredDeleter.QueueDeletion(Body);
		}
		Body=DisplayName;
		// ByteLimit keeps its previous value if the file does not exist.
		if(FileSystemHelper.FileExists(Body))
		{
			ByteLimit=FileSystemHelper.GetFileSize(Body);
		}
	}
	public override void Finally()
	{
		// The source path is passed on only when Items equals 7 and a path is set; base.Finally
		// runs in every case.
		if(Items==7&&!string.IsNullOrEmpty(SourcePath))
		{
			CatalogItem item=new CatalogItem(SourcePath,stateInfo.Metadata);
			GroupItem group=new GroupItem(config,item);
			group.bk_=Credentials;
			if(ActivationClient.d(group))
			{
				ResponseHandler.b.c(SourcePath);
			}
		}
		base.Finally();
	}
	public override void Cancel()
	{
		// Set before syncing so that OnSaveProgress aborts any zip save still running.
		this.isStopping=true;
		// syncRoot is static, so file-name syncs are serialized across all tasks.
		lock(syncRoot)
		{
			this.SyncFileName();
		}
		base.Cancel();
	}
	private void OnSaveProgress(object sender,SaveProgressEventArgs e)
	{
		TransferredBytes=e.BytesTransferred;
		e.Cancel=this.isStopping;
	}
	private static object syncRoot=new object();
}
