/*
 * Base for tasks that download one item and prove the result. It checks a downloaded file's exact
 * length and then its hash: the whole-file check uses ComputeTreeHash, the range check uses
 * ComputeMd5, and either failure stores a label and target for the caller. PrepareSession reads
 * the item's flags and, when IsSecured is set, gets a usable code and TempPath from the shared
 * Notifier Session. WriteToFile extracts a zip's first entry, using TempPath as the password when
 * IsSecured is set, and reports extraction progress through TransferredBytes. The Status getter
 * builds a message from the state flags unless an explicit status has been set.
 */
using System;
using System.IO;
using System.Net;

using Ionic.Zip;
using Ionic.Zlib;

public abstract class TransferTask : CancelableRequest
{
    public Notifier Session;

    /// <summary>
    /// Filled from context.k.k by PrepareSession; it stays false when that object is null.
    /// </summary>
    protected bool IsResumable;

    protected bool IsSecured;

    /// <summary>
    /// Supplied by the session and used as the extraction password in WriteToFile when IsSecured is
    /// set.
    /// </summary>
    protected string TempPath;

    protected string TargetName;

    /// <summary>
    /// Code returned through RaisePrimary, then judged by IsSessionUsable.
    /// </summary>
    private int lastCode;

    protected bool HasError;

    protected bool IsPaused;

    protected bool IsFinished;

    protected bool IsRunning;

    public override string Status
    {
        get
        {
            // An explicit status wins. Otherwise the checks run in order: running, error or pause
            // combinations, finished, then a default that includes ByteRange.
            if (base.Status != null)
                return base.Status;

            if (IsRunning)
            {
                return string.Format(StringTable.a(46328), config.b, base.Items.k.i);
            }
            if (HasError && !IsPaused)
            {
                return string.Format(StringTable.a(46236), config.b, base.Items.k.i);
            }
            if (!HasError && IsPaused)
            {
                return string.Format(StringTable.a(46214), config.b, base.Items.k.i);
            }
            if (HasError && IsPaused)
            {
                return string.Format(StringTable.a(46251), config.b, base.Items.k.i);
            }
            if (IsFinished)
            {
                return string.Format(StringTable.a(46414), config.b, base.Items.k.i);
            }
            return string.Format(StringTable.a(46453), config.b, base.Items.k.i, ByteRange);
        }
    }

    protected virtual string TmpFileName { get { return Body + StringTable.a(46171); } }

    protected string ByteRange
    {
        get
        {
            // Without cg_ the text uses ByteLimit. With it, the range end is inclusive: y=1048576
            // and z=1048576 give 1048576 to 2097151.
            if (!context.cg_)
            {
                return string.Format(StringTable.a(46355), ByteLimit);
            }
            return string.Format(StringTable.a(46345), context.y, context.y + context.z - 1L);
        }
    }

    protected override void AssignStatus()
    {
        // Clearing the explicit status makes the getter fall back to the flag-derived text.
        Status = null;
    }

    protected TransferTask(TaskContext task, ItemInfo item) : base(task)
    {
        context = item;
        // The limit starts as the whole length n, and subclasses may narrow it.
        ByteLimit = context.n;
        AssignStatus();
        Session = CacheLookup.GetOrCreate(task);
    }

