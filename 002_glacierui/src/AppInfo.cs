/*
 * Base class for queued network jobs that track a numeric run state and sign HTTP requests with a
 * chained HMAC-SHA256 key. The constructor assigns a process-wide id and a retry count. Execute
 * calls Do, which waits while paused, sets state 2, runs the subclass's AssignStatus and checks
 * the access keys. Subclasses then fill the query and header dictionaries, body and payload hash,
 * and call GetRequest for a signed HttpWebRequest. Stop, Cancel, Pause and Resume change the state
 * and cancel flag; Finally logs and raises Finished, and Complete resets the job and queues it
 * again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Security.Cryptography;

using glacier_ui;

using System.IO;

using System.Web;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// Abstract base for the jobs; subclasses supply AssignStatus and may override Execute, Do, Stop,
/// Cancel, Finally, Status and GetRequest.
/// </summary>
public abstract class AppInfo
{
    public delegate void ItemEventHandler(AppInfo task);
    /// <summary>
    /// Backing delegate for Finished; its accessors are synchronized, and Finally invokes it once
    /// per call.
    /// </summary>
    private ItemEventHandler finishedHandlers;
    /// <summary>
    /// Set by Pause and cleared by Resume and Complete; Do polls it once a second.
    /// </summary>
    protected bool suspended = false;
    /// <summary>
    /// State saved by Pause so that Resume can restore it.
    /// </summary>
    private int pausedState = 0;
    private int state = 0;

    /// <summary>
    /// Guards writes to state through the ConfigFilePath setter; reads take no lock.
    /// </summary>
    private object stateLock = new object();

    public Display parentQueue = null;
    public TaskContext config = new TaskContext(string.Empty);
    private string payloadHash = string.Empty;
    private SortedDictionary<string, string> queryParams = null;
    public SortedDictionary<string, string> headers = null;
    private static UTF8Encoding encoding = new UTF8Encoding();
    private byte[] bodyBytes;
    public object tag = null;
    public FileRecord proxy = new FileRecord(null);

    protected CacheEntry context = null;

    /// <summary>
    /// Defaults to 3 and is replaced by a configured value in the constructor; Finally compares
    /// Attempt against it.
    /// </summary>
    private int retryCount = 3;

    private int attempt = 0;

    /// <summary>
    /// Shared by all instances and bumped with Interlocked, so ids are unique per process and the
    /// first id is 1.
    /// </summary>
    private static int idCounter = 0;
    private int id = 0;

    public bool isCancelRequested = false;

    /// <summary>
    /// Static flag shared by every job: after one failed key decryption, later jobs whose provider
    /// needs credentials stop without trying again until it is reset, for example through
    /// accessKeysFailed.
    /// </summary>
    public static bool accessKeysInvalid = false;
    private StorageProvider credentials = null;
    private string label = null;

    private string message = null;

    private long progress = 0;

    private long total = 0;

    /// <summary>
    /// Starts at -1 and is only stored and returned here.
    /// </summary>
    private long offset = -1;

    private string status = null;

    /// <summary>
    /// When false, EnsureAccessKeys returns true at once and skips the credential check.
    /// </summary>
    protected bool checkAccessKeys = true;

    protected AppInfo(TaskContext taskContext)
    {
        this.config = taskContext;
        // Interlocked keeps ids distinct even when jobs are built on several threads at once.
        this.id = System.Threading.Interlocked.Increment(ref AppInfo.idCounter);

        try
        {
            // Any exception reading the setting is swallowed, and the default of 3 is kept.
            this.retryCount = AppSettings.Instance.Depth.ga_;
        }
        catch { }

        // These ServicePointManager settings are process-wide and are reapplied each time a job is
        // constructed.
        ServicePointManager.DefaultConnectionLimit = 1024;
        ServicePointManager.Expect100Continue = false;
    }

    /// <summary>
    /// Clears the pause, messages, cancel flag and attempt count, then queues the job again, so it
    /// can run once more.
    /// </summary>
    public void Complete()
    {
        this.suspended = false;

        this.Message = this.Label = "";
        this.isCancelRequested = false;

        this.Attempt = 0;

        Display queue;
        if ((queue = this.parentQueue) != null)
        {
            queue.Enqueue(this);
        }
        else
        {
            // With no parent queue, the job goes to a shared queue reached through EventHub.
            EventHub.a.Third.Enqueue(this);
        }
    }

    /// <summary>
    /// Returns false only when no provider can be found. When decryption fails, or has failed
    /// earlier for any job, it calls Stop and still returns true, so the failure shows as state 4
    /// and the cancel flag.
    /// </summary>
    private bool EnsureAccessKeys()
    {
        bool result = true;

        if (!this.checkAccessKeys)
        {
            return true;
        }

        StorageProvider provider = Credentials;

        // A job with no provider adopts the currently selected account and keeps it for later
        // calls.
        if (provider == null)
        {
            if ((provider = Credentials = NameFormatter.SelectedAccount) == null)
            {
                Diagnostics2.Instance.Error(StringTable2.a(31391));
                return false;
            }
        }

        // Providers that report no need for credentials skip decryption entirely.
        if (!provider.NeedsCredentials)
        {
            return true;
        }

        // Locking the provider serializes decryption among jobs that share it, so the static flag
        // is tested and set once per failure.
        lock (provider)
        {
            if (!accessKeysInvalid)
            {
                if (!provider.TryToDecryptAccessKeys())
                {
                    AppInfo.accessKeysInvalid = true;
                    Stop();
                }
            }
            else
            {
                Stop();
            }
        }
        return result;
    }

    public virtual bool Execute()
    {
        return this.Do();
    }

    /// <summary>
    /// The base step of every job: the jobs of one part override Execute, those of another part Do.
    /// </summary>
    public virtual bool Do()
    {
        // Blocks the worker thread while paused, writing state 3 on each one-second poll; Resume
        // or Complete releases it.
        while (suspended)
        {
            this.ConfigFilePath = 3;
            System.Threading.Thread.Sleep(1000);
        }

        // State 2 is set before AssignStatus and the key check, so LogStopping and LogCancelling
        // log only after this point.
        this.ConfigFilePath = 2;
        AssignStatus();

        // A false result means no provider could be found; Message is set and the job step reports
        // failure.
        if (!this.EnsureAccessKeys())
        {
            Message = StringTable2.a(31356);
            return false;
        }

        return true;
    }

    protected abstract void AssignStatus();

    /// <summary>
    /// Numeric run state: the code here writes 2 while running, 3 while paused, 4 from Stop and 5
    /// from Cancel; Finally treats 6 specially.
    /// </summary>
    public int ConfigFilePath
    {
        get { return this.state; }
        set
        {
            lock (stateLock)
            {
                this.state = value;
            }
        }
    }

    /// <summary>
    /// Maps each state to a text from the string table; states 4 and 5 share one text.
    /// </summary>
    public string StatusText
    {
        get
        {
            switch (this.ConfigFilePath)
            {
                case 7: return StringTable2.a(30848);
                case 6: return StringTable2.a(31980);
                case 0: return StringTable2.a(30906);
                case 1: return StringTable2.a(30898);
                case 2: return StringTable2.a(30889);
                case 4:
                case 5: return StringTable2.a(30881);
                case 3: return StringTable2.a(30937);
                // An unknown state also writes an error Status and logs it, so reading this
                // property can have that side effect, and then yields an empty string.
                default:
                    this.SetErrorStatus(StringTable2.a(30928));
                    break;
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// An unset or empty value yields the SHA-256 hex of empty input, so the signed request always
    /// carries a payload hash.
    /// </summary>
    public string PayloadHash
    {
        get
        {
            if (string.IsNullOrEmpty(this.payloadHash))
            {
                return this.ComputeSha256(string.Empty);
            }

            return this.payloadHash;
        }

        set
        {
            this.payloadHash = value;
        }
    }

    /// <summary>
    /// Created on first use. It sorts keys with the default string comparer, and BuildQueryString
    /// walks them in that order.
    /// </summary>
    private SortedDictionary<string, string> QueryParams
    {
        get
        {
            if (this.queryParams == null)
            {
                this.queryParams = new SortedDictionary<string, string>();
            }

            return this.queryParams;
        }
    }

    /// <summary>
    /// Values are percent-escaped with Uri.EscapeDataString, while names are stored as given; a
    /// repeated name replaces the earlier value.
    /// </summary>
    public void AddQueryParam(string name, string value)
    {
        // A null or empty value is kept unescaped, and BuildQueryString then writes the name
        // alone.
        if (!string.IsNullOrEmpty(value))
        {
            value = Uri.EscapeDataString(value);
        }

        if (!this.QueryParams.ContainsKey(name))
        {
            this.QueryParams.Add(name, value);
        }
        else
        {
            this.QueryParams[name] = value;
        }
    }

    /// <summary>
    /// Adds a name with a null value, which BuildQueryString emits without a value part.
    /// </summary>
    public void AddQueryFlag(string name)
    {
        this.AddQueryParam(name, null);
    }

    public void RemoveQueryParam(string name)
    {
        if (this.QueryParams.ContainsKey(name))
        {
            this.QueryParams.Remove(name);
        }
    }

    /// <summary>
    /// Created on first use with OrdinalStringComparer. Its key order drives both the canonical and
    /// signed header lists, so the two stay aligned.
    /// </summary>
    public SortedDictionary<string, string> Headers
    {
        get
        {
            if (this.headers == null)
            {
                this.headers = new SortedDictionary<string, string>(new OrdinalStringComparer());
            }

            return this.headers;
        }
    }

    /// <summary>
    /// Values are trimmed, so a null value throws here; a repeated name replaces the earlier value.
    /// </summary>
    public void AddHeader(string name, string value)
    {
        value = value.Trim();

        if (!this.Headers.ContainsKey(name))
        {
            this.Headers.Add(name, value);
        }
        else
        {
            this.Headers[name] = value;
        }
    }

    public void AddHeaderPair(Setting setting)
    {
        this.AddHeader(setting.Name, setting.Value);
    }

    public void RemoveHeader(string name)
    {
        if (this.Headers.ContainsKey(name))
        {
            this.Headers.Remove(name);
        }
    }

    public void ClearHeaders()
    {
        this.Headers.Clear();
    }

    /// <summary>
    /// Stored as UTF-8 bytes; the getter returns an empty string when no bytes are held.
    /// </summary>
    public string Body
    {
        get
        {
            if (null == this.bodyBytes || this.bodyBytes.Length == 0)
            {
                return string.Empty;
            }

            return AppInfo.encoding.GetString(this.bodyBytes);
        }

        set
        {
            // Null or empty input is ignored, so the setter cannot clear a body set earlier.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            
            this.bodyBytes = AppInfo.encoding.GetBytes(value);
        }
    }

    public CacheEntry Context
    {
        get { return this.context; }
        set { this.context = value; }
    }

    public int RetryCount
    {
        get { return this.retryCount; }
        set { this.retryCount = value; }
    }

    public int Attempt
    {
        get { return this.attempt; }
        set { this.attempt = value; }
    }

    public int Id
    {
        get { return this.id; }
    }

    public StorageProvider Credentials
    {
        get
        {
            return credentials;
        }
        set
        {
            credentials = value;
        }
    }

    public string CredentialsLabel
    {
        get
        {
            if (credentials != null)
            {
                return credentials.Label;
            }

            return null;
        }
    }

    public string Label
    {
        get { return this.label; }
        set { this.label = value; }
    }

    public string Message
    {
        get { return this.message; }
        set { this.message = value; }
    }

    public long Progress
    {
        get { return this.progress; }
        set { this.progress = value; }
    }

    public long Total
    {
        get { return this.total; }
        set { this.total = value; }
    }

    public long Offset
    {
        get { return this.offset; }
        set { this.offset = value; }
    }

    #region Names the other parts call these by
    // The jobs of the first part.
    public TaskContext cj { get { return this.config; } set { this.config = value; } }
    /// <summary>
    /// Alias properties and methods below expose the same fields and members under other names;
    /// each one only forwards, and none adds logic.
    /// </summary>
    public TaskContext Target { get { return this.config; } set { this.config = value; } }
    public bool cv { get { return this.isCancelRequested; } set { this.isCancelRequested = value; } }
    protected bool cw { get { return this.checkAccessKeys; } set { this.checkAccessKeys = value; } }
    public FileRecord ck { get { return this.proxy; } set { this.proxy = value; } }
    public CacheEntry fs_ { get { return this.context; } set { this.context = value; } }
    public Display ci { get { return this.parentQueue; } set { this.parentQueue = value; } }
    public object cp { get { return this.tag; } set { this.tag = value; } }
    public StorageProvider fw_ { get { return this.Credentials; } set { this.Credentials = value; } }
    public string fx_ { get { return this.CredentialsLabel; } }
    public string fy_ { get { return this.Label; } set { this.Label = value; } }
    public string ErrorCode { get { return this.Label; } set { this.Label = value; } }
    public string fz_ { get { return this.Message; } set { this.Message = value; } }
    public string ErrorMessage { get { return this.Message; } set { this.Message = value; } }
    public string FilePath { get { return this.Body; } }
    public FileRecord Item { get { return this.proxy; } }
    public long ga_ { get { return this.Progress; } set { this.Progress = value; } }
    public long gb_ { get { return this.Total; } set { this.Total = value; } }
    public long gc_ { get { return this.Offset; } set { this.Offset = value; } }
    public string fr_ { get { return this.Body; } set { this.Body = value; } }
    public string fo_ { get { return this.PayloadHash; } set { this.PayloadHash = value; } }
    protected string h(string text) { return this.ComputeSha256(text); }
    public void o(string name, string value) { this.AddQueryParam(name, value); }
    public void r(string name, string value) { this.AddHeader(name, value); }
    protected void v(string text) { this.LogInfo(text); }
    protected void w(string text) { this.LogError(text); }
    protected void x() { this.LogStatus(); }
    protected void y(string text) { this.SetStatusAndLog(text); }
    protected void z(string text) { this.SetErrorStatus(text); }

    /// <summary>
    /// Casts the numeric state to and from UploadStage without range checks.
    /// </summary>
    public UploadStage Stage { get { return (UploadStage)this.ConfigFilePath; } set { this.ConfigFilePath = (int)value; } }

    // The jobs of the second part that derive from the upload bases.
    public bool uc { get { return this.isCancelRequested; } set { this.isCancelRequested = value; } }
    /// <summary>
    /// Despite its name, this reads and writes the access-key check switch.
    /// </summary>
    public bool isCompleted { get { return this.checkAccessKeys; } set { this.checkAccessKeys = value; } }
    public long bk_ { get { return this.Offset; } set { this.Offset = value; } }
    public string bg_ { get { return this.Label; } set { this.Label = value; } }
    public string bh_ { get { return this.Message; } set { this.Message = value; } }
    public string az_ { get { return this.Body; } set { this.Body = value; } }
    public string aw_ { get { return this.PayloadHash; } set { this.PayloadHash = value; } }
    public StorageProvider be_ { get { return this.Credentials; } set { this.Credentials = value; } }
    public TaskContext to { get { return this.config; } set { this.config = value; } }
    public FileRecord tq { get { return this.proxy; } set { this.proxy = value; } }
    public Display tn { get { return this.parentQueue; } set { this.parentQueue = value; } }
    public CacheEntry ba_ { get { return this.context; } set { this.context = value; } }
    public long bi_ { get { return this.Progress; } set { this.Progress = value; } }
    protected void u() { this.ClearHeaders(); }

    /// <summary>
    /// Both this event and Completed forward to Finished, so handlers added through any of them
    /// share one list.
    /// </summary>
    public event ItemEventHandler a
    {
        add { this.Finished += value; }
        remove { this.Finished -= value; }
    }

    // The jobs of the third part.
    public int State { get { return this.ConfigFilePath; } set { this.ConfigFilePath = value; } }
    public int Items { get { return this.ConfigFilePath; } set { this.ConfigFilePath = value; } }
    public int StatusCode { get { return this.ConfigFilePath; } }
    public void AddFormValue(string name, string value) { this.AddQueryParam(name, value); }
    public string Nonce { get { return this.PayloadHash; } set { this.PayloadHash = value; } }
    protected string HashString(string text) { return this.ComputeSha256(text); }
    public Display listener { get { return this.parentQueue; } set { this.parentQueue = value; } }
    public FileRecord payload { get { return this.proxy; } set { this.proxy = value; } }
    public string RequestLabel { get { return this.Label; } set { this.Label = value; } }
    public string RequestTarget { get { return this.Message; } set { this.Message = value; } }
    public long TransferredBytes { get { return this.Progress; } set { this.Progress = value; } }
    public long ByteLimit { get { return this.Offset; } set { this.Offset = value; } }
    public long SentBytes { get { return this.Progress; } set { this.Progress = value; } }
    public string StatusDescription { get { return this.StatusText; } }
    /// <summary>
    /// Static alias over the shared failure flag; setting it false lets jobs try decryption again.
    /// </summary>
    public static bool accessKeysFailed { get { return AppInfo.accessKeysInvalid; } set { AppInfo.accessKeysInvalid = value; } }
    public void Reset() { this.Complete(); }
    public bool isStopping { get { return this.isCancelRequested; } set { this.isCancelRequested = value; } }
    protected bool isEnabled { get { return this.checkAccessKeys; } set { this.checkAccessKeys = value; } }
    public CacheEntry ResponseHandler { get { return this.context; } set { this.context = value; } }
    public long TotalBytes { get { return this.Total; } set { this.Total = value; } }
    protected void SetStatusAndLogInfo(string text) { this.SetStatusAndLog(text); }
    protected void SetStatusAndLogError(string text) { this.SetErrorStatus(text); }

    public event ItemEventHandler Completed
    {
        add { this.Finished += value; }
        remove { this.Finished -= value; }
    }
    #endregion

    /// <summary>
    /// Virtual, so subclasses may change how the status text is stored; every logging helper below
    /// reads it back through this property.
    /// </summary>
    public virtual string Status
    {
        get { return this.status; }
        set { this.status = value; }
    }

    /// <summary>
    /// The logging helpers append a string-table separator and the job Id, so entries from
    /// concurrent jobs can be told apart.
    /// </summary>
    protected void LogInfo(string text)
    {
        Diagnostics2.Instance.Info(text + StringTable2.a(30963) + this.Id);
    }

    protected void LogError(string text)
    {
        Diagnostics2.Instance.Error(text + StringTable2.a(30963) + this.Id);
    }

    protected void LogStatus()
    {
        Diagnostics2.Instance.Info(this.Status + StringTable2.a(30963) + this.Id);
    }

    protected void SetStatusAndLog(string text)
    {
        this.Status = text;
        Diagnostics2.Instance.Info(this.Status + StringTable2.a(30963) + this.Id);
    }

    protected void SetErrorStatus(string text)
    {
        this.Status = text;
        Diagnostics2.Instance.Error(this.Status + StringTable2.a(30963) + this.Id);
    }

    /// <summary>
    /// Prefixes the current Status, joins the new text after a separator, and logs the result at
    /// Fatal level.
    /// </summary>
    public void SetStatusAndReport(string text)
    {
        this.Status = StringTable2.a(30957) + this.Status + StringTable2.a(24025) + text;
        Diagnostics2.Instance.Fatal(this.Status + StringTable2.a(30963) + this.Id);
    }

    /// <summary>
    /// Logs only while the state reads 2.
    /// </summary>
    private void LogStopping()
    {
        if (this.ConfigFilePath == 2)
        {
            Diagnostics2.Instance.Info(StringTable2.a(30996) + this.Status + StringTable2.a(30963) + this.Id);
        }
    }

    private void LogCancelling()
    {
        if (this.ConfigFilePath == 2)
        {
            Diagnostics2.Instance.Info(StringTable2.a(30979) + this.Status + StringTable2.a(30963) + this.Id);
        }
    }

    /// <summary>
    /// Sets the cancel flag first, then state 4; the loops in subclasses that poll the flag see the
    /// request.
    /// </summary>
    public virtual void Stop()
    {
        this.isCancelRequested = true;
        this.ConfigFilePath = 4;
        this.LogStopping();
    }

    /// <summary>
    /// Saves the current state before writing 3, so Resume can restore it; Do's wait loop picks up
    /// the pause on its next check.
    /// </summary>
    public void Pause()
    {
        this.suspended = true;
        this.pausedState = this.ConfigFilePath;
        this.ConfigFilePath = 3;
    }

    /// <summary>
    /// Also clears the cancel flag, so a pause that followed a Stop or Cancel resumes as not
    /// cancelled.
    /// </summary>
    public void Resume()
    {
        this.suspended = false;
        this.isCancelRequested = false;
        this.ConfigFilePath = this.pausedState;
    }

    /// <summary>
    /// Like Stop, but sets state 5.
    /// </summary>
    public virtual void Cancel()
    {
        this.isCancelRequested = true;
        this.ConfigFilePath = 5;
        this.LogCancelling();
    }

    /// <summary>
    /// Logs when the attempts exceeded the retry count, logs Label and Message when the state is 6,
    /// then raises Finished.
    /// </summary>
    public virtual void Finally()
    {
        int counter = this.Attempt;
        int initCounter = this.RetryCount;
        if (counter > initCounter)
        {
            Diagnostics2.Instance.Info(string.Format(StringTable2.a(30756), this.Id));
        }

        if (6 == this.ConfigFilePath)
        {
            Diagnostics2.Instance.Error(string.Format(StringTable2.a(30829), this.Label, this.Message, this.Id));
        }

        // Handlers run on the caller's thread, after both logging steps.
        if (this.finishedHandlers != null)
        {
            this.finishedHandlers(this);
        }
    }

    /// <summary>
    /// Synchronized accessors lock the instance, so adding and removing handlers from several
    /// threads does not lose any.
    /// </summary>
    public event ItemEventHandler Finished
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            finishedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            finishedHandlers -= value;
        }
    }

    /// <summary>
    /// Builds the request path: a string-table default, replaced by an Entry config's non-empty e,
    /// then config.b and the optional path, each added through a format string, and finally
    /// escaped.
    /// </summary>
    private string BuildCanonicalPath(string path)
    {
        StringBuilder stringBuilder = new StringBuilder();
        string value = StringTable2.a(16796);
        if (null != this.config)
        {
            Entry entry = this.config as Entry;
            if (entry != null && !string.IsNullOrEmpty(entry.e))
                value = entry.e;
        }

        stringBuilder.AppendFormat(StringTable2.a(31405), value);

        if (null != this.config)
            stringBuilder.AppendFormat(StringTable2.a(31449), this.config.b);

        if (!string.IsNullOrEmpty(path))
            stringBuilder.AppendFormat(StringTable2.a(31449), path);

        // Escaping happens once over the whole path, so the signature and the URI use the same
        // text.
        return FileWriter.EscapeUrlPath(stringBuilder.ToString());
    }

    /// <summary>
    /// Walks the parameters in sorted order and writes each name, plus its value when non-empty,
    /// through format strings.
    /// </summary>
    private string BuildQueryString()
    {
        StringBuilder stringBuilder = new StringBuilder();

        foreach (string key in QueryParams.Keys)
        {
            stringBuilder.AppendFormat(StringTable2.a(31454), key);
            if (!string.IsNullOrEmpty(QueryParams[key]))
            {
                stringBuilder.AppendFormat(StringTable2.a(31443), QueryParams[key]);
            }
        }
        // Leading and trailing '&' are trimmed; with no parameters the result is an empty string.
        return stringBuilder.ToString().Trim(new char[] { '&' });
    }

    /// <summary>
    /// Writes each header as its lowercased name and its value, in the dictionary's key order.
    /// </summary>
    private string BuildCanonicalHeaders()
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (string key in Headers.Keys)
        {
            stringBuilder.AppendFormat(StringTable2.a(31432), key.ToLower(), Headers[key]);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Joins the lowercased header names with a separator and trims ';' from both ends.
    /// </summary>
    private string BuildSignedHeaders()
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (string key in Headers.Keys)
        {
            stringBuilder.Append((key.ToLower() + StringTable2.a(31425)));
        }
        return stringBuilder.ToString().Trim(new char[] { ';' });
    }

    /// <summary>
    /// Uses ASCIIEncoding, which turns characters outside ASCII into '?' before hashing. The result
    /// is hex through HexConverter.
    /// </summary>
    protected string ComputeSha256(string text)
    {
        return HexConverter.ToHexString(SHA256.Create().ComputeHash(new ASCIIEncoding().GetBytes(text)));
    }

    /// <summary>
    /// Combines the formatted date with the region held in config.a; the same date drives the key
    /// derivation and the Authorization header.
    /// </summary>
    private string BuildCredentialScope(DateTime date)
    {
        return String.Format(StringTable2.a(31427), TimeConverter.FormatUtcRoundTrip(date), this.config.a); 
    }

    private byte[] HmacSha256(byte[] key, byte[] data)
    {
        HMACSHA256 hMACSHA = new HMACSHA256(key);
        return hMACSHA.ComputeHash(data);
    }

    /// <summary>
    /// Derives the signing key as a chain of HMACs. The secret key with a prefix keys a hash of the
    /// date; that result keys the region, then a fixed service string, then a fixed closing string.
    /// </summary>
    private byte[] DeriveSigningKey(DateTime date)
    {
        ASCIIEncoding aSCIIEncoding = new ASCIIEncoding();
        string dateText = TimeConverter.FormatUtcRoundTrip(date);

        // The secret key comes from Credentials, so a provider must be set before a request is
        // signed.
        byte[] dateKey = this.HmacSha256(aSCIIEncoding.GetBytes(StringTable2.a(31517) + Credentials.SecretKey), aSCIIEncoding.GetBytes(dateText));
        byte[] regionKey = this.HmacSha256(dateKey, aSCIIEncoding.GetBytes(config.a));
        byte[] serviceKey = this.HmacSha256(regionKey, aSCIIEncoding.GetBytes(StringTable2.a(31506)));
        byte[] signingKey = this.HmacSha256(serviceKey, aSCIIEncoding.GetBytes(StringTable2.a(31456)));

        return signingKey;
    }

    /// <summary>
    /// Assembles the Authorization value from the access key, date, region, signed header names and
    /// hex signature, using string-table formats.
    /// </summary>
    private string BuildAuthorization(DateTime date, byte[] signature)
    {
        string dateText = TimeConverter.FormatUtcRoundTrip(date);
        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append(StringTable2.a(31545));
        stringBuilder.AppendFormat(StringTable2.a(31531), Credentials.AccessKey, dateText, this.config.a);
        stringBuilder.AppendFormat(StringTable2.a(31608), this.BuildSignedHeaders());
        stringBuilder.AppendFormat(StringTable2.a(31498), HexConverter.ToHexString(signature));

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Sets a header through a non-public WebHeaderCollection instance method found by reflection,
    /// instead of the public Add. The method name and the header name both come from the string
    /// table.
    /// </summary>
    private static void SetRestrictedHeader(HttpWebRequest request, string value)
    {
        MethodInfo method = typeof(WebHeaderCollection).GetMethod(StringTable2.a(31596), BindingFlags.Instance | BindingFlags.NonPublic);
        method.Invoke(request.Headers, new object[]
        {
            StringTable2.a(31647),
            value
        });
    }

    /// <summary>
    /// Signs a request with an empty path.
    /// </summary>
    protected virtual HttpWebRequest GetRequest(string method)
    {
        return this.GetRequest(method, string.Empty);
    }

    /// <summary>
    /// Updates the date, token and endpoint headers and signs the method, path, query, headers and
    /// payload hash. It stores the Authorization header, builds the URI, creates the HttpWebRequest
    /// and copies the remaining headers onto it.
    /// </summary>
    protected virtual HttpWebRequest GetRequest(string method, string path)
    {
        StringBuilder stringBuilder = new StringBuilder();
        StringBuilder stringBuilder2 = new StringBuilder();
        // One timestamp feeds the date header, the key derivation, the credential scope and the
        // Authorization header, so all of them agree.
        System.DateTime dateTime = TimeConverter.ApplyOffset(System.DateTime.Now);

        string value = TimeConverter.FormatUtcStamp(dateTime);
        // AddHeader overwrites existing names, so a job signed again gets a fresh date rather than
        // a duplicate.
        this.AddHeader(StringTable2.a(31637), value);
        this.AddHeader(StringTable2.a(31616), StringTable2.a(31670));

        // The token header is added only when the provider has a token; a token left from an
        // earlier signing stays in the dictionary.
        if (!string.IsNullOrEmpty(Credentials.Token))
        {
            this.AddHeader(StringTable2.a(31649), Credentials.Token);
        }

        // The endpoint header is signed, then removed before the headers are copied onto the
        // request; the endpoint also forms the URI host part.
        string value3 = Credentials.GetRegionEndpoint(config.a);
        this.AddHeader(StringTable2.a(31720), value3);
        // The old Authorization value is removed before signing, so a repeat call does not sign
        // its own earlier signature.
        this.RemoveHeader(StringTable2.a(31702));

        // Canonical request: method, path, query, canonical headers and signed header names, each
        // followed by a separator, then the payload hash.
        stringBuilder.Append(method + StringTable2.a(31684)); 
        stringBuilder.Append(this.BuildCanonicalPath(path) + StringTable2.a(31684)); 
        stringBuilder.Append(this.BuildQueryString() + StringTable2.a(31684));
        stringBuilder.Append(this.BuildCanonicalHeaders() + StringTable2.a(31684));
        stringBuilder.Append(this.BuildSignedHeaders() + StringTable2.a(31684));
        stringBuilder.Append(this.PayloadHash);

        // The key is derived again on each call from the secret and the date; nothing is cached.
        byte[] signingKey = this.DeriveSigningKey(dateTime);

        // String to sign: a fixed prefix, the compact timestamp, the credential scope and the
        // SHA-256 hex of the canonical request.
        stringBuilder2.Append(StringTable2.a(31686));
        stringBuilder2.Append(TimeConverter.FormatUtcCompact(dateTime) + StringTable2.a(31684));
        stringBuilder2.Append(this.BuildCredentialScope(dateTime) + StringTable2.a(31684));
        stringBuilder2.Append(this.ComputeSha256(stringBuilder.ToString()));

        // The signature is an HMAC of the ASCII bytes of the string to sign, under the derived
        // key.
        byte[] signature = this.HmacSha256(signingKey, new ASCIIEncoding().GetBytes(stringBuilder2.ToString()));
        string value2 = this.BuildAuthorization(dateTime, signature);

        // Added after signing, so the Authorization header is sent but is not part of what it
        // signs.
        this.AddHeader(StringTable2.a(31702), value2);

        // The scheme prefix is chosen by a settings flag. The path and query are rebuilt from the
        // same state that was signed, so they match the signed text.
        string requestString = (AppSettings.Instance.EnableLogging.gc_ ? StringTable2.a(31717) : StringTable2.a(31725)) + value3 + this.BuildCanonicalPath(path);
        string query = this.BuildQueryString();
        if (!string.IsNullOrEmpty(query))
        {
           requestString += StringTable2.a(30750) + query;
        }

        // Throws UriFormatException when the assembled text is not a valid absolute URI.
        Uri requestUri = new Uri(requestString);

        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUri);
        request.Proxy = ProxyProvider.GetProxy();
        // Redirects are not followed, so redirect responses come back to the caller.
        request.AllowAutoRedirect = false;
        request.Method = method;
        // With buffering off and ContentLength 0, a caller that writes a body must set
        // ContentLength first.
        request.AllowWriteStreamBuffering = false;

        // The endpoint header comes out here, so the next call adds it again before signing.
        this.RemoveHeader(StringTable2.a(31720));
        // The header set by reflection is removed from the dictionary so the copy loop below does
        // not add it a second time.
        if (Headers.ContainsKey(StringTable2.a(31647)))
        {
            SetRestrictedHeader(request, Headers[StringTable2.a(31647)]);
            this.RemoveHeader(StringTable2.a(31647));
        }

        // Defaults to an empty body; subclasses that send data change this on the returned
        // request.
        request.ContentLength = 0L;

        request.KeepAlive = true;

        request.SendChunked = false;

        // Built from product name, version and user name with a string-table format.
        request.UserAgent = string.Format(StringTable2.a(30736), ReportStrings.ProductName, ReportStrings.ProductVersion, ReportStrings.UserName);

        // Copies every remaining signed header; any header the collection refuses ends the whole
        // call.
        foreach (string text in Headers.Keys)
        {
            try
            {
                request.Headers.Add(text, Headers[text]);
            }
            catch
            {
                // Logs the refused header name as Base64 of its UTF-8 bytes, then rethrows so the
                // caller sees the original exception.
                Diagnostics2.Instance.Error(string.Format(StringTable2.a(30723), Convert.ToBase64String(new UTF8Encoding().GetBytes(text))));
                throw;
            }
        }

        return request;
    }
}
