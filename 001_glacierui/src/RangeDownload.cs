/// <summary>
/// Queues a download of one byte range of a catalog entry, storing its start and length before
/// refreshing the status.
/// </summary>
public class RangeDownload : FileDownload {
    public RangeDownload(TextPair pair, CatalogEntry entry, string directory, long rangeStart, long rangeLength, ResultCode status)
        : base(pair, entry, directory, status) {
        Entry.RangeStart = rangeStart;
        gc_ = rangeLength;
        Entry.RangeLength = rangeLength;
        AssignStatus();
    }
}
