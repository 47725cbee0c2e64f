using System;

/// <summary>
/// The program's settings, kept in one encrypted file in the settings folder. Each stored value is
/// a SavedSetting field, which PersistentSettings writes and reads by reflection; the typed
/// properties read those fields. The other parts reach the same values through AppSettings,
/// AppSettings2 and AppContext3.
/// </summary>
public class AppConfig : PersistentSettings
{
    private static readonly object instanceLock = new object();

    private static volatile AppConfig defaultEntry;

    public static AppConfig DefaultEntry
    {
        get
        {
            if (defaultEntry == null)
            {
                lock (instanceLock)
                {
                    if (defaultEntry == null)
                    {
                        defaultEntry = new AppConfig();
                    }
                }
            }
            return defaultEntry;
        }
    }

    // Licence: the stored key and answer, the install id, and the network cards it was bound to.
    public SavedSetting s = new SavedSetting("Licence", "");
    public SavedSetting t = new SavedSetting("InstallId", "");
    public SavedSetting macs = new SavedSetting("MacAddresses", "");

    // Proxy: mode (0 none, 1 system, 2 manual), host, port, whether credentials are sent, user,
    // password, domain.
    public SavedSetting proxyMode = new SavedSetting("ProxyMode", 0);
    public SavedSetting m = new SavedSetting("ProxyHost", "");
    public SavedSetting n = new SavedSetting("ProxyPort", 8080);
    public SavedSetting o = new SavedSetting("ProxyAuthentication", false);
    public SavedSetting p = new SavedSetting("ProxyUser", "");
    public SavedSetting q = new SavedSetting("Password", "");
    public SavedSetting r = new SavedSetting("ProxyDomain", "");

    // Requests: retries per request, seconds between retries, plain http instead of https.
    public SavedSetting retryCount = new SavedSetting("RetryCount", 3);
    public SavedSetting retryDelay = new SavedSetting("RetryDelay", 5);
    public SavedSetting plainHttp = new SavedSetting("PlainHttp", false);

    // Log: written to the daily file; level filter (0 all, 1 no warnings, 2 errors only).
    public SavedSetting logToFile = new SavedSetting("LogToFile", true);
    public SavedSetting logLevel = new SavedSetting("LogLevel", 0);

    // Workers of the job queues: uploads; archive jobs; inventory and downloads.
    public SavedSetting ac = new SavedSetting("UploadWorkers", 2);
    public SavedSetting ad = new SavedSetting("JobWorkers", 2);
    public SavedSetting ae = new SavedSetting("DownloadWorkers", 2);

    // Uploads: size of one part of a multipart upload; files above a size limit can be left to
    // the parts instead of a single request.
    public SavedSetting chunkSize = new SavedSetting("ChunkSize", "1048576");
    public SavedSetting djo = new SavedSetting("LimitSingleUploads", false);
    public SavedSetting djp = new SavedSetting("SingleUploadLimit", "104857600");

    // Retrievals: split big archives into parts of this size; minutes between job-status checks;
    // minutes between checks of a retrieval that waits for its time.
    public SavedSetting splitRetrievals = new SavedSetting("SplitRetrievals", false);
    public SavedSetting partSize = new SavedSetting("PartSize", "1073741824");
    public SavedSetting af = new SavedSetting("PollMinutes", 15);
    public SavedSetting recheckMinutes = new SavedSetting("RecheckMinutes", 15);

    // Bandwidth limit: on or off, and kilobytes per second.
    public SavedSetting djm = new SavedSetting("LimitBandwidth", false);
    public SavedSetting djn = new SavedSetting("BandwidthLimit", 16);

    // The compare form's sync options: which files it compares, whether it deletes what is gone
    // from the folder, and how it compares them.
    public SavedSetting syncOptions = new SavedSetting("SyncOptions", (string)null);

    // The region shown by default; the last folders files were picked from and saved to.
    public SavedSetting aj = new SavedSetting("Region", "");
    public SavedSetting uploadFolder = new SavedSetting("UploadFolder", "");
    public SavedSetting downloadFolder = new SavedSetting("DownloadFolder", "");

