/*
 * Base for item tasks that check a temporary file against an expected hex digest and resolve
 * passwords for protected items. The constructor stores the record in aym, copies its Count into
 * bk_, clears any preset status and takes the PasswordEntry shared by tasks with the same context.
 * Subclasses call PrepareExtraction first, then the verify methods, and Status builds its text
 * from the flags they set.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using Ionic.Zip;
using Ionic.Zlib;

public abstract partial class ArchiveTask : ItemAddEvent
{
    /// <summary>
    /// Expected value for a zero-length file; VerifyFileChecksum compares against it without
    /// opening the file.
    /// </summary>
    private static readonly string EmptyContentChecksum = StringTable2.a(50100);

    public PasswordEntry Entry;
    protected bool Overwrite;
    protected bool HasPassword;
    protected string ArchivePassword;
    protected string EntryName;
    /// <summary>
    /// Settings from this task's own prompt, kept apart from Entry.Settings so a one-off answer
    /// does not become shared.
    /// </summary>
    private int passwordSettings;
    protected bool IsRetryable;
    protected bool HasTempFile;
    protected bool ShowErrors;
    protected bool HasMessage;

    public override string Status
    {
        get
        {
            // An explicit status wins; otherwise the first matching case picks the format, so
            // HasMessage hides the retry and temp-file cases, and ShowErrors only counts when
            // IsRetryable and HasTempFile are both false. Only the last case adds SizeSummary.
            if (base.Status != null)
            {
                return base.Status;
            }
            if (HasMessage)
            {
                return string.Format(StringTable2.a(50424), to.Value, base.a.k.i);
            }
            if (IsRetryable && !HasTempFile)
            {
                return string.Format(StringTable2.a(50460), to.Value, base.a.k.i);
            }
            if (!IsRetryable && HasTempFile)
            {
                return string.Format(StringTable2.a(50434), to.Value, base.a.k.i);
            }
            if (IsRetryable && HasTempFile)
            {
                return string.Format(StringTable2.a(50485), to.Value, base.a.k.i);
            }
            if (ShowErrors)
            {
                return string.Format(StringTable2.a(50506), to.Value, base.a.k.i);
            }
            return string.Format(StringTable2.a(50547), to.Value, base.a.k.i, SizeSummary);
        }
    }

    protected virtual string TmpFileName
    {
        get { return az_ + StringTable2.a(50213); }
    }

    protected string SizeSummary
    {
        get
        {
            // With a range the end is inclusive, so RangeStart 100 and RangeLength 50 show 100 and
            // 149.
            if (!aym.HasRange)
            {
                return string.Format(StringTable2.a(16677), bk_);
            }
            return string.Format(StringTable2.a(50589), aym.RangeStart, aym.RangeStart + aym.RangeLength - 1L);
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    protected ArchiveTask(TaskContext context, ItemRecord item) : base(context)
    {
        aym = item;
        bk_ = aym.Count;
        AssignStatus();
        // Tasks sharing a context key get the same PasswordEntry, so a remembered password reaches
        // all of them.
        Entry = PasswordEntries.GetEntry(context);
    }

    private static void AddRawHeader(HttpWebRequest request, long offset)
    {
        // Invokes a non-public instance method of WebHeaderCollection through reflection, passing
        // a header name and a value built from offset.
        MethodInfo addMethod = typeof(WebHeaderCollection).GetMethod(StringTable2.a(31596), BindingFlags.Instance | BindingFlags.NonPublic);
        string headerName = StringTable2.a(31647);
        string headerValue = string.Format(StringTable2.a(49694), offset);
        addMethod.Invoke(request.Headers, new object[] { headerName, headerValue });
    }

    protected static bool HasEnoughDiskSpace(string path, long requiredBytes)
    {
        // Extended-prefix paths skip the check. The first character is taken as the drive, and the
        // comparison is strict, so 100 free bytes for 100 required returns false. A failed query
        // is logged and returns true, so it never blocks the task.
        if (FileHelper.HasExtendedPrefix(path))
        {
            Diagnostics2.Instance.Info(StringTable2.a(49673));
            return true;
        }
        try
        {
            return new DriveInfo(path.Substring(0, 1)).AvailableFreeSpace > requiredBytes;
        }
        catch (Exception ex)
        {
            Diagnostics2.Instance.Error(string.Format(StringTable2.a(49749), path, ex));
            return true;
        }
    }

    protected bool VerifyFileHash(string expectedHash, string path, long length)
    {
        using (FileStream stream = FileHelper.OpenFileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            // Checking length first avoids hashing a wrong-sized file; each failure stores its two
            // message strings in bg_ and bh_.
            if (length != stream.Length)
            {
                bg_ = StringTable2.a(49765);
                bh_ = StringTable2.a(49813);
                return false;
            }
            // The string comparison is exact, so expectedHash must use the letter case
            // HexConverter emits.
            string actualHash = HexConverter.ToHexString(this.f(stream, stream.Length));
            if (actualHash != expectedHash)
            {
                bg_ = StringTable2.a(50570);
                bh_ = StringTable2.a(49884);
                return false;
            }
            return true;
        }
    }

    protected bool VerifyFileChecksum(string expectedChecksum, string path, long length)
    {
        // Returns before opening the file, so a missing path still passes when the expected value
        // matches.
        if (length == 0L)
        {
            return expectedChecksum == EmptyContentChecksum;
        }
        using (FileStream stream = FileHelper.OpenFileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            if (length != stream.Length)
            {
                bg_ = StringTable2.a(49765);
                bh_ = StringTable2.a(49813);
                return false;
            }
            string actualChecksum = HexConverter.ToHexString(this.d(stream, stream.Length));
            if (actualChecksum != expectedChecksum)
            {
                bg_ = StringTable2.a(50570);
                bh_ = StringTable2.a(49884);
                return false;
            }
            return true;
        }
    }

    protected bool PrepareExtraction()
    {
        ExpiryOptions options = aym.Payload.k;
        if (options == null)
        {
            return true;
        }
        Overwrite = aym.Payload.k.anf;
        HasPassword = aym.Payload.k.ang;
        EntryName = aym.Payload.k.e;
        if (!HasPassword)
        {
            return true;
        }
        bool ignored;
        CompressionLevel level;
        // ResolveOptions writes straight into Entry.Password under the entry's lock; the bool
        // outputs and level are discarded. ObtainPassword locks Entry again, which works because
        // C# locks are re-entrant on the same thread.
        lock (Entry)
        {
            RuleStore.ResolveOptions(to, aym.Payload.i, out ignored, out ignored, out level, out Entry.Password);
            if (ObtainPassword())
            {
                return true;
            }
        }
        bg_ = StringTable2.a(49903);
        bg_ = StringTable2.a(49950);
        return false;
    }

    private bool ObtainPassword()
    {
        if (Entry == null)
        {
            Entry = new PasswordEntry();
        }
        lock (Entry)
        {
            // A choice stored on the shared entry is reused without prompting; otherwise the user
            // is asked, filling this task's own settings and password by reference.
            if (IsPasswordChoiceAccepted(Entry.Settings, Entry.Password))
            {
                ArchivePassword = Entry.Password;
                return true;
            }
            if (!Entry.RequestPassword(aym.Payload.i, ref passwordSettings, ref ArchivePassword))
            {
                return false;
            }
            return IsPasswordChoiceAccepted(passwordSettings, ArchivePassword);
        }
    }

    private bool IsPasswordChoiceAccepted(int settings, string password)
    {
        // 3 cancels but still counts as accepted; 2 accepts any password; 0 and 1 need a non-empty
        // one, so settings 1 with an empty password is rejected; other values are rejected.
        if (settings == 3)
        {
            Cancel();
            return true;
        }
        if (settings == 2)
        {
            return true;
        }
        if (settings == 1 || settings == 0)
        {
            return !string.IsNullOrEmpty(password);
        }
        return false;
    }

    private void OnExtractProgress(object sender, ExtractProgressEventArgs e)
    {
        // Setting Cancel from uc lets the zip library stop extraction once uc is true.
        bi_ = e.BytesTransferred;
        e.Cancel = uc;
    }
}
