using Newtonsoft.Json;

public class StampedEntry
{
    public long Stamp;
    public Catalog Owner;
    public bool IsLocked = false;
    /// <summary>
    /// Lock object for this entry alone, separate from Owner.
    /// </summary>
    public object SyncRoot = new object();

    public StampedEntry(long i_Stamp, Catalog i_Owner)
    {
        Stamp = i_Stamp;
        Owner = i_Owner;
    }
}
