/*
 * Holds a tick count and a FolderInfo, reachable both as public fields and through the Key and
 * Value aliases.
 */
using System.Windows.Forms;

public class CacheEntry
{
    public long Ticks;
    public FolderInfo Job;

    public object SyncRoot = new object ();

    // The name another part calls the count by.
    public long Key { get { return this.Ticks; } set { this.Ticks = value; } }
    /// <summary>
    /// Writes through to Job, so Value and Job never diverge.
    /// </summary>
    public FolderInfo Value { get { return this.Job; } set { this.Job = value; } }

    public CacheEntry (long ticks, FolderInfo job)
    {
        this.Ticks = ticks;
        this.Job = job;
    }
}
