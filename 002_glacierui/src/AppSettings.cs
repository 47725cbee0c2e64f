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

    // The names the options dialog reads and writes the settings by.
    public static AppSettings Current { get { return instance; } }
    public SettingNode RunAtBoot { get { return Store.runAtBoot; } }
    public SettingNode AccountOption { get { return Store.accountOption; } }
    public SettingNode AccountOption2 { get { return Store.accountOption2; } }
    public int FilePriority { get { return Store.filePriority.IntValue; } set { Store.filePriority.IntValue = value; } }
    public SettingNode DBMirror { get { return Store.dbMirror; } }
    public SettingNode AccountLimitInternetUpload { get { return Store.accountUploadLimit; } }
    public int IdleWaitTime { get { return Store.idleWaitTime.IntValue; } set { Store.idleWaitTime.IntValue = value; } }
    public int MaxCPU { get { return Store.maxCpu.IntValue; } set { Store.maxCpu.IntValue = value; } }
    public int LeaveCPUFree { get { return Store.leaveCpuFree.IntValue; } set { Store.leaveCpuFree.IntValue = value; } }
    public SettingNode LanOnly { get { return Store.lanOnly; } }
    public SettingNode LimitInternetBandwidth { get { return Store.djm; } }
    public SettingNode BandwidthLimit { get { return Store.djn; } }
    public int ProxyMode { get { return Store.proxyMode.IntValue; } set { Store.proxyMode.IntValue = value; } }
    public SettingNode ProxyHost { get { return Store.m; } }
    public SettingNode ProxyPort { get { return Store.n; } }
    public SettingNode ProxyAuthentication { get { return Store.o; } }
    public SettingNode ProxyUser { get { return Store.p; } }
    public SettingNode ProxyPassword { get { return Store.q; } }
    public SettingNode ProxyDomain { get { return Store.r; } }
    public SettingNode LimitDiskSize { get { return Store.limitDiskSize; } }
    public SettingNode DiskSizeLimit { get { return Store.diskSizeLimit; } }
    public SettingNode TrayIconForFilesLeft { get { return Store.trayIconForFilesLeft; } }
    public SettingNode MinFreeSpace { get { return Store.minFreeSpace; } }
    public SettingNode MinUploadSize { get { return Store.minUploadSize; } }
    public SettingNode ResumeAfterTime { get { return Store.resumeAfterTime; } }
    public SettingNode MaxNumRetriesUpload { get { return Store.retryCount; } }
    public SettingNode RetryDelay { get { return Store.retryDelay; } }
    public string BackupJobPath { get { return Store.backupJobPath.Value; } set { Store.backupJobPath.Value = value; } }

    public void WriteToDisk()
    {
        Store.WriteToDisk();
    }
}
