using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading;

/// <summary>
/// Deletes queued paths on one background thread, retrying every 500 ms until each file no longer
/// exists. Queuing blocks while a pass holds Lock.
/// </summary>
public static class PendingFileCleaner
{
    private static object Lock = new object();
    private static Thread Thread = null;
    private static List<string> List = new List<string>();

    // The name another part calls QueueForDeletion by.
    public static void QueueDeletion(string path) { QueueForDeletion(path); }

    public static void QueueForDeletion(string path)
    {
        lock (Lock)
        {
            // Start the deletion thread on first use.
            if (Thread == null)
            {
                // Created once under Lock. IsBackground lets the process exit even though the loop
                // never ends.
                Thread = new Thread(LoopThread);
                Thread.IsBackground = true;
                Thread.Start();
            }

            // If it's already in the list then we don't need to add it again.
            if (List.Contains(path) == false)
            {
                List.Add(path);
            }
        }
    }

    private static void LoopThread()
    {
        List<string> finished = new List<string>();
        while (true)
        {
            lock (Lock)
            {
                // Remove any removed files from the last iteration.
                if (finished.Count > 0)
                {
                    finished.Clear();
                }

                // Iterate through all paths that need to be removed
                foreach (string item in List)
                {
                    try
                    {
                        Logger.Instance.Ignore("[AsyncDeletionQueue.LoopThread]: Attempting to delete path: " + item);
                        FileSystemHelper.DeleteFile(item);
                        // A path leaves the queue only once the file is gone, so failing paths are
                        // retried on every pass.
                        if (FileSystemHelper.FileExists(item) == false)
                        {
                            finished.Add(item);
                        }
                    }
                    catch (System.IO.IOException e)
                    {
                        Logger.Instance.Ignore("[AsyncDeletionQueue.LoopThread]: Encountered IO exception: " + e.Message);
                        continue;
                    }
                }

                // Remove any that were finished.
                foreach (string path in finished)
                {
                    List.Remove(path);
                }
            }

            // Sleep for half a second.
            Thread.Sleep(500);
        }
    }
}
