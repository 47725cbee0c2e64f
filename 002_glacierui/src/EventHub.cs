/*
 * Keeps one shared hub that creates each of six Display objects on first access, each guarded by
 * its own lock. Default, Backup, Third and Fourth take their starting size from an AppSettings
 * value and subscribe to that setting's Changed event, so a later change is copied into
 * MaxThreads. Fallback and Extra use the fixed sizes 1 and 2. Every creation raises QueueCreated,
 * which ClientCreated and PoolCreated forward to, and the alias properties return the same six
 * instances.
 */
using glacier_ui;

public class EventHub
{
    private static object instanceLock = new object();
    /// <summary>
    /// Marked volatile so that a thread seeing a non-null value in the unlocked check also sees the
    /// finished object.
    /// </summary>
    private static volatile EventHub instance = null;
    public delegate void ChangeHandler(Display queue);
    private ChangeHandler queueCreated;
    /// <summary>
    /// Subscriptions are serialized by locking the hub itself. ClientCreated and PoolCreated add to
    /// and remove from this same list, so a handler added through any of them is called once per
    /// creation.
    /// </summary>
    public event ChangeHandler QueueCreated { add { lock (this) queueCreated += value; } remove { lock (this) queueCreated -= value; } }

    /// <summary>
    /// Runs the handlers synchronously on the creating thread while that getter still holds its
    /// lock. Because the field is assigned before this call, a handler that reads the same property
    /// on that thread gets the new instance back rather than a second one.
    /// </summary>
    private void RaiseQueueCreated(Display queue)
    {
        if (queueCreated != null)
            queueCreated.Invoke(queue);
    }

    /// <summary>
    /// There is one lock per queue, so first access to Default and first access to Backup from two
    /// threads can proceed at the same time.
    /// </summary>
    private object defaultLock = new object();
    private object fallbackLock = new object();
    private object backupLock = new object();
    private object thirdLock = new object();
    private object fourthLock = new object();
    private object extraLock = new object();

    private Display defaultQueue;
    private Display fallbackQueue;
    private Display backupQueue;
    private Display thirdQueue;
    private Display fourthQueue;
    private Display extraQueue;

    /// <summary>
    /// The constructor is private, so Instance is the only way to obtain a hub.
    /// </summary>
    private EventHub() { }

    public static EventHub Instance
    {
        get
        {
            // The unlocked check keeps the common path lock-free once the hub exists. The second
            // check inside the lock stops two threads that both saw null from each building a hub.
            if (instance == null)
            {
                lock (instanceLock)
                {
                    if (instance == null) instance = new EventHub();
                }
            }
            return instance;
        }
    }

    // The names the other parts call the hub and its queues by.
    public static EventHub a { get { return Instance; } }
    public static EventHub Current { get { return Instance; } }
    public Display Primary { get { return this.Default; } }
    public Display Secondary { get { return this.Fallback; } }
    public Display Tertiary { get { return this.Backup; } }
    public Display Quaternary { get { return this.Third; } }
    public Display Quinary { get { return this.Fourth; } }
    public Display Senary { get { return this.Extra; } }
    public Display PrimaryChannel { get { return this.Default; } }
    public Display FallbackChannel { get { return this.Fallback; } }
    public Display TertiaryChannel { get { return this.Backup; } }
    public Display ReserveChannel { get { return this.Third; } }
    public Display ArchiveChannel { get { return this.Fourth; } }

    public event ChangeHandler ClientCreated { add { this.QueueCreated += value; } remove { this.QueueCreated -= value; } }
    public event ChangeHandler PoolCreated { add { this.QueueCreated += value; } remove { this.QueueCreated -= value; } }

