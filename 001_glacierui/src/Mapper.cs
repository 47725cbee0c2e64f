/*
 * Combines the progress of all registered download jobs into one taskbar percentage. A dictionary
 * keyed by job id holds a two-slot array for each job, and the public methods update those arrays
 * under a lock. A WinForms timer, started in the static constructor, ticks every second, sums the
 * arrays and pushes the result to the taskbar. Reset empties the dictionary and clears the taskbar
 * progress state.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public static class Mapper {
    private static System.Windows.Forms.Timer timer;
    private static System.Collections.Generic.Dictionary<int, long[]> progress;
    static Mapper() {
        timer = new System.Windows.Forms.Timer();
        progress = new System.Collections.Generic.Dictionary<int, long[]>();
        timer.Interval = 1000;
        timer.Tick += (sender, args) => UpdateProgress();
        timer.Enabled = true;
    }
    // The names another part calls these by: a job added, its bytes sent, the job done, all cleared.
    public static void Add(DownloadJob job) { RegisterSession(job); }
    public static void Refresh(DownloadJob job) { UpdateSentBytes(job); }
    public static void Remove(DownloadJob job) { UpdateTotalBytes(job); }
    public static void Reset() { ResetCache(); }

    public static void RegisterSession(DownloadJob job) {
        lock (progress) {
            if (progress.ContainsKey(job.Id))
                return;
            // Slot 0 is the byte count so far and slot 1 is the job's Offset, used as its total. A
            // second Add for the same id keeps the first entry.
            progress.Add(job.Id, new long[2] { 0, job.Offset });
        }
    }
    public static void UpdateSentBytes(DownloadJob job) {
        lock (progress) {
            if (progress.ContainsKey(job.Id))
                progress[job.Id][0] = job.SentBytes;
        }
    }
    public static void UpdateTotalBytes(DownloadJob job) {
        lock (progress) {
            if (progress.ContainsKey(job.Id))
                progress[job.Id][0] = job.Offset;
        }
    }
    public static void ResetCache() {
        lock (progress)
            progress.Clear();
        ClearProgress();
    }
    private static System.IntPtr MainWindowHandle {
        get { return System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle; }
    }
    private static void UpdateProgress() {
        // Stopping the timer while summing and restarting it afterwards makes the next tick come a
        // full interval after this one ends.
        timer.Stop();
        long total = default(long);
        long sent = default(long);
        lock (progress) {
            foreach (int key in progress.Keys) {
                sent += progress[key][0];
                total += progress[key][1];
            }
        }
        // Example: jobs holding [50,200] and [150,200] give 200*100/400 = 50. When either sum is
        // zero nothing is set, which avoids a division by zero and leaves the last shown value.
        if (sent > 0L) {
            if (total > 0L)
                SetProgressValue((ulong) (sent * 100L / total));
        }
        timer.Start();
    }
    private static void SetProgressValue(ulong value) {
        try {
            // Any failure in the taskbar calls is swallowed, so it cannot stop the timer loop.
            if (!EnvironmentInfo.SupportsTaskbarProgress(MainWindowHandle))
                return;
            EnvironmentInfo.Taskbar.SetProgressValue(MainWindowHandle, value, 100UL);
        }
        catch {
        }
    }
    private static void ClearProgress() {
        try {
            if (!EnvironmentInfo.SupportsTaskbarProgress(MainWindowHandle))
                return;
            EnvironmentInfo.Taskbar.SetProgressState(MainWindowHandle, EnvironmentInfo.TaskbarState.NoProgress);
        }
        catch {
        }
    }
}
