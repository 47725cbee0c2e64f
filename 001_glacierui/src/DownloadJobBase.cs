/*
 * Base for download jobs built on HttpTransfer that holds per-item settings and shared
 * verification helpers. LoadSettings reads flags from the payload's tag and, when
 * RetainDestination is set, resolves compression options and an interceptor policy that decides
 * whether the job may proceed. Status text is built from the job's flags unless an explicit status
 * was set. Two hash checks exist: VerifyFileHash uses the chunked hash and VerifyFileMatch the
 * whole-file hash, so the expected value must match the method used. HasDiskSpace is a separate
 * static check that falls back to reporting enough space whenever it can't tell.
 */
using System;
using System.IO;
using Ionic.Zip;
using Ionic.Zlib;

public abstract class DownloadJobBase : HttpTransfer
{
    /// <summary>
    /// Expected hash for a zero-length file, which lets VerifyFileMatch answer without opening the
    /// file.
    /// </summary>
    private static readonly string EmptyHash = StringTable.Get(52135);

    /// <summary>
    /// Taken from the registry for this pair; ApplyInterceptor creates a new instance if it is
    /// null.
    /// </summary>
    public RequestInterceptor Archive;
    protected bool AutoCleanup;
    protected bool RetainDestination;
    protected string ResolvedPath;
    protected string OutputFolder;
    private RetryPolicy retryPolicy;
    protected bool IsSkipped;
    protected bool IsOverwrite;
    protected bool IsVerified;
    protected bool IsComplete;

    protected DownloadJobBase(TextPair pair, DataRecord data) : base(pair)
    {
        StateData = data;
        TotalBytes = data.TotalCount;
        AssignStatus();
        Archive = InterceptorRegistry.GetInterceptor(pair);
    }

    public override string Status
    {
        get
        {
            // The order matters: an explicit status wins, then completion, then the three
            // skip/overwrite combinations, then verification, and only then the default text with
            // the size or range.
            if (base.Status != null)
                return base.Status;

            if (IsComplete)
                return string.Format(StringTable.Get(52915), Target.SecondValue, State.Payload.Source);

            if (IsSkipped && !IsOverwrite)
                return string.Format(StringTable.Get(52887), Target.SecondValue, State.Payload.Source);

            if (!IsSkipped && IsOverwrite)
                return string.Format(StringTable.Get(52969), Target.SecondValue, State.Payload.Source);

            if (IsSkipped && IsOverwrite)
                return string.Format(StringTable.Get(52988), Target.SecondValue, State.Payload.Source);

            if (IsVerified)
                return string.Format(StringTable.Get(52769), Target.SecondValue, State.Payload.Source);

            return string.Format(StringTable.Get(52798), Target.SecondValue, State.Payload.Source, ItemLabel);
        }
    }

    protected virtual string TmpFileName
    {
        // The default temp file sits next to the destination with a fixed suffix; range jobs
        // override this.
        get { return DestinationPath + StringTable.Get(53196); }
    }

    protected string ItemLabel
    {
        get
        {
            if (!StateData.HasRange)
                return string.Format(StringTable.Get(20367), TotalBytes);

            // The range is shown with inclusive ends, e.g. start 1000 and length 500 give 1000 to
            // 1499.
            return string.Format(StringTable.Get(52756), StateData.RangeStart, StateData.RangeStart + StateData.RangeLength - 1L);
        }
    }

    protected override void AssignStatus()
    {
        // A null status makes the getter fall back to the text derived from the flags.
        Status = null;
    }

    protected static bool HasDiskSpace(string path, long requiredBytes)
    {
        // Long paths skip the drive check and are treated as having enough space.
        if (FileSystemHelper.IsLongPath(path))
        {
            Logger.Instance.Info(StringTable.Get(52629));
            return true;
        }

        try
        {
            // The drive comes from the path's first character, and free space must be strictly
            // greater than required; any failure logs a warning and returns true.
            return new DriveInfo(path.Substring(0, 1)).AvailableFreeSpace > requiredBytes;
        }
        catch (Exception ex)
        {
            Logger.Instance.Warning(string.Format(StringTable.Get(52689), path, ex));
            return true;
        }
    }

