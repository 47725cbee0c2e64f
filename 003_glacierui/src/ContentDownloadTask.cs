/// <summary>
/// Loads a catalog through EntryFactory.d, sets ByteLimit to its total length, and queues one
/// GroupItem per catalog item on ChannelHub.Instance.ReserveChannel. Each queued group raises
/// Finished into File_DownloadFile, which lowers the shared _threadsCount and adds the item's
/// ByteLimit to TransferredBytes, so the progress counters advance as items complete. The queuing
/// loop stops early, still returning true, if a stop is requested, and otherwise ends by clearing
/// the catalog and passing it to EntryFactory.b and CacheWriter.a. Ticker runs only while Execute
/// is working.
/// </summary>
public class ContentDownloadTask : ThrottledFileHasher
{
    private long _threadsCount = 0;
    private long _downloadedFilesCount = 0;

    protected override void AssignStatus()
    {
        Status = string.Format(Locale.VaultDownloader_CDF3_0, config.b, Catalog3.Catalog.e(config.a));
    }

    public ContentDownloadTask(TaskContext context) : base(context)
    {
        AssignStatus();
    }

    public override bool Execute()
    {
        ItemEventHandler handler = null;

        if (!base.Execute())
        {
            return false;
        }

        if (isStopping)
        {
            return true;
        }

        LogStatus();
        ResetProgress();
        Ticker.Enabled = true;

        try
        {
            Catalog catalog = EntryFactory.d(Credentials.lg, config);
            ByteLimit = catalog.TotalLength;

            CatalogItem[] items = catalog.Items;
            for (int i = 0; i < items.Length; i++)
            {
                CatalogItem item = items[i];

                if (isStopping)
                    return true;

                // Throttle: this loop is the only place that increments the counter, so it waits
                // while 100 or more groups are outstanding, and completions free slots.
                while (_threadsCount >= 100)
                    System.Threading.Thread.Sleep(100);

                GroupItem group = new GroupItem(config, item);
                if (handler == null)
                    handler = new ItemEventHandler(File_DownloadFile);

                ((RequestTask)group).Finished += handler;
                ChannelHub.Instance.ReserveChannel.g(group);
                System.Threading.Interlocked.Increment(ref _threadsCount);

                Status = string.Format(Locale.Common_Progress_0, config.b, Catalog3.Catalog.e(config.a), _downloadedFilesCount, catalog.Items.Length);
            }

            catalog.Clear();
            EntryFactory.b(Credentials.lg, config, catalog);
            CacheWriter.a(config, catalog);
        }
        finally
        {
            ResetProgress();
            Ticker.Enabled = false;
        }

        SetStatusAndLogInfo(string.Format(Locale.VaultContentsDownloader_FSAA3_0C, config.b, Catalog3.Catalog.e(config.a)));

        return true;
    }

    private void File_DownloadFile(RequestTask task)
    {
        // Interlocked is used because completions may arrive concurrently with the submitting
        // loop.
        System.Threading.Interlocked.Decrement(ref _threadsCount);

        TransferredBytes += task.ByteLimit;
        _downloadedFilesCount += 1L;
    }
}
