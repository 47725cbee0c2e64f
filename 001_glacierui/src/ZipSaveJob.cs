/*
 * Prepares the file a job sends and reports its state. OkToRun asks CompressionRules whether the
 * source needs zipping and a password; if so, it writes a zip into the cache folder under a static
 * lock, with DotNetZip progress driving ga_ and cv able to stop the save, and points fr_ at the
 * zip. ResolveFileName later points fr_ back at the source, queues the zip for deletion and resets
 * gc_ to the source size. FinishSave and Cancel both go through it; Finally on an aborted stage
 * runs a follow-up job for OutputPath.
 */
using System;
using System.IO;
using Ionic.Zip;
using Ionic.Zlib;

public abstract class ZipSaveJob : ChecksumJobBase
{
    public long BytesTotal, BytesDone, BytesSkipped;
    protected string OutputPath;
    public bool Overwrite, FlattenPaths;
    private CompressionLevel compressionLevel;
    private string cachedName = null;
    /// <summary>
    /// Static, so zip saves from all jobs run one at a time, and Cancel can wait on the same lock.
    /// </summary>
    private static object saveLock = new object();
    protected bool IsRunning = false;
    protected bool HasSource = false;
    protected bool HasDestination = false;
    protected bool HasFinalTarget = false;
    public bool IsDirty;
    public string Password;
    public string SourceFileName;

