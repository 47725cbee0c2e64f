/*
 * Serves as the abstract base for tasks that work on one archive page. It builds a localized
 * status line from its cancel, failure, skip and pending flags, checks free disk space, and
 * verifies a local file's length and hash against an expected value. LoadOptions reads the
 * compression and encryption settings from the page metadata. When encryption is on, it calls
 * Resolve, which locks the PathResolver shared by the task's context. Resolve reuses that
 * resolver's cached result if it is usable; otherwise it raises the resolver's handler and stores
 * the returned value in ResolvedPath.
 */
using System;
using System.IO;

public abstract class ArchiveTaskBase : HeaderedTask
{
    public PathResolver Resolver;
    protected bool UseCompression;
    protected bool Encrypt;
    protected string ResolvedPath;
    protected string Password;
    private fh resolveResult;
    protected bool Failed;
    protected bool Skipped;
    protected bool Pending;
    protected bool CancelRequested;
    /// <summary>
    /// Checks run in a fixed order: a non-null base status wins, then a cancel request, then the
    /// three failed/skipped combinations, then pending. Only when none apply is progress text with
    /// the byte range shown, so a cancel hides any failure flags.
    /// </summary>
    public override string Status
    {
        get
        {
            if (base.Status != null)
            {
                return base.Status;
            }
            if (this.CancelRequested)
            {
                return string.Format(StringResources.GetString(64198), this.Config.b, this.Record.Meta.d);
            }
            if (this.Failed && !this.Skipped)
            {
                return string.Format(StringResources.GetString(64034), this.Config.b, this.Record.Meta.d);
            }
            if (!this.Failed && this.Skipped)
            {
                return string.Format(StringResources.GetString(64028), this.Config.b, this.Record.Meta.d);
            }
            if (this.Failed && this.Skipped)
            {
                return string.Format(StringResources.GetString(64009), this.Config.b, this.Record.Meta.d);
            }
            if (this.Pending)
            {
                return string.Format(StringResources.GetString(64084), this.Config.b, this.Record.Meta.d);
            }
            return string.Format(StringResources.GetString(64075), this.Config.b, this.Record.Meta.d, this.ByteRangeText);
        }
    }

    /// <summary>
    /// Uses the same suffix resource as the temporary download path built in DownloadTask.
    /// </summary>
    protected virtual string TmpFileName
    {
        get
        {
            return this.Body + StringResources.GetString(63865);
        }
    }

