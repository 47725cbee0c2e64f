using System.Windows.Forms;

public class CacheEntry
{
    public long Ticks;
    public FolderInfo Job;

    /// <summary>
    /// Each entry gets its own lock object, so locking is per entry.
    /// </summary>
    public object SyncRoot = new object ();

    public CacheEntry (long ticks, FolderInfo job)
    {
        this.Ticks = ticks;
        this.Job = job;
    }
}
