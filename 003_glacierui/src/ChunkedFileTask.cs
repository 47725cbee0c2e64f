/*
 * Downloads one byte range of a larger file and verifies it, then records it in a CachedPage
 * shared by every task whose item has the same k.co_ key. After a range is recorded, the task that
 * finds the page complete writes each stored range file at its offset in one output file. It then
 * checks that file's length and hash and removes the page from the registry. Last, it either moves
 * the output to Body or extracts it into Body, depending on the flags that PrepareSession sets.
 */
using System.IO;

public class ChunkedFileTask : TransferTask
{
    public CachedPage Page;

    public ChunkedFileTask(TaskContext task, ItemInfo item) : base(task, item)
    {
        // The base constructor set the limit to the whole length n; a chunk works against its own
        // range length z.
        ByteLimit = item.z;
        // Tasks with the same key get one shared page, and each task adds itself to it.
        Page = PageCacheRegistry.GetOrAdd(item.k.co_, item.n);
        Page.AddPage(this);
        AssignStatus();
    }

    protected override string TmpFileName
    {
        // Each chunk downloads to its own range file. base.TmpFileName stays free for the
        // assembled output.
        get { return CachedPage.GetRangeText(context); }
    }

    public override bool Execute()
    {
        // This is reset on every run because assembly later widens ByteLimit to Page.TotalLength.
        ByteLimit = base.Items.z;
        if (!PrepareSession())
            return false;

        if (!base.Execute())
            return false;

        // A stop during download counts as success, and nothing is verified or recorded.
        if (isStopping)
            return true;

        SetStatusAndLogInfo(string.Format(StringTable.a(45181), ByteRange, config.b, context.k.i));
        // The range file is checked against hash u and must be exactly z bytes long. On failure,
        // progress is zeroed.
        if (!CheckZipFileIntegrity(context.u, TmpFileName, ByteLimit))
        {
            TransferredBytes = 0L;
            SetStatusAndLogError(string.Format(StringTable.a(45112), ByteRange, config.b, context.k.i));
            return false;
        }
        SetStatusAndLogInfo(string.Format(StringTable.a(45261), ByteRange, config.b, context.k.i));
        // A range is recorded only after it passes verification. Whichever task finds the page
        // complete assembles the file; recording and checking are one step, so only one does.
        bool isLast;
        lock (Page)
        {
            Page.MarkStored(base.Items.y, base.Items.z);
            isLast = Page.IsComplete;
        }
        if (!isLast)
            return true;

        SetStatusAndLogInfo(string.Format(StringTable.a(45207), config.b, context.k.i));
        Status = string.Format(StringTable.a(45230), config.b, context.k.i);
        // Progress now counts bytes over the whole page rather than the range.
        ByteLimit = Page.TotalLength;
        ResetProgress();
        Ticker.Enabled = true;

        using (FileStream output = File.Create(base.TmpFileName))
        {
            // The output is pre-sized to the full length n, so each entry can be written at its
            // own offset whatever order the entries come in.
            output.SetLength(base.Items.n);
            CachedPage.PageEntry[] entries = Page.Entries;
            for (int i = 0; i < entries.Length; i++)
            {
                CachedPage.PageEntry entry = entries[i];
                output.Seek(entry.Offset, SeekOrigin.Begin);

                string path = Page.GetEntryRange(entry);
                using (FileStream input = FileSystemHelper.OpenForRead(path))
                {
                    // Bytes are copied in 64 KiB blocks. The loop ends once nread reaches the
                    // range file's size, and isStopping is checked only after each block.
                    long size = FileSystemHelper.GetFileSize(path);
                    long nread = 0L;
                    var data = new byte[65536];
                    int num;
                    do
                    {
                        num = input.Read(data, 0, 65536);
                        output.Write(data, 0, num);
                        nread += num;
                        TransferredBytes += num;
                        if (nread >= size)
                        {
                            break;
                        }
                    }
                    while (!isStopping);
                    input.Close();
                    input.Dispose();
                }
            }
            output.Close();
            output.Dispose();
        }
        ResetProgress();
        Ticker.Enabled = false;
        // A stop during assembly returns true with the page still registered.
        if (isStopping)
            return true;

        SetStatusAndLogInfo(string.Format(StringTable.a(45394), config.b, context.k.i));
        Status = string.Format(StringTable.a(46328), config.b, context.k.i);
        // The assembled file must match the whole-file hash o and length n.
        if (!CheckZipFileIntegrity(context.o, base.TmpFileName, context.n))
        {
            TransferredBytes = 0L;
            SetStatusAndLogError(string.Format(StringTable.a(45966), config.b, context.k.i));
            return false;
        }
        SetStatusAndLogInfo(string.Format(StringTable.a(45991), config.b, context.k.i));
        // The page is cleared only after the full file verifies, so a failed check keeps the
        // recorded ranges.
        Page.Clear();
        PageCacheRegistry.Remove(context.k.co_);

        // Without either flag the output is a plain file and is only moved. Otherwise it is
        // treated as a zip and extracted into Body.
        if (!IsResumable && !IsSecured)
        {
            FileSystemHelper.MoveFile(base.TmpFileName, Body);
            return true;
        }
        if (!h(base.TmpFileName, Body))
        {
            ((RequestTask)this).Items = 6;
            return false;
        }
        // Deletion of the assembled file is queued rather than done inline.
        DeferredDeleter.QueueDeletion(base.TmpFileName);
        return true;
    }
}
