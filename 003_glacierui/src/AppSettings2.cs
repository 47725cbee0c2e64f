/// <summary>
/// The program's settings as this part names them. The values live in the one settings store,
/// AppConfig, so every part reads and changes the same ones.
/// </summary>
public class AppSettings2
{
    private static readonly AppSettings2 instance = new AppSettings2();

    private AppSettings2()
    {
    }

    public static AppSettings2 AppContext { get { return instance; } }

    private static AppConfig Store { get { return AppConfig.DefaultEntry; } }

    // Window sizes, positions, column widths and splitters, one child per window.
    public SettingNode SettingsStore { get { return Store.aa; } }

    // Requests: retries, plain http.
    public SettingNode ag { get { return Store.retryCount; } }
    public SettingNode avb { get { return Store.plainHttp; } }

    // Uploads: part size; whether big files skip the single request, and from what size.
    public SettingValue<long> ChunkSize { get { return new SettingValue<long>(Store.chunkSize); } }
    public SettingNode ave { get { return Store.djo; } }
    public SettingNode avf { get { return Store.djp; } }
    public string h { get { return Store.i; } }

    // Retrievals: split into parts, part size, minutes between checks of a waiting retrieval.
    public SettingValue<bool> SplitRetrievals { get { return new SettingValue<bool>(Store.splitRetrievals); } }
    public SettingValue<long> PartSize { get { return new SettingValue<long>(Store.partSize); } }
    public SettingNode ae { get { return Store.recheckMinutes; } }
    public RetrievalOptions Options { get { return new RetrievalOptions(); } }

    // Bandwidth limit.
    public Switch Throttling { get { return new Switch(Store.djm); } }
    public BandwidthLimits Limits { get { return new BandwidthLimits(); } }

    // Region shown by default, last folders picked from and saved to, update check, path bar.
    public SettingValue<string> IdleStatus { get { return new SettingValue<string>(Store.aj); } }
    public SettingValue<string> UploadFolder { get { return new SettingValue<string>(Store.uploadFolder); } }
    public SettingValue<string> DownloadFolder { get { return new SettingValue<string>(Store.downloadFolder); } }
    public SettingValue<bool> CheckForUpdates { get { return new SettingValue<bool>(Store.checkForUpdates); } }
    public SettingValue<int> LastCheckDay { get { return new SettingValue<int>(Store.lastCheckDay); } }
    public SettingNode ar { get { return Store.pathAsText; } }

    // Transfer list refresh, with its change event.
    public RefreshEvents Events { get { return new RefreshEvents(); } }

    public string[] MacAddresses
    {
        get { return Store.MacAddresses; }
        set { Store.MacAddresses = value; }
    }

    public void WriteToDisk()
    {
        Store.WriteToDisk();
    }

    /// <summary>
    /// One stored setting read and written as the type this part uses for it.
    /// </summary>
    public class SettingValue<T>
    {
        private readonly SettingNode node;

        public SettingValue(SettingNode node)
        {
            this.node = node;
        }

        public T Value
        {
            get { return (T)System.Convert.ChangeType(this.node.Value, typeof(T), System.Globalization.CultureInfo.InvariantCulture); }
            set { this.node.Value = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture); }
        }
    }

    public class Switch
    {
        private readonly SettingNode node;

        public Switch(SettingNode node)
        {
            this.node = node;
        }

        public bool Enabled { get { return this.node.BoolValue; } }
    }

    public class BandwidthLimits
    {
        public int KilobytesPerSecond { get { return Store.djn.IntValue; } }
    }

    public class RetrievalOptions
    {
        public int PollMinutes { get { return Store.af.IntValue; } }

        public bool WarnOnLargeFilter
        {
            get { return Store.confirmLargeLists.BoolValue; }
            set { Store.confirmLargeLists.BoolValue = value; }
        }
    }

    public class RefreshEvents
    {
        public int RefreshInterval { get { return Store.refreshInterval.IntValue; } }

        public event SettingNode.ChangedHandler Changed
        {
            add { Store.refreshInterval.Changed += value; }
            remove { Store.refreshInterval.Changed -= value; }
        }
    }
}
