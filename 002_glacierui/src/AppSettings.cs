/// <summary>
/// The program's settings as this part names them. The values live in the one settings store,
/// AppConfig, so every part reads and changes the same ones.
/// </summary>
public class AppSettings
{
    private static readonly AppSettings instance = new AppSettings();

    private AppSettings()
    {
    }

    public static AppSettings Instance { get { return instance; } }

    public static AppSettings gd_ { get { return instance; } }

    private static AppConfig Store { get { return AppConfig.DefaultEntry; } }

    // Proxy: mode, host, port, credentials on, user, password, domain.
    public int b { get { return Store.proxyMode.IntValue; } }
    public SettingNode l { get { return Store.m; } }
    public SettingNode m { get { return Store.n; } }
    public SettingNode n { get { return Store.o; } }
    public SettingNode o { get { return Store.p; } }
    public SettingNode p { get { return Store.q; } }
    public SettingNode q { get { return Store.r; } }

    // Requests: retries per request, seconds between retries, plain http.
    public SettingNode Depth { get { return Store.retryCount; } }
    public SettingNode Scale { get { return Store.retryDelay; } }
    public SettingNode EnableLogging { get { return Store.plainHttp; } }

    // Workers of the job queues: uploads; archive jobs; inventory and downloads.
    public int LeftMargin { get { return Store.ac.IntValue; } }
    public SettingNode LeftMarginValue { get { return Store.ac; } }
    public int TopMargin { get { return Store.ad.IntValue; } }
    public SettingNode TopMarginValue { get { return Store.ad; } }
    public int RightMargin { get { return Store.ae.IntValue; } }
    public SettingNode RightMarginValue { get { return Store.ae; } }

    // Retrievals: limit on or off, megabytes allowed.
    public SettingNode Offset { get { return Store.retrievalLimit; } }
    public SettingNode PageSize { get { return Store.retrievalLimitSize; } }

    // The compare form's sync options.
    public Options Culture { get { return Options.Load(Store.syncOptions); } set { value.Save(Store.syncOptions); } }

    // The region shown by default.
    public SettingNode Theme { get { return Store.aj; } }

    // Log: written to file, level filter.
    public SettingNode Compress { get { return Store.logToFile; } }
    public int WorkerCount { get { return Store.logLevel.IntValue; } }

    public void WriteToDisk()
    {
        Store.WriteToDisk();
    }
}