    /// <summary>
    /// The range end is inclusive, so Start 100 and Count 50 give 100 to 149. Without a range, the
    /// text shows TimeoutTicks, which the constructor sets from the descriptor length.
    /// </summary>
    protected string ByteRangeText
    {
        get
        {
            if (this.az.HasRange)
            {
                return string.Format(StringResources.GetString(64407), this.az.Start, this.az.Start + this.az.Count - 1L);
            }
            else return string.Format(StringResources.GetString(64417), TimeoutTicks);
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    /// <summary>
    /// The descriptor must be stored before AssignStatus and before TimeoutTicks is read from it.
    /// The resolver comes from the factory, so all tasks of one context share its cache and lock.
    /// </summary>
    protected ArchiveTaskBase(AppContext context, PageDescriptor descriptor) : base(context)
    {
        this.az = descriptor;
        TimeoutTicks = this.az.Length;
        AssignStatus();
        this.Resolver = PathResolverFactory.ForContext(context);
    }

    /// <summary>
    /// A path with the long-path prefix skips the check. Otherwise the first character is taken as
    /// the drive letter, and any exception is logged and treated as enough space. Free space
    /// exactly equal to size returns false.
    /// </summary>
    protected static bool HasFreeSpace(string path, long size)
    {
        if (FileSystemUtil.HasLongPathPrefix(path))
        {
            Logger.Logger.i(StringResources.GetString(64278));
            return true;
        }
        try
        {
            return new DriveInfo(path.Substring(0, 1)).AvailableFreeSpace > size;
        }
        catch (Exception ex)
        {
            Logger.Logger.j(string.Format(StringResources.GetString(64362), path, ex));
            return true;
        }
    }

    protected bool VerifyContentHash(string expectedHash, string path, long size)
    {
        var result = false;
        using (FileStream stream = FileSystemUtil.OpenFileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            // The length is compared before hashing, so a size mismatch costs no read of the
            // content.
            if (size != stream.Length)
            {
                this.ErrorCode = StringResources.GetString(64698);
                this.ErrorText = StringResources.GetString(64682);
                return false;
            }
            // The hex string is compared by exact, case-sensitive equality. Both verifiers set the
            // same error resources for the same kind of mismatch.
            if (HexConverter.a(this.ComputeBlockHashes(stream, stream.Length)) != expectedHash)
            {
                this.ErrorCode = StringResources.GetString(64410);
                this.ErrorText = StringResources.GetString(64739);
                return false;
            }
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Loaded once when the type initializes; it is the only hash accepted for zero-length content.
    /// </summary>
    private static readonly string EmptyContentHash = StringResources.GetString(64984);
    protected bool VerifyStreamHash(string expectedHash, string path, long size)
    {
        var result = false;
        // No file is opened for size zero; the result depends only on the expected hash.
        if (size == 0L)
        {
            return expectedHash == EmptyContentHash;
        }
        using (FileStream stream = FileSystemUtil.OpenFileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            if (size != stream.Length)
            {
                this.ErrorCode = StringResources.GetString(64698);
                this.ErrorText = StringResources.GetString(64682);
                return false;
            }
            if (HexConverter.a(this.ComputeChecksum(stream, stream.Length)) != expectedHash)
            {
                this.ErrorCode = StringResources.GetString(64410);
                this.ErrorText = StringResources.GetString(64739);
                return false;
            }
            stream.Close();
            result = true;
        }
        return result;
    }

    protected bool LoadOptions()
    {
        // Without an options object, the defaults stay in place and the load counts as successful.
        if (this.az.Meta.f == null)
        {
            return true;
        }
        this.UseCompression = this.az.Meta.f.cvi;
        this.Encrypt = this.az.Meta.f.cvj;
        this.Password = this.az.Meta.f.e;
        if (!this.Encrypt)
        {
            return true;
        }
        bool ignored;
        Ionic.Zlib.CompressionLevel level;
        // The call writes into the shared resolver's ErrorMessage before Resolve runs, and Resolve
        // may then accept that value as its cached result.
        global::p.e(this.Config, this.az.Meta.d, out ignored, out ignored, out level, out this.Resolver.ErrorMessage);
        if (this.Resolve())
        {
            return true;
        }
        this.ErrorCode = StringResources.GetString(64560);
        this.ErrorCode = StringResources.GetString(64545);
        return false;
    }

    private bool Resolve()
    {
        // Creates a resolver only if none was supplied; a newly created one has no sharing with
        // other tasks.
        if (this.Resolver == null) this.Resolver = new PathResolver();
        PathResolver resolver = this.Resolver;
        bool lockTaken = false;
        try
        {
            System.Threading.Monitor.Enter(resolver, ref lockTaken);
            // The cached result from an earlier handled call is tried first, so tasks sharing the
            // resolver avoid raising the handler again.
            if (this.IsUsable(this.Resolver.LastResult, this.Resolver.ErrorMessage))
            {
                this.ResolvedPath = this.Resolver.ErrorMessage;
                return true;
            }
            // TryResolve returns false only when no handler is subscribed; otherwise the handler's
            // output still has to pass IsUsable.
            if (!this.Resolver.TryResolve(this.az.Meta.d, ref this.resolveResult, ref this.ResolvedPath))
            {
                return false;
            }
            return this.IsUsable(this.resolveResult, this.ResolvedPath);
        }
        finally
        {
            // lockTaken guards Exit, so the monitor is released only if Enter actually acquired
            // it.
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(resolver);
            }
        }
    }

    /// <summary>
    /// Result d cancels the task but still counts as usable, and c is accepted whatever the value.
    /// Results a and b need a non-empty value, and every other result fails.
    /// </summary>
    private bool IsUsable(fh result, string value)
    {
        switch (result)
        {
            case fh.d:
                this.Cancel();
                return true;

            case fh.c:
                return true;

            case fh.b:
            case fh.a:
                return !string.IsNullOrEmpty(value);

            default:
                return false;
        }
    }

    private void OnExtractProgress(object sender, Ionic.Zip.ExtractProgressEventArgs e)
    {
        // Records the bytes extracted as progress and turns a stop request into cancelling the
        // extraction.
        this.StartTicks = e.BytesTransferred;
        e.Cancel = this.StopRequested;
    }
}