    public Display Default
    {
        get
        {
            // The lock covers the whole create, raise, log and subscribe sequence, so concurrent
            // first callers get the same Display and the Changed handler is attached only once.
            lock (this.defaultLock)
            {
                if (defaultQueue == null)
                {
                    defaultQueue = new Display(AppSettings.Instance.LeftMargin);
                    RaiseQueueCreated(defaultQueue);
                    Diagnostics2.Instance.InfoWithNumber(StringTable2.a(8614), AppSettings.Instance.LeftMargin);
                    // The handler is attached only after defaultQueue is set, so
                    // OnDefaultSettingChanged finds it non-null. For example, if LeftMargin later
                    // changes from 4 to 8, MaxThreads becomes 8.
                    AppSettings.Instance.LeftMarginValue.Changed += new SettingNode.ChangedHandler(this.OnDefaultSettingChanged);
                }
                return defaultQueue;
            }
        }
    }

    public Display Fallback
    {
        get
        {
            lock (this.fallbackLock)
            {
                if (fallbackQueue == null)
                {
                    fallbackQueue = new Display(1);
                    RaiseQueueCreated(fallbackQueue);
                    // Logs MaxThreads read back from the new queue rather than from a setting,
                    // because this queue's size is fixed and no Changed handler is attached.
                    Diagnostics2.Instance.InfoWithNumber(StringTable2.a(8703), fallbackQueue.MaxThreads);
                }
                return fallbackQueue;
            }
        }
    }

    public Display Backup
    {
        get
        {
            lock (this.backupLock)
            {
                if (backupQueue == null)
                {
                    backupQueue = new Display(AppSettings.Instance.TopMargin);
                    RaiseQueueCreated(backupQueue);
                    Diagnostics2.Instance.InfoWithNumber(StringTable2.a(15882), AppSettings.Instance.TopMargin);
                    AppSettings.Instance.TopMarginValue.Changed += new SettingNode.ChangedHandler(this.OnBackupSettingChanged);
                }
                return backupQueue;
            }
        }
    }

    public Display Third
    {
        get
        {
            lock (this.thirdLock)
            {
                if (thirdQueue == null)
                {
                    thirdQueue = new Display(AppSettings.Instance.RightMargin);
                    RaiseQueueCreated(thirdQueue);
                    Diagnostics2.Instance.InfoWithNumber(StringTable2.a(15909), AppSettings.Instance.RightMargin);
                    AppSettings.Instance.RightMarginValue.Changed += new SettingNode.ChangedHandler(this.OnThirdSettingChanged);
                }
                return thirdQueue;
            }
        }
    }

    public Display Fourth
    {
        get
        {
            lock (this.fourthLock)
            {
                if (fourthQueue == null)
                {
                    // Sized from RightMargin like Third and subscribed to the same setting below,
                    // so one change to RightMargin updates both queues.
                    fourthQueue = new Display(AppSettings.Instance.RightMargin);
                    RaiseQueueCreated(fourthQueue);
                    Diagnostics2.Instance.InfoWithNumber(StringTable2.a(15984), AppSettings.Instance.RightMargin);
                    AppSettings.Instance.RightMarginValue.Changed += new SettingNode.ChangedHandler(this.OnFourthSettingChanged);
                }
                return fourthQueue;
            }
        }
    }

    public Display Extra
    {
        get
        {
            lock (this.extraLock)
            {
                if (extraQueue == null)
                {
                    // The size is fixed at 2, with no log call and no setting subscription.
                    extraQueue = new Display(2);
                    RaiseQueueCreated(extraQueue);
                }
                return extraQueue;
            }
        }
    }

    /// <summary>
    /// Each handler overwrites the matching queue's MaxThreads with the current setting instead of
    /// adjusting it, so repeated events with an unchanged setting leave the value the same.
    /// </summary>
    private void OnDefaultSettingChanged()
    {
        defaultQueue.MaxThreads = AppSettings.Instance.LeftMargin;
    }

    private void OnBackupSettingChanged()
    {
        backupQueue.MaxThreads = AppSettings.Instance.TopMargin;
    }

    private void OnThirdSettingChanged()
    {
        thirdQueue.MaxThreads = AppSettings.Instance.RightMargin;
    }

    private void OnFourthSettingChanged()
    {
        fourthQueue.MaxThreads = AppSettings.Instance.RightMargin;
    }
}
