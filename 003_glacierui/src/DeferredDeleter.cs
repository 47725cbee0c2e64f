/*
 * Deletes files in the background, retrying until each is gone. QueueDeletion adds paths under the
 * shared lock and starts one background worker on first use. Every 500 ms the worker tries each
 * pending path. Paths that no longer exist leave the list, and the rest are retried on the next
 * pass.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;

public static class DeferredDeleter
{
	private static object syncRoot;
	private static List<string> pendingPaths;
	private static Thread worker;
	static DeferredDeleter()
	{
		DeferredDeleter.syncRoot = new object();
		DeferredDeleter.pendingPaths = new List<string>();
		DeferredDeleter.worker = null;
	}

	public static void QueueDeletion(string path)
	{
		Monitor.Enter(syncRoot);
		try
		{
			// Started lazily on the first request. Being a background thread, it does not keep the
			// process alive at exit.
			if (worker == null)
			{
				worker = new Thread(new ThreadStart(DeferredDeleter.ProcessQueue));
				worker.IsBackground = true;
				worker.Start();
			}
			// A path already queued is ignored, so each file appears once in the list.
			if (pendingPaths.Contains(path))
			{
				return;
			}
			pendingPaths.Add(path);
			return;
		}
		finally
		{
			Monitor.Exit(syncRoot);
		}
	}

	private static void ProcessQueue()
	{
		List<string> deletedPaths = new List<string>();
		while (true)
		{
			// The lock is held for the whole pass, including the deletes, so QueueDeletion blocks
			// until the pass ends.
			Monitor.Enter(syncRoot);
			try
			{
				if (deletedPaths.Count > 0)
				{
					deletedPaths.Clear();
				}
				foreach (string path in pendingPaths)
				{
					try
					{
						Log.ErrorLog.p(StringTable.a(41735) + path);
						FileSystemHelper.DeleteFile(path);
						// Success is judged by the file being gone, not by the delete returning.
						if (!FileSystemHelper.FileExists(path))
						{
							deletedPaths.Add(path);
						}
					}
					catch (IOException ex)
					{
						// The path stays pending and is retried on the next pass.
						Log.ErrorLog.p(StringTable.a(41770) + ex.Message);
					}
				}
				// Removal happens after the foreach, since the list cannot change while it is
				// being enumerated.
				foreach (string path in deletedPaths)
				{
					pendingPaths.Remove(path);
				}
			}
			finally
			{
				Monitor.Exit(syncRoot);
			}
			Thread.Sleep(500);
		}
	}
}
