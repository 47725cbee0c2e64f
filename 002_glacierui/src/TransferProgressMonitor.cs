/*
 * Shows the combined progress of all tracked transfers on the main window's taskbar button.
 * Callers register an item with BeginTracking, update its downloaded and total values, and call
 * ResetTracking to forget every item and clear the display. A one-second timer sums all items and
 * pushes the overall percentage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;



/// <summary>
/// 任务栏中的进度效果
/// </summary>
public static class TransferProgressMonitor
{
    private static Timer _s_timer;
    /// <summary>
    /// Keyed by item Id; each value holds the downloaded amount at [0] (from Progress) and the
    /// total at [1] (from Offset).
    /// </summary>
    private static Dictionary<int, long[]> _s_pg_dict;

    static TransferProgressMonitor()
    {
        _s_timer = new Timer();
        _s_timer.Interval = 1000;
        _s_timer.Enabled = true;
        _s_timer.Tick += _s_timer_Tick;
        _s_pg_dict = new Dictionary<int, long[]>();
    }

    /// <summary>
    /// 添加进度项
    /// </summary>
    /// <param name="item">进度项</param>
    public static void BeginTracking(AppInfo item)
    {
        lock (_s_pg_dict)
        {
            // A repeated Id keeps its existing values.
            if (!_s_pg_dict.ContainsKey(item.Id))
                _s_pg_dict.Add(item.Id, new long[] { 0, item.Offset });
        }
    }

    /// <summary>
    /// 更新进度值
    /// </summary>
    /// <param name="item">进度项</param>
    public static void SetDownloaded(AppInfo item)
    {
        lock (_s_pg_dict)
        {
            // Ids not registered through BeginTracking are ignored here and in SetTotal.
            if (_s_pg_dict.ContainsKey(item.Id))
                _s_pg_dict[item.Id][0] = item.Progress;
        }
    }

    /// <summary>
    /// 更新总进度大小
    /// </summary>
    /// <param name="item">进度项</param>
    public static void SetTotal(AppInfo item)
    {
        lock (_s_pg_dict)
        {
            if (_s_pg_dict.ContainsKey(item.Id))
                _s_pg_dict[item.Id][1] = item.Offset;
        }
    }

    /// <summary>
    /// 清除
    /// </summary>
    public static void ResetTracking()
    {
        lock (_s_pg_dict)
        {
            _s_pg_dict.Clear();
        }
        _Clear();
    }

    private static IntPtr MainHandle
    {
        get { return System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle; }
    }

    private static void _s_timer_Tick()
    {
        // Stopped during the work and restarted at the end, so the next tick comes a full interval
        // after this one finishes.
        _s_timer.Stop();

        long _max = 0;
        long _current = 0;
        lock (_s_pg_dict)
        {
            foreach (var item in _s_pg_dict.Keys)
            {
                _current += _s_pg_dict[item][0];
                _max += _s_pg_dict[item][1];
            }
        }
        // Both sums must be positive, which also avoids dividing by zero; for example, items
        // {30,100} and {20,100} give 50*100/200 = 25 percent.
        if (_current > 0 && _max > 0)
            _UpdateProgress((ulong)(_current * 100 / _max));

        _s_timer.Start();
    }

    private static void _UpdateProgress(ulong a)
    {
        try
        {
            if (Resources.u(MainHandle))
                Resources.TaskbarProgress.b(MainHandle, a, 100);
        }
        catch
        {
            // ignore all.
        }
    }

    private static void _Clear()
    {
        try
        {
            if (Resources.u(MainHandle))
                Resources.TaskbarProgress.a(MainHandle, 0);
        }
        catch
        {
            // ignore all.
        }
    }

    /// <summary>
    /// Adapts the Tick event signature to the parameterless handler.
    /// </summary>
    private static void _s_timer_Tick(object a, EventArgs e)
    {
        _s_timer_Tick();
    }
}