    private static void SetWebHeaders(HttpWebRequest req, long len)
    {
        // A non-public instance method of WebHeaderCollection is invoked through reflection to
        // store a key and a value built from len on the request headers.
        System.Reflection.MethodInfo method = typeof(WebHeaderCollection).GetMethod(StringTable.a(1632), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        string key = StringTable.a(1557);
        string value = string.Format(StringTable.a(46472), len);
        method.Invoke(req.Headers, new object[] { key, value });
    }

    protected static bool IsEnoughDiskSpace(string filepath, long filesize)
    {
        // For paths with an extended prefix the drive is not checked; the call logs and reports
        // enough space.
        if (FileSystemHelper.HasExtendedPrefix(filepath))
        {
            Log.ErrorLog.i(StringTable.a(46469));
            return true;
        }
        try
        {
            // The drive is taken from the first character of the path, and free space must be
            // strictly greater than filesize. Any exception is logged and also reports enough
            // space.
            return new DriveInfo(filepath.Substring(0, 1)).AvailableFreeSpace > filesize;
        }
        catch (Exception e)
        {
            Log.ErrorLog.j(string.Format(StringTable.a(45633), filepath, e));
        }
        return true;
    }

    protected bool CheckZipFileIntegrity(string hash, string filepath, long len)
    {
        using (var fs = FileSystemHelper.OpenFile(filepath, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            // Length is checked first, so a wrong-sized file is rejected without hashing it.
            if (len != fs.Length)
            {
                RequestLabel = StringTable.a(45585);
                RequestTarget = StringTable.a(45569);
                return false;
            }
            var b = HexConverter.ToHexString(ComputeTreeHash(fs, fs.Length));
            // The hex digest must equal the expected string exactly, so case counts.
            if (b != hash)
            {
                RequestLabel = StringTable.a(46340);
                RequestTarget = StringTable.a(45770);
                return false;
            }
            return true;
        }
    }

    protected bool CheckRangeFileIntegrity(string hash, string filepath, long len)
    {
        // A zero-length range is judged only by comparing the expected hash with EmptyFileHash,
        // and the file is never opened.
        if (len == 0L)
        {
            return hash == EmptyFileHash;
        }
        using (var fs = FileSystemHelper.OpenFile(filepath, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            if (len != fs.Length)
            {
                RequestLabel = StringTable.a(45585);
                RequestTarget = StringTable.a(45569);
                return false;
            }
            var b = HexConverter.ToHexString(ComputeMd5(fs, fs.Length));
            if (b != hash)
            {
                RequestLabel = StringTable.a(46340);
                RequestTarget = StringTable.a(45770);
                return false;
            }
            fs.Close();
            fs.Dispose();
        }
        return true;
    }

    protected bool PrepareSession()
    {
        // With no settings object there is nothing to prepare, and the task proceeds.
        if (context.k.k == null)
            return true;

        IsResumable = context.k.k.IsEnabled;
        IsSecured = context.k.k.IsDeleted;
        TargetName = context.k.k.Token;
        // Only secured items need a session value; all others succeed here.
        if (!IsSecured)
            return true;

        bool unused;
        CompressionLevel level;
        // Options are resolved into Session.LastMessage under the lock, so TryRestoreSession can
        // read them first. Its own lock on the same object re-enters, because C# locks are
        // reentrant.
        lock (Session)
        {
            CompressionRules.ResolveOptions(config, context.k.i, out unused, out unused, out level, out Session.LastMessage);
            if (TryRestoreSession())
                return true;
        }

        RequestLabel = StringTable.a(45727);
        RequestLabel = StringTable.a(45704);
        return false;
    }

    private bool TryRestoreSession()
    {
        if (Session == null)
        {
            Session = new Notifier();
        }
        lock (Session)
        {
            // A cached code and message are reused when usable. Only otherwise is RaisePrimary
            // asked for a new code and TempPath.
            if (IsSessionUsable(Session.LastCode, Session.LastMessage))
            {
                TempPath = Session.LastMessage;
                return true;
            }
            if (!Session.RaisePrimary(context.k.i, ref lastCode, ref TempPath))
            {
                return false;
            }
            return IsSessionUsable(lastCode, TempPath);
        }
    }

    private bool IsSessionUsable(int code, string path)
    {
        // Code 3 cancels this task yet still reports success, so the caller stops without an
        // error. Code 2 is accepted with any path. Codes 1 and 0 need a non-empty path: code 0
        // with "" fails. Every other code fails.
        if (code == 3)
        {
            Cancel();
            return true;
        }
        if (code == 2)
        {
            return true;
        }
        if (code == 1 || code == 0)
        {
            return !string.IsNullOrEmpty(path);
        }
        return false;
    }

    /// <summary>
    /// Writes a downloaded archive that was zipped when it was sent (compressed, encrypted or
    /// both): its one entry is taken out of the zip into the target file, with the password when
    /// it was encrypted, and the downloaded zip is deleted.
    /// </summary>
    protected bool WriteToFile(string archivePath, string targetPath)
    {
        try
        {
            // An archive with no entries creates no target file, but it is still deleted and the
            // call returns true. Any exception instead records the exception type and message and
            // returns false.
            using (ZipFile zip = ZipFile.Read(archivePath))
            {
                zip.ExtractProgress += new EventHandler<ExtractProgressEventArgs>(OnExtractProgress);
                foreach (ZipEntry entry in zip)
                {
                    using (FileStream output = File.Create(targetPath))
                    {
                        if (IsSecured)
                        {
                            entry.ExtractWithPassword(output, TempPath);
                        }
                        else
                        {
                            entry.Extract(output);
                        }
                    }
                    // Only the first entry is extracted. File.Create overwrites an existing
                    // target.
                    break;
                }
            }
            FileSystemHelper.DeleteFile(archivePath);
            return true;
        }
        catch (Exception ex)
        {
            RequestLabel = ex.GetType().ToString();
            RequestTarget = ex.Message;
            SetStatusAndLogError(ex.ToString());
            return false;
        }
    }

    #region Names the callers use
    /// <summary>
    /// Each member in this region only forwards to another member, so it behaves exactly like its
    /// target.
    /// </summary>
    protected bool h(string archivePath, string targetPath) { return WriteToFile(archivePath, targetPath); }
    protected bool g(string archivePath, string targetPath) { return WriteToFile(archivePath, targetPath); }
    protected ItemInfo StateData { get { return context; } }
    protected bool AutoCleanup { get { return IsResumable; } }
    protected bool RetainDestination { get { return IsSecured; } }
    protected bool LoadSettings() { return PrepareSession(); }
    protected bool VerifyFileHash(string hash, string path, long length) { return CheckZipFileIntegrity(hash, path, length); }
    #endregion

    private void OnExtractProgress(object sender, ExtractProgressEventArgs e)
    {
        // Progress follows the extractor's byte count, and a pending stop sets Cancel on the
        // extraction.
        TransferredBytes = e.BytesTransferred;
        e.Cancel = isStopping;
    }

    /// <summary>
    /// Expected hash for a zero-length range, used by CheckRangeFileIntegrity.
    /// </summary>
    private static readonly string EmptyFileHash = StringTable.a(45858);
}
