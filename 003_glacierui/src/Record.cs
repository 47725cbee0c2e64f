public class Record {
    public long Key;
    public Catalog Value;
    public object SyncRoot = new object();

    public Record(long key, Catalog value) {
        this.Key = key;
        this.Value = value;
    }
}