    protected bool VerifyFileHash(string expectedHash, string path, long expectedSize)
    {
        using (FileStream stream = FileSystemHelper.OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            // Size is compared first, so a file of the wrong length is rejected without hashing.
            if (expectedSize != stream.Length)
            {
                LastError = StringTable.Get(52481);
                LastErrorDetail = StringTable.Get(52497);
                return false;
            }

            if (HexConverter.ToHexString(ComputeChunkedHash(stream, stream.Length)) != expectedHash)
            {
                LastError = StringTable.Get(52833);
                LastErrorDetail = StringTable.Get(52552);
                return false;
            }
        }
        return true;
    }

    protected bool VerifyFileMatch(string expectedHash, string path, long expectedSize)
    {
        // With a zero expected size, only the hash string is compared.
        if (expectedSize == 0L)
            return expectedHash == EmptyHash;

        using (FileStream stream = FileSystemHelper.OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            if (expectedSize != stream.Length)
            {
                LastError = StringTable.Get(52481);
                LastErrorDetail = StringTable.Get(52497);
                return false;
            }

            if (HexConverter.ToHexString(ComputeFileHash(stream, stream.Length)) != expectedHash)
            {
                LastError = StringTable.Get(52833);
                LastErrorDetail = StringTable.Get(52552);
                return false;
            }
        }
        return true;
    }

    protected bool LoadSettings()
    {
        VersionTag tag = StateData.Payload.Tag;
        // With no tag, the settings keep their defaults and loading succeeds.
        if (tag == null)
            return true;

        AutoCleanup = StateData.Payload.Tag.IsPinned;
        RetainDestination = StateData.Payload.Tag.IsShared;
        OutputFolder = StateData.Payload.Tag.Key;
        // Compression options and the interceptor are consulted only when RetainDestination is
        // set.
        if (!RetainDestination)
            return true;

        bool flag;
        CompressionLevel level;
        lock (Archive)
        {
            CompressionRules.ResolveOptions(Target, StateData.Payload.Source, out flag, out flag, out level, out Archive.ErrorMessage);
            if (ApplyInterceptor())
                return true;
        }

        // Reached only when the interceptor policy isn't satisfied.
        LastError = StringTable.Get(52415);
        LastError = StringTable.Get(52366);
        return false;
    }

    private bool ApplyInterceptor()
    {
        if (Archive == null)
            Archive = new RequestInterceptor();

        lock (Archive)
        {
            // The interceptor's cached result is checked first; if it passes, its ErrorMessage
            // becomes ResolvedPath.
            if (IsPolicySatisfied(Archive.Result, Archive.ErrorMessage))
            {
                ResolvedPath = Archive.ErrorMessage;
                return true;
            }

            // Otherwise RunBefore fills retryPolicy and ResolvedPath, which are judged by the same
            // rule.
            if (!Archive.RunBefore(StateData.Payload.Source, ref retryPolicy, ref ResolvedPath))
                return false;

            return IsPolicySatisfied(retryPolicy, ResolvedPath);
        }
    }

    private bool IsPolicySatisfied(RetryPolicy policy, string path)
    {
        // This value cancels the job but counts as satisfied, so Do proceeds and then sees
        // IsCancelled.
        if (policy == RetryPolicy.RetryIndefinitely)
        {
            Cancel();
            return true;
        }

        if (policy == RetryPolicy.RetryTwice)
            return true;

        // These two values need a non-empty path; any other value fails.
        if (policy == RetryPolicy.RetryOnce || policy == RetryPolicy.NoRetry)
            return !string.IsNullOrEmpty(path);

        return false;
    }

    private void OnExtractProgress(object sender, ExtractProgressEventArgs e)
    {
        // Mirrors the extractor's byte count into progress and asks it to stop once the job is
        // cancelled.
        BytesTransferred = e.BytesTransferred;
        e.Cancel = IsCancelled;
    }
}
