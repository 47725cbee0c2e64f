using System;

public static class FormatNames {
    /// <summary>
    /// The three names here must match those in FromName so that these codes survive a round trip.
    /// </summary>
    public static string ToName(ResultCode protocol)
    {
        switch (protocol)
        {
            case ResultCode.Success: return StringTable.a(6569);
            case ResultCode.Warning: return StringTable.a(6619);
            case ResultCode.Failure: return StringTable.a(1942);
            default: return StringTable.a(22425);
        }
    }
    public static ResultCode FromName(string strProtocol)
    {
        if (strProtocol == StringTable.a(6569)) return ResultCode.Success;
        if (strProtocol == StringTable.a(6619)) return ResultCode.Warning;
        if (strProtocol == StringTable.a(1942)) return ResultCode.Failure;
        // Any name other than the three above yields Cancelled.
        return ResultCode.Cancelled;
    }
    
}

/// <summary>
/// Process-wide holder of lazily built worker pools. Each pool has its own lock, so building one
/// pool never waits on another.
/// </summary>
public class StateHub {
    public delegate void ChangedHandler(WorkerPool pool);
    public event ChangedHandler PoolCreated;

    void sendEv(WorkerPool pool) {
        // The local copy keeps a handler removed on another thread from leaving a null delegate
        // between the check and the call.
        ChangedHandler ptr = PoolCreated;
        if (ptr == null) return;
        ptr(pool);
    }
    
    /// <summary>
    /// Volatile so the unlocked first check in Instance never sees a partly built object.
    /// </summary>
    static volatile StateHub _LOGME;
    static object syncRoot = new Object();

    public static StateHub Instance 
    {
        get {
            if (_LOGME == null)
                lock (syncRoot) {
                    if (_LOGME == null) _LOGME = new StateHub();
                }
            return _LOGME;
        }
    }
    object L1_syncRoot = new Object();
    object L2_syncRoot = new Object();
    object L3_syncRoot = new Object();
    object L4_syncRoot = new Object();
    object L5_syncRoot = new Object();
    object L6_syncRoot = new Object();        

    private StateHub() { }

    WorkerPool L1;
    public WorkerPool Primary {
        get {
            lock (L1_syncRoot) {
                // The pool is stored before the event fires, and the lock is reentrant. A handler
                // that reads this property gets this same pool, not a new one.
                if (L1 == null) {
                    L1 = new WorkerPool(AppConfig.DefaultEntry.d);
                    Logger.Instance.InfoWithInt(StringTable.a(11867), AppConfig.DefaultEntry.d);
                    sendEv(L1);
                    // Subscribed only once, when the pool is built, so later setting changes are
                    // copied into it.
                    AppConfig.DefaultEntry.ac.a += UpdatePrimary;
                }
                return L1;
            }
        }
    }

    WorkerPool L2;
    public WorkerPool Secondary
    {
        get
        {                
            lock (L2_syncRoot)
            {
                if (L2 == null)
                {
                    // Fixed sizes like this one and Senary's 2 are never updated from settings.
                    L2 = new WorkerPool(1);
                    sendEv(L2);
                    Logger.Instance.InfoWithInt(StringTable.a(11648), L2.JobFailed);
                }
                return L2;
            }
        }
    }

    WorkerPool L3;
    public WorkerPool Tertiary
    {
        get
        {
            lock (L3_syncRoot)
            {
                if (L3 == null)
                {
                    L3 = new WorkerPool(AppConfig.DefaultEntry.e);
                    Logger.Instance.InfoWithInt(StringTable.a(11759), AppConfig.DefaultEntry.e);
                    sendEv(L3);
                    AppConfig.DefaultEntry.ad.a += UpdateTertiary;
                }
                return L3;
            }
        }
    }

    WorkerPool L4;
    public WorkerPool Quaternary
    {
        get
        {
            lock (L4_syncRoot)
            {
                if (L4 == null)
                {
                    L4 = new WorkerPool(AppConfig.DefaultEntry.f);
                    Logger.Instance.InfoWithInt(StringTable.a(11738), AppConfig.DefaultEntry.f);
                    sendEv(L4);
                    AppConfig.DefaultEntry.ae.a += UpdateQuaternary;
                }
                return L4;
            }
        }
    }

    WorkerPool L5;
    public WorkerPool Quinary {
        get {
            lock (L5_syncRoot) { 
                if (L5==null) {
                    // This shares setting f and its change event with Quaternary, so the two pools
                    // always follow the same value.
                    L5 = new WorkerPool(AppConfig.DefaultEntry.f);
                    Logger.Instance.InfoWithInt(StringTable.a(11521), AppConfig.DefaultEntry.f);
                    sendEv(L5);
                    AppConfig.DefaultEntry.ae.a += UpdateQuinary;
                }
                return L5;
            }
        }
    }

    WorkerPool L6;
    public WorkerPool Senary
    {
        get
        {
            lock (L6_syncRoot)
            {
                if (L6 == null)
                {
                    L6 = new WorkerPool(2);
                    sendEv(L6);
                }
                return L6;
            }
        }
    }

    /// <summary>
    /// These run only after their pool exists, because each one is subscribed right after the pool
    /// is assigned.
    /// </summary>
    void UpdatePrimary()
    {
        L1.JobFailed = AppConfig.DefaultEntry.d;
    }

    void UpdateTertiary()
    {
        L3.JobFailed = AppConfig.DefaultEntry.e;
    }

    void UpdateQuaternary()
    {
        L4.JobFailed = AppConfig.DefaultEntry.f;
    }

    void UpdateQuinary()
    {
        L5.JobFailed = AppConfig.DefaultEntry.f;
    }
}
