/*
 * Builds, signs and tracks HTTP requests for storage tasks whose subclasses supply the work
 * through AssignStatus. Callers fill query values, headers, the nonce and the body, and then
 * GetRequest turns method, resource path, sorted query and sorted headers into canonical text. It
 * hashes that text with SHA-256 and signs a string derived from it, using a key made by chaining
 * HMAC-SHA256 over the provider secret, the date and config.a, before creating the HttpWebRequest.
 * Execute waits out a pause, runs AssignStatus and then makes sure the provider has access keys.
 * The integer Items value carries task state and is shared by Pause, Resume, Stop, Cancel, Finally
 * and the logging helpers, and Finally raises the Completed event.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;

/// <summary>
/// REST request based task
/// </summary>
public abstract class RequestTask
{
    #region Fields

    /// <summary>
    /// Guards only the writes to state made through the Items setter.
    /// </summary>
    private Object _lock = new Object();
    /// <summary>
    /// Task completion event
    /// </summary>
    private TaskEventHandler completed;
    /// <summary>
    /// Polled once a second by Execute; Pause sets it, Resume and Reset clear it.
    /// </summary>
    protected bool isPaused;
    /// <summary>
    /// Holds the Items value captured by Pause and restored by Resume; a second Pause without a
    /// Resume in between stores the paused value 3 here.
    /// </summary>
    private int savedState;
    private int state;
    public ActivationClient listener;
    public TaskContext config = new TaskContext(string.Empty);
    public SerializedDocument payload = new SerializedDocument(null);
    private string nonce = string.Empty;
    /// <summary>
    /// Kept sorted so that getQueryString emits keys in a stable order; the canonical text and the
    /// URL both call it, so they must agree. Created lazily by QueryValues.
    /// </summary>
    private SortedDictionary<string, string> queryValues;
    /// <summary>
    /// Created lazily by Headers with the gr comparer, which decides key order and key equality.
    /// </summary>
    public SortedDictionary<string, string> headerValues;
    /// <summary>
    /// Shared by every instance for Body conversions.
    /// </summary>
    private static readonly UTF8Encoding utf8 = new UTF8Encoding();
    /// <summary>
    /// Only a non-empty Body assignment replaces these bytes.
    /// </summary>
    private byte[] bodyBytes;
    public Object tag;
    protected Record responseHandler;
    /// <summary>
    /// Defaults to 3 and is replaced in the constructor when the settings read succeeds.
    /// </summary>
    private int maxRetries = 3;
    private int retryCount;
    /// <summary>
    /// Shared counter, so ids start at 1 and each new task gets the next one.
    /// </summary>
    private static int taskCounter;
    private int id;
    public bool isStopping;
    protected bool isEnabled = true;
#pragma warning disable 414
    /// <summary>
    /// Shared by all tasks; after one failed decryption, every later task that finds credentials
    /// missing stops without trying to decrypt again.
    /// </summary>
    public static bool accessKeysFailed;
#pragma warning restore 414
    private StorageProvider credentials;
    private string requestLabel;
    private string requestTarget;
    private long transferredBytes;
    private long totalBytes;
    /// <summary>
    /// -1 until a caller sets a limit.
    /// </summary>
    private long byteLimit = -1L;
    private string status;

    #endregion

    #region Methods
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="context">task context</param>
    protected RequestTask(TaskContext context)
    {
        // Stored without a null check; getResource tests config for null, but GetRequest reads
        // config.a directly.
        config = context;
        // Interlocked keeps ids distinct when tasks are constructed on several threads.
        id = Interlocked.Increment(ref taskCounter);
        try
        {
            // Any exception while reading the setting is swallowed, so maxRetries stays at 3.
            maxRetries = AppSettings2.AppContext.ag.fn_;
        }
        catch { }
        //Настраиваем стандартные параметры http соединения
        ServicePointManager.DefaultConnectionLimit = 1024;
        // With this off, request bodies are sent without first waiting for a 100 Continue reply.
        ServicePointManager.Expect100Continue = false;
    }
    /// <summary>
    /// Abstract method defining main Execute logic  
    /// </summary>
    protected abstract void AssignStatus();
    /// <summary>
    /// Execute method. Implements common logic for Storage operation.
    /// Waits while the task is paused, then assigns the status and
    /// checks the credentials.
    /// </summary>        
    /// <returns>bool indicates whether to start child task or not</returns>
    public virtual bool Execute()
    {
        // While paused, Items is rewritten to 3 each second, so any state another thread sets
        // during the pause is overwritten.
        while (isPaused)
        {
            Items = 3;
            Thread.Sleep(1000);
        }

        // Set to 2 before AssignStatus runs; LogStop and LogCancel log only while Items is 2.
        Items = 2;
        //Выполняем основную процедуру метода
        AssignStatus();

        // Returns false only when no provider can be found. When decryption fails, Stop has
        // already run but true is still returned, so callers must check isStopping or Items.
        if (TryToSetAccessAnonymous())
            return true;

        RequestTarget = StringTable.a(2416);
        return false;
    }
    /// <summary>
    /// Ensures that the storage provider has its access keys
    /// </summary>
    /// <returns></returns>
    bool TryToSetAccessAnonymous()
    {
        // Disabled tasks skip the credential check entirely.
        if (!isEnabled)
            return true;
        if (Credentials == null)
        {
            // Falls back to the shared catalog provider when the task has none of its own.
            Credentials = Catalog3.Catalog;
            
            if (Credentials == null)
            {
                Log.ErrorLog.j(StringTable.a(2325));
                return false;
            }
        }
        // Keys that are already present skip the lock.
        if (!Credentials.IsCredentialsMissing)
            return true;
        // Locking the provider instance lets tasks that share it decrypt only once; a thread that
        // waited here sees the flag set by a thread that failed.
        lock (Credentials)
        {
            //Avoid repeated try to decrypt keys
            if (accessKeysFailed)
            {
                Stop();
                return true;
            }

            if (!Credentials.TryToDecryptAccessKeys())
            {
                accessKeysFailed = true;
                Stop();
                return true;
            }
        }
        return true;
    }

    /// <summary>
    /// Combines resource path
    /// </summary>        
    /// <param name="path"></param>
    /// <returns></returns>
    string getResource(string path)
    {
        // Builds the resource from a prefix and then config.b and path, each placed with the same
        // format. An EntryResult config with a non-empty e replaces the default prefix. An empty
        // path adds nothing.
        StringBuilder lt = new StringBuilder();
        string prefix = StringTable.a(11312);
        //Handle vault
        if (null != config)
        {
            EntryResult lv = config as EntryResult;
            if (lv != null && !string.IsNullOrEmpty(lv.e))
                prefix = lv.e;
        }
        lt.AppendFormat(StringTable.a(2343), prefix);
        if (null != config)
            lt.AppendFormat(StringTable.a(2515), config.b);

        if (!string.IsNullOrEmpty(path))
            lt.AppendFormat(StringTable.a(2515), path);

        // GetRequest calls this twice, once for the canonical text and once for the URL, so the
        // result must depend only on config and path.
        return AppSelection.f(lt.ToString());
    }
    /// <summary>
    /// Combines query uri
    /// </summary>        
    /// <returns></returns>
    string getQueryString()
    {
        // Each key is placed with format 2518, and its value with format 2505 only when non-empty,
        // so keys added by AddEmptyFormValue appear bare. Leading and trailing '&' are trimmed.
        // Values arrive escaped from AddFormValue; keys are not escaped.
        StringBuilder lt = new StringBuilder();
        //Handle query string
        foreach (var key in QueryValues.Keys)
        {
            lt.AppendFormat(StringTable.a(2518), key);
            if (!string.IsNullOrEmpty(QueryValues[key]))
                lt.AppendFormat(StringTable.a(2505), QueryValues[key]);
        }

        return lt.ToString().Trim('&');
    }
    /// <summary>
    /// Combines request headers    
    /// </summary>        
    /// <returns></returns>
    string getHeaderString()
    {
        // Lowercases each key and keeps the order set by the gr comparer.
        StringBuilder lt = new StringBuilder();
        foreach (var key in Headers.Keys)
            lt.AppendFormat(StringTable.a(2508), key.ToLower(), Headers[key]);
        return lt.ToString();
    }

    /// <summary>
    /// Combines signedHeaders
    /// </summary>        
    /// <returns></returns>
    string getSignedHeaders()
    {
        // Joins the lowercased keys in the same order as getHeaderString and trims the trailing
        // ';'.
        StringBuilder lt = new StringBuilder();
        foreach (var key in Headers.Keys)
            lt.Append(key.ToLower() + StringTable.a(2555));
        return lt.ToString().Trim(';');
    }
    //Build hash of payload        
    protected string HashString(string text)
    {
        var sha = System.Security.Cryptography.SHA256.Create();
        // ASCII encoding turns any non-ASCII character into '?' before hashing, so such text
        // hashes as if it held '?'.
        return HexConverter.ToHexString(sha.ComputeHash(new ASCIIEncoding().GetBytes(text)));
    }

    string getCredentialString(DateTime date)
    {
        // Uses o.f(date), the same date text as getSingingKey, so the credential scope matches the
        // key.
        return string.Format(StringTable.a(2553), global::o.f(date), config.a);
    }
    byte[] Encrypt(byte[] key, byte[] data)
    {
        // Despite the name, this is an HMAC-SHA256 digest of data under key, always 32 bytes.
        var hmac = new HMACSHA256(key);
        return hmac.ComputeHash(data);
    }
    /// <summary>
    /// Each step keys the next HMAC with the previous 32-byte result: first the prefixed secret
    /// over the date, then config.a, then two constant strings.
    /// </summary>
    byte[] getSingingKey(DateTime date)
    {
        ASCIIEncoding encoding = new ASCIIEncoding();

        byte[] kDate = null;
        byte[] kRegion = null;
        byte[] kService = null;
        byte[] kSign = null;

        string dateStr = global::o.f(date);

        kDate = Encrypt(encoding.GetBytes(StringTable.a(2455) + Credentials.SecretKey), encoding.GetBytes(dateStr));
        kRegion = Encrypt(kDate, encoding.GetBytes(config.a));
        kService = Encrypt(kRegion, encoding.GetBytes(StringTable.a(2442)));
        kSign = Encrypt(kService, encoding.GetBytes(StringTable.a(2532)));
        
        return kSign;
    }
    /// <summary>
    /// Joins a fixed prefix, the access key with date and config.a, the signed header list and the
    /// hex signature. GetRequest calls this before it removes the host header, so this list matches
    /// the one in the canonical text.
    /// </summary>
    string getAuthString(DateTime date, byte[] key)
    {
        StringBuilder lt = new StringBuilder();
        lt.Append(StringTable.a(1614));
        lt.AppendFormat(StringTable.a(2434), Credentials.AccessKey, global::o.f(date), config.a);
        lt.AppendFormat(StringTable.a(1660), getSignedHeaders());
        lt.AppendFormat(StringTable.a(1629), HexConverter.ToHexString(key));

        return lt.ToString();
    }
    static void SetDate(HttpWebRequest request, string value)
    {               
        // Finds a non-public instance method of WebHeaderCollection by reflection and invokes it
        // with the key 1557 and the value, going around Headers.Add.
        var  m = typeof(WebHeaderCollection).GetMethod(StringTable.a(1632), BindingFlags.NonPublic | BindingFlags.Instance);
        m.Invoke(request.Headers, new object[] { StringTable.a(1557), value });
    }
    #region Request
    /// <summary>
    /// Creates prepared request without payload
    /// </summary>        
    /// <param name="method">HTTP method</param>
    /// <returns>Prepared request</returns>
    protected virtual HttpWebRequest GetRequest(string method)
    {
        // An empty path means getResource appends no path segment.
        return GetRequest(method, string.Empty);
    }
    /// <summary>
    /// Creates prepared request without payload
    /// </summary>        
    /// <param name="method">HTTP method</param>
    /// <param name="path"></param>
    /// <returns></returns>
    protected virtual HttpWebRequest GetRequest(string method, string path)
    {
        // This one timestamp feeds the header, the string to sign, the credential scope and the
        // signing key, so all of them agree.
        DateTime now = global::o.b(DateTime.Now);

        SetHeader(StringTable.a(1551), global::o.c(now));
        SetHeader(StringTable.a(1540), StringTable.a(1582));
        
        // The token header is added only when the provider has a token.
        if(!string.IsNullOrEmpty(Credentials.Token))
            SetHeader(StringTable.a(1755), Credentials.Token);

        string host = Credentials.GetEndpoint(config.a);
        SetHeader(StringTable.a(1790), host);

        // Drops any signature left by an earlier call, so a reused task does not sign its old
        // signature.
        RemoveHeader(StringTable.a(1740));
        
        StringBuilder signedHeaders = new StringBuilder();

        //Build canonical request  
        signedHeaders.Append(method + StringTable.a(1742));

        signedHeaders.Append(getResource(path) + StringTable.a(1742));

        signedHeaders.Append(getQueryString() + StringTable.a(1742));

        signedHeaders.Append(getHeaderString() + StringTable.a(1742));
        
        signedHeaders.Append(getSignedHeaders() + StringTable.a(1742));

        signedHeaders.Append(Nonce);

        //Build string to sign
        StringBuilder stringToSign = new StringBuilder();
        // The string to sign is a constant, o.d(now), the credential scope and the hex SHA-256 of
        // the canonical text, the first three each followed by the separator.
        stringToSign.Append(StringTable.a(1777));
        stringToSign.Append(global::o.d(now) + StringTable.a(1742));
        stringToSign.Append(getCredentialString(now) + StringTable.a(1742));
        stringToSign.Append(HashString(signedHeaders.ToString()));
        
        //Sign the request headers 
        byte[] signingKey = getSingingKey(now);
        byte[] hash = Encrypt(signingKey, new ASCIIEncoding().GetBytes(stringToSign.ToString()));

        string authHeaderSignature = this.getAuthString(now, hash);

        SetHeader(StringTable.a(1740), authHeaderSignature);

        //Create and submit request            
        string url = StringTable.a(AppSettings2.AppContext.avb.fp_ ? 1695 : 1767) + host + this.getResource(path);
        string query = this.getQueryString();
        if(!string.IsNullOrEmpty(query))
            url = url + StringTable.a(1686) + this.getQueryString();
        Uri r = new Uri(url);

        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(r);
        // With write buffering off and chunking off, any subclass that writes a body must set
        // ContentLength before writing.
        request.ContentLength = 0;            
        request.Method = method;
        request.Proxy = gp.a();
        request.UserAgent = string.Format(StringTable.a(1684), MessageTexts.edition, MessageTexts.productName, MessageTexts.DisplayMode);
        request.KeepAlive = true;
        // 3xx responses come back to the caller and are not followed.
        request.AllowAutoRedirect = false;
        request.AllowWriteStreamBuffering = false;
        request.SendChunked = false;
        // Key 1790 holds the endpoint host. It is dropped after signing so the loop below does not
        // pass it to request.Headers.
        RemoveHeader(StringTable.a(1790));
        // Key 1557 goes through SetDate rather than Headers.Add and is then removed, so the loop
        // skips it. After this method returns, Headers still holds the signature but neither of
        // these keys.
        if (Headers.ContainsKey(StringTable.a(1557)))
        {
            SetDate(request, Headers[StringTable.a(1557)]);
            RemoveHeader(StringTable.a(1557));
        }

        //Setting headers            
        foreach (var key in Headers.Keys)

        try
        {
            // On failure, the key is logged as Base64 of its UTF-8 bytes and the exception is
            // rethrown.
            request.Headers.Add(key, Headers[key]);
        }
        catch
        {
            Log.ErrorLog.j(string.Format(StringTable.a(1721), System.Convert.ToBase64String(new UTF8Encoding().GetBytes(key))));
            throw;
        }

        return request;
    }
    #endregion
    /// <summary>
    /// Clears pause, retries, labels and the stop flag, but leaves Items and the headers as they
    /// are. The task is then handed to the listener's g, or to the reserve channel when there is no
    /// listener.
    /// </summary>
    public void Reset()
    {
        isPaused = false;            
        RetryCount = 0;
        RequestLabel = RequestTarget = "";

        isStopping = false;

        if (listener == null)
            ChannelHub.Instance.ReserveChannel.g(this);
        else
            listener.g(this);
    }
    /// <summary>
    /// Emergency stop of current task
    /// </summary>
    public virtual void Stop()
    {
        // Subclasses can poll isStopping to end their work.
        isStopping = true;
        this.Items = 4; 
        LogStop();
    }
    /// <summary>
    /// Suspends execution of current task
    /// </summary>
    public void Pause()
    {
        isPaused = true;
        // Captures the current state for Resume before switching to 3.
        savedState = this.Items;
        this.Items = 3; 
    }
    /// <summary>
    ///Resumes execution of current task
    /// </summary>
    public void Resume()
    {         
        isPaused = false;
        // Also clears isStopping, so a Stop or Cancel issued while paused is undone by Resume.
        isStopping = false;
        this.Items = savedState; 
    }
    /// <summary>
    /// Request task to cancel
    /// </summary>
    public virtual void Cancel()
    {
        isStopping = true;
        this.Items = 5;
        LogCancel();
    }
    /// <summary>
    /// Final notification
    /// </summary>
    public virtual void Finally()
    {
        // Strictly greater than: with MaxRetries at 3, this logs only once RetryCount reaches 4.
        if (RetryCount > MaxRetries)
            Log.ErrorLog.i(string.Format(StringTable.a(1880), Id));               
        if (6 == this.Items)
            Log.ErrorLog.j(string.Format(StringTable.a(1895), RequestLabel, RequestTarget, Id));
        // Subscribers run on the thread that calls Finally.
        if (completed != null)
            completed(this);
    }
    #endregion

    #region Task status data
    /// <summary>
    /// Task status
    /// </summary>
    public int Items
    {
        get
        {
            return state;
        }
        set
        {
            // Writes are serialized on _lock; the getter reads without it.
            Monitor.Enter(_lock);
            try
            {
                state = value;
            }
            finally
            {
                Monitor.Exit(_lock);
            }
        }
    }
    /// <summary>
    /// Object Status as string
    /// </summary>
    public string StatusDescription
    {
        get
        {
            // Maps each known state to text; 4 and 5, set by Stop and Cancel, share one text.
            switch (this.Items)
            {
                case 7:
                    return StringTable.a(1796);
                case 6:
                    return StringTable.a(2852);
                case 0:
                    return StringTable.a(1842);
                case 1:
                    return StringTable.a(1834);
                case 2:
                    return StringTable.a(1827);
                case 4:
                case 5:
                    return StringTable.a(2011);
                case 3:
                    return StringTable.a(2003);
                // Any value without a case overwrites Status and logs an error on every read, then
                // yields an empty string.
                default:
                    SetStatusAndLogError(StringTable.a(2004));
                    break;
            }
            return string.Empty;
        }
    }
    /// <summary>
    /// Payload hash
    /// </summary>        
    public string Nonce
    {
        get
        {                
            // An unset nonce yields the hex hash of empty text, so body-less requests sign that
            // value.
            if(string.IsNullOrEmpty(nonce))
                return HashString(string.Empty);

            return nonce;
        }
        set
        {
            nonce = value;
        }
    }
    /// <summary>
    /// Query string
    /// </summary>
    SortedDictionary<string, string> QueryValues
    {
        get
        {
            if (queryValues == null)
                queryValues = new SortedDictionary<string, string>();
            return queryValues;
        }
    }
    /// <summary>
    /// Adds value to query and encode it properly
    /// </summary>
    /// <param name="key">key</param>
    /// <param name="value">value</param>
    public void AddFormValue(string key, string value)
    {
        // Escapes with Uri.EscapeDataString, so "a b" is stored as "a%20b". Null or empty values
        // are stored as they are. An existing key is overwritten.
        if (!string.IsNullOrEmpty(value))
            value = Uri.EscapeDataString(value);

        if (QueryValues.ContainsKey(key))            
            QueryValues[key] = value;            
        else
            QueryValues.Add(key, value);
    }
    /// <summary>
    /// Self suffiecient parameter into query
    /// </summary>
    /// <param name="key">parameter</param>
    public void AddEmptyFormValue(string key)
    {
        // A null value makes getQueryString emit the key alone.
        this.AddFormValue(key, null);
    }
    /// <summary>
    /// Removes entry from query string
    /// </summary>
    /// <param name="key">entry</param>
    public void RemoveFormValue(string key)
    {
        if (QueryValues.ContainsKey(key))
            QueryValues.Remove(key);
    }
    /// <summary>
    /// Request headers, awailable to log
    /// </summary>
    public SortedDictionary<string, string> Headers
    {
        get
        {
            if (headerValues == null)
                headerValues = new SortedDictionary<string, string>(new gr());
            return headerValues;
        }
    }
    /// <summary>
    /// Adds key-value pair to request headers
    /// </summary>
    /// <param name="key">key</param>
    /// <param name="value">value</param>
    public void SetHeader(string key, string value)
    {
        // value must not be null, since Trim is called on it; an existing key is overwritten.
        string trimmed = value.Trim();
        if (Headers.ContainsKey(key))
            Headers[key] = trimmed;
        else
            Headers.Add(key, trimmed);
    }
    /// <summary>
    /// Adds header pair to request headers
    /// </summary>
    /// <param name="pair">header pair</param>
    public void SetHeaderPair(gq pair)
    {
        // pair.a is the key and pair.b the value.
        this.SetHeader(pair.a, pair.b);
    }
    
    /// <summary>
    /// Remove entry by key
    /// </summary>
    /// <param name="key">key</param>
    public void RemoveHeader(string key)
    {
        if (Headers.ContainsKey(key))
            Headers.Remove(key);
    }
    /// <summary>
    /// Clears request headers
    /// </summary>
    public void ClearHeaders()
    {
        Headers.Clear();
    }
    public string Body
    {
        get
        {
            // Returns empty text when no bytes have been set.
            if(null == bodyBytes || 0 == bodyBytes.Length)
                return string.Empty;
            return utf8.GetString(bodyBytes);
        }
        set
        {
            // Assigning null or empty leaves the previous bytes in place; there is no way to clear
            // them through this setter.
            if (string.IsNullOrEmpty(value))
                return; 
            bodyBytes = utf8.GetBytes(value);
        }
    }
    /// <summary>
    /// Response handler
    /// </summary>
    public Record ResponseHandler
    {
        get
        {
            return responseHandler;
        }
        set
        {
            responseHandler = value;
        }
    }
    /// <summary>
    /// Maximum retries
    /// </summary>
    public int MaxRetries
    {
        get
        {
            return maxRetries;
        }
        set
        {
            maxRetries = value;
        }
    }
    /// <summary>
    /// Current retry
    /// </summary>
    public int RetryCount
    {
        get
        {
            return retryCount;
        }
        set
        {
            retryCount = value;
        }
    }
    /// <summary>
    /// Semi-unique task id for log
    /// </summary>
    public int Id
    {
        get
        {
            return id;
        }
    }
    /// <summary>
    /// Gets or sets current task storage provider
    /// </summary>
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
    /// <summary>
    /// Debug name
    /// </summary>
    public string CredentialsLabel
    {
        get
        {
            if(null != credentials)                
                return credentials.Label;                
            // Returns null when no provider is set.
            return null;                
        }
    }
    /// <summary>
    /// Request label
    /// </summary>
    public string RequestLabel
    {
        get
        {
            return requestLabel;
        }
        set
        {
            requestLabel = value;
        }
    }
    /// <summary>
    /// Request target
    /// </summary>
    public string RequestTarget
    {
        get
        {
            return requestTarget;
        }
        set
        {
            requestTarget = value;
        }
    }
    /// <summary>
    /// Transferred bytes
    /// </summary>
    public long TransferredBytes
    {
        get
        {
            return transferredBytes;
        }
        set
        {
            transferredBytes = value;
        }
    }
    /// <summary>
    /// Total bytes
    /// </summary>
    public long TotalBytes
    {
        get
        {
            return totalBytes;
        }
        set
        {
            totalBytes = value;
        }
    }
    /// <summary>
    /// Byte limit
    /// </summary>
    public long ByteLimit
    {
        get
        {
            return byteLimit;
        }
        set
        {
            byteLimit = value;
        }
    }
    /// <summary>
    /// Краткий статус последняго вполненения
    /// Используется в основном для комментариев
    /// </summary>
    public virtual string Status
    {
        get
        {
            return status;
        }
        set
        {
            status = value;
        }
    }
    #endregion

    #region Status helper's methods
    protected void LogInfo(string message)
    {
        // Each helper appends separator 2025 and the task Id so log lines can be traced to a task.
        Log.ErrorLog.i(message + StringTable.a(2025) + Id);
    }
    protected void LogError(string message)
    {
        Log.ErrorLog.j(message + StringTable.a(2025) + Id);
    }
    protected void LogStatus()
    {
        Log.ErrorLog.i(Status + StringTable.a(2025) + Id);
    }
    protected void SetStatusAndLogInfo(string message)
    {
        Status = message;
        Log.ErrorLog.i(Status + StringTable.a(2025) + Id);
    }
    protected void SetStatusAndLogError(string message)
    {
        Status = message;
        Log.ErrorLog.j(Status + StringTable.a(2025) + Id);
    }
    public void FailWithMessage(string message)
    {
        // Wraps the existing Status between two fixed texts and the message, so "upload" with
        // "timeout" becomes prefix + "upload" + separator + "timeout". Repeated calls nest the
        // prefixes.
        Status = StringTable.a(2023) + Status + StringTable.a(1928) + message;
        Log.ErrorLog.k(Status + StringTable.a(2025) + Id);
    }
    private void LogStop()
    {
        // Logs only when Items is 2, the value Execute sets before AssignStatus.
        if (2 == this.Items)
            Log.ErrorLog.i(StringTable.a(1934) + Status + StringTable.a(2025) + Id);
    }
    private void LogCancel()
    {
        if (2 == this.Items)
            Log.ErrorLog.i(StringTable.a(1983) + Status + StringTable.a(2025) + Id);
    }
    #endregion

    #region Task complete event
    /// <summary>Task completion event delegate</summary>
    public delegate void TaskEventHandler(RequestTask task);
    /// <summary>
    /// Fired event when task over
    /// </summary>
    public event TaskEventHandler Completed
    {
        // Synchronized add and remove lock on this instance, so they serialize with any other lock
        // taken on the task object.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.completed += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.completed -= value;
        }
    }
    #endregion
}
