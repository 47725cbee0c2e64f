public class ResumableDownload : ZipSaveJob
{
    private static readonly string RunningStatusFormat = StringTable.a(62794);

    /// <summary>
    /// True only while Do() is blocked in the throttle loop, so that Status can prefix a waiting
    /// marker.
    /// </summary>
    private bool isWaiting;

    public override string Status
    {
        get
        {
            if (this.IsRunning)
            {
                return string.Format(RunningStatusFormat, this.SourceFileName);
            }
            if (base.Status != null)
            {
                return (this.isWaiting ? StringTable.a(61729) : string.Empty) + base.Status;
            }
            return null;
        }
    }

    public ResumableDownload(TextPair pair, StoredValue value, string target, string sourceFile)
        : base(pair, target)
    {
        this.ck = value;
        this.SourceFileName = sourceFile;
        this.fr_ = sourceFile;
        // A size failure here is ignored and gc_ keeps its prior value. Do() reads the size again
        // anyway.
        try
        {
            this.gc_ = FileSystemHelper.GetFileSize(sourceFile);
        }
        catch
        {
        }
        this.CurrentEntry.Info = value;
        this.CurrentEntry.Size = this.gc_;
        Ionic.Zlib.CompressionLevel compressionLevel;
        string text;
        CompressionRules.ResolveOptions(pair, value.Text, out this.HasSource, out this.HasDestination, out compressionLevel, out text);
        AssignStatus();
    }

    public override bool Do()
    {
        this.isWaiting = true;
        // Polls every 100 ms until Primary.a no longer exceeds Primary.b. There is no timeout.
        while (StateHub.Instance.Primary.a > StateHub.Instance.Primary.b)
        {
            System.Threading.Thread.Sleep(100);
        }
        this.isWaiting = false;
        if (!base.Do())
        {
            return false;
        }
        if (this.cv)
        {
            return true;
        }
        this.gc_ = FileSystemHelper.GetFileSize(this.SourceFileName);
        // A size of zero or less counts as done and returns true without transferring anything.
        if (this.gc_ <= 0L)
        {
            return true;
        }
        if (!this.OkToRun())
        {
            // FinishSave runs before failure is reported.
            this.FinishSave();
            return false;
        }
        if (this.cv)
        {
            return true;
        }
        if (!this.IsDirty)
        {
            return true;
        }
        this.ApplyEntryOptions();
        // gc_ is refreshed from fr_, not SourceFileName, once ApplyEntryOptions has run.
        this.gc_ = FileSystemHelper.GetFileSize(this.fr_);
        return true;
    }
}
