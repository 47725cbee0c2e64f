/*
 * Keeps one shared SegmentedFile per path, so tasks for different ranges of the same file see the
 * same segment list; both methods lock the dictionary.
 */
using System.Collections.Generic;
using System.Threading;

public static class FileCache
{
	public static SegmentedFile Acquire(string path, long length)
	{
		object obj;
		Monitor.Enter(obj = FileCache.files);
		try
		{
			// Only the first Acquire for a path creates the store, so the length passed by later
			// callers is ignored.
			if (!FileCache.files.ContainsKey(path))
			{
				FileCache.files.Add(path, new SegmentedFile(path, length));
			}
			return FileCache.files[path];
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}

	public static void Release(string path)
	{
		object obj;
		Monitor.Enter(obj = FileCache.files);
		try
		{
			if (!FileCache.files.ContainsKey(path))
			{
				Logger.Logger.j(StringResources.GetString(57563) + path);
			}
			else
			{
				FileCache.files.Remove(path);
			}
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}

	private static Dictionary<string, SegmentedFile> files = new Dictionary<string, SegmentedFile>();
}