    // A limit on retrievals: on (1) or off (0), and the megabytes allowed.
    public SavedSetting retrievalLimit = new SavedSetting("LimitRetrievals", 0);
    public SavedSetting retrievalLimitSize = new SavedSetting("RetrievalLimit", 100);

    // Ask before showing more than 100 000 transfers in the list.
    public SavedSetting confirmLargeLists = new SavedSetting("ConfirmLargeLists", true);

    // Daily check for a newer version, and the day of the month it last ran.
    public SavedSetting checkForUpdates = new SavedSetting("CheckForUpdates", true);
    public SavedSetting lastCheckDay = new SavedSetting("LastCheckDay", 0);

    // Seconds between refreshes of the transfer list; whether the path bar shows a text box.
    public SavedSetting refreshInterval = new SavedSetting("RefreshInterval", 2);
    public SavedSetting pathAsText = new SavedSetting("PathAsText", false);

    // Window sizes, positions, column widths and splitters, one child per window.
    public SavedSetting aa = new SavedSetting("Layout", (string)null);

    // The options dialog's other settings, under the names of its fields; only the dialog reads
    // them. The disk cache limit and the free space are in bytes.
    public SavedSetting runAtBoot = new SavedSetting("RunAtBoot", false);
    public SavedSetting accountOption = new SavedSetting("AccountOption", false);
    public SavedSetting accountOption2 = new SavedSetting("AccountOption2", false);
    public SavedSetting filePriority = new SavedSetting("FilePriority", 0);
    public SavedSetting dbMirror = new SavedSetting("DBMirror", false);
    public SavedSetting accountUploadLimit = new SavedSetting("AccountUploadLimit", 1);
    public SavedSetting idleWaitTime = new SavedSetting("IdleWaitTime", 1);
    public SavedSetting maxCpu = new SavedSetting("MaxCPU", 1);
    public SavedSetting leaveCpuFree = new SavedSetting("LeaveCPUFree", 1);
    public SavedSetting lanOnly = new SavedSetting("LanOnly", false);
    public SavedSetting limitDiskSize = new SavedSetting("LimitDiskSize", false);
    public SavedSetting diskSizeLimit = new SavedSetting("DiskSizeLimit", "8388608");
    public SavedSetting trayIconForFilesLeft = new SavedSetting("TrayIconForFilesLeft", false);
    public SavedSetting minFreeSpace = new SavedSetting("MinFreeSpace", "8388608");
    public SavedSetting minUploadSize = new SavedSetting("MinUploadSize", 10);
    public SavedSetting resumeAfterTime = new SavedSetting("ResumeAfterTime", false);
    public SavedSetting backupJobPath = new SavedSetting("BackupJobPath", "");

    // Where the instance-role account asks for its role and credentials.
    public SavedSetting instanceMetadataUrl = new SavedSetting("InstanceMetadataUrl", "http://169.254.169.254/latest/meta-data/iam/security-credentials/");

    private AppConfig() : base("settings")
    {
    }

    public ChunkState b
    {
        get { return (ChunkState)this.proxyMode.IntValue; }
    }

    /// <summary>
    /// The folder where files are zipped before they are sent; made when it is missing.
    /// </summary>
    public string i
    {
        get
        {
            string folder = System.IO.Path.Combine(SettingsFolder, "cache");
            FileSystemHelper.EnsureDirectory(folder);
            return folder;
        }
    }

    public int d { get { return this.ac.IntValue; } }

    public int e { get { return this.ad.IntValue; } }

    public int f { get { return this.ae.IntValue; } }

    public string[] MacAddresses
    {
        get
        {
            return string.IsNullOrEmpty(this.macs.Value) ? null : this.macs.Value.Split(';');
        }
        set
        {
            this.macs.Value = value == null ? "" : string.Join(";", value);
        }
    }

    public string ReadSettings()
    {
        return this.SerializeToString();
    }
}