    public override string Status
    {
        get
        {
            // A status set in the base class takes precedence over the texts chosen here.
            if (null != base.Status)
                return base.Status;

            if (this.HasSource && !this.HasDestination)
                return string.Format(StringTable.a(51218), this.SourceFileName);

            if (!this.HasSource && this.HasDestination)
                return string.Format(StringTable.a(51298), this.SourceFileName);

            if (this.HasSource && this.HasDestination)
                return string.Format(StringTable.a(51309), this.SourceFileName);

            // Checked only when neither HasSource nor HasDestination is set.
            if (this.HasFinalTarget)
                return string.Format(StringTable.a(51276), this.SourceFileName);

            return null;
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public Batch ChunkList
    {
        get
        {
            return this.Chunks;
        }
        set
        {
            this.Chunks = value;
        }
    }

    public string OutputFilePath
    {
        get
        {
            return this.OutputPath;
        }
    }

    /// <summary>
    /// Starts as an empty batch, so ChunkList is never null before it is assigned.
    /// </summary>
    protected Batch Chunks = new Batch(new PagedDownloadTask[0], 0);

    public ZipSaveJob(TextPair dn, string outputPath) : base(dn)
    {
        this.OutputPath = outputPath;
    }

    private static string BuildCachePath(string name)
    {
        string path;

        try
        {
            // The name comes from a hex hash of the source path, so the same source always maps to
            // the same cache file.
            path = Path.Combine(AppConfig.DefaultEntry.i, string.Format(StringTable.a(51295), HashHelper.ComputeHexHash(name)));

            return path;
        }
        catch (Exception ex)
        {
            throw new Exception(StringTable.a(63412) + ex.ToString());
        }
    }

    public void ApplyEntryOptions()
    {
        try
        {
            // One VersionTag goes to both the entry and ck, holding the source file's size at this
            // moment.
            base.EntryRecord.Info.Tag = this.ck.Tag = new VersionTag(this.Overwrite, this.FlattenPaths, this.Password, FileSystemHelper.GetFileSize(this.SourceFileName));
        }
        catch (Exception bec)
        {
            throw new Exception(StringTable.a(63329) + bec.ToString());
        }
    }

    public void FinishSave()
    {
        // Runs first so fr_ is back on the source file before the password and tags are cleared.
        this.ResolveFileName();

        this.IsDirty = false;
        this.Password = null;

        if (this.CurrentEntry != null && this.CurrentEntry.Info != null)
        {
            this.CurrentEntry.Info.Tag.Reset();
        }

        if (this.ck != null)
        {
            this.ck.Tag.Reset();
        }
    }

    public void ResolveFileName()
    {
        // Does nothing unless both fr_ and SourceFileName are set.
        if (string.IsNullOrEmpty(fr_) || string.IsNullOrEmpty(this.SourceFileName))
            return;

        // Only a different file, such as the zip from OkToRun, is queued; the source itself is
        // never deleted here.
        if (fr_ != this.SourceFileName)
            PendingFileCleaner.QueueForDeletion(fr_);

        fr_ = this.SourceFileName;

        // gc_, which ends CopyStream loops, is updated only when the file exists.
        if (FileSystemHelper.FileExists(fr_))
            gc_ = FileSystemHelper.GetFileSize(fr_);
    }

    public override void Finally()
    {
        if (this.Stage == UploadStage.Aborted && !string.IsNullOrEmpty(this.OutputPath))
        {
            CatalogEntry entry = new CatalogEntry(this.OutputPath, this.CurrentEntry.Info);

            // OutputPath is removed from fs_.Job only when ProcessJob returns true.
            if (WorkerPool.ProcessJob(new AccountInfoFetch(this.cj, entry)
            {
                fw_ = this.fw_
            }))
            {
                fs_.Job.Remove(this.OutputPath);
            }
        }

        base.Finally();
    }

    public override void Cancel()
    {
        // Set first, so a running copy, hash or zip save sees it and stops.
        this.cv = true;

        // With fr_ null this is saveLock, so Cancel waits for a running zip save, which
        // OnSaveProgress will have told to stop.
        lock ((object)fr_ ?? saveLock)
        {
            this.ResolveFileName();
        }

        base.Cancel();
    }

    /// <summary>
    /// Makes the file that is sent. When the compression rules ask for compression or a password
    /// for this file, the source is zipped into the cache folder with that level and password, and
    /// the job sends the zip (ResolveFileName later queues it for deletion). Returns false when the
    /// zip can't be made; a file that needs neither is sent as it is.
    /// </summary>
    public bool OkToRun()
    {
        string key;
        CompressionRules.ResolveOptions(this.cj, this.ck.Text, out this.HasSource, out this.HasDestination, out this.compressionLevel, out key);
        // Neither option set: the source is sent as it is and nothing is written.
        if (!this.HasSource && !this.HasDestination)
        {
            return true;
        }
        this.Overwrite = this.HasSource;
        this.FlattenPaths = this.HasDestination;
        // The key is kept even when HasDestination is false, though only then is it given to the
        // zip.
        this.Password = key;
        this.IsRunning = true;
        try
        {
            lock (saveLock)
            {
                this.cachedName = BuildCachePath(this.SourceFileName);
                using (ZipFile zip = new ZipFile())
                {
                    zip.CompressionLevel = this.compressionLevel;
                    if (this.HasDestination)
                    {
                        zip.Password = key;
                    }
                    // An empty archive directory puts the file at the root of the zip.
                    zip.AddFile(this.SourceFileName, "");
                    zip.SaveProgress += this.OnSaveProgress;
                    zip.Save(this.cachedName);
                }
            }
            // On cancel it still returns true, and fr_ keeps pointing at the previous file.
            if (this.cv)
            {
                return true;
            }
            this.fr_ = this.cachedName;
            this.IsDirty = true;
            return true;
        }
        catch (Exception ex)
        {
            // The failure is recorded in fy_ and fz_ and passed to w instead of being thrown.
            this.fy_ = ex.GetType().ToString();
            this.fz_ = ex.Message;
            this.w(ex.ToString());
            return false;
        }
        finally
        {
            this.IsRunning = false;
        }
    }

    #region Names the other parts call these by
    public Batch gl_ { get { return this.ChunkList; } set { this.ChunkList = value; } }
    public Batch Options { get { return this.ChunkList; } set { this.ChunkList = value; } }
    protected Batch azm { get { return this.Chunks; } }
    public long azj { get { return this.BytesTotal; } set { this.BytesTotal = value; } }
    public long azk { get { return this.BytesDone; } set { this.BytesDone = value; } }
    public long azl { get { return this.BytesSkipped; } set { this.BytesSkipped = value; } }
    public string p { get { return this.SourceFileName; } set { this.SourceFileName = value; } }
    public new string o { get { return this.Password; } set { this.Password = value; } }
    public bool n { get { return this.IsDirty; } set { this.IsDirty = value; } }
    public string DisplayName { get { return this.SourceFileName; } set { this.SourceFileName = value; } }
    public bool Compress { get { return this.Overwrite; } set { this.Overwrite = value; } }
    public long AccessedTicks { get { return this.BytesSkipped; } set { this.BytesSkipped = value; } }
    protected bool j { get { return this.IsRunning; } set { this.IsRunning = value; } }
    public bool b() { return this.OkToRun(); }
    public void c() { this.ApplyEntryOptions(); }
    public void d() { this.FinishSave(); }
    public void e() { this.ResolveFileName(); }
    #endregion

    private void OnSaveProgress(Object sender, SaveProgressEventArgs e)
    {
        // Replaces ga_ rather than adding to it, since DotNetZip reports a running total for the
        // entry; setting Cancel stops the save.
        this.ga_ = e.BytesTransferred;
        e.Cancel = this.cv;
    }
}
