/*
 * Buffers log messages in memory and lets a background thread, every 900 ms, hand them to
 * subscribers and append them to a daily log file in the log directory. Callers reach the single
 * shared object through Instance or its alias properties and add entries through Info, Warning,
 * Error, Fatal and their wrappers, each of which locks the entries list. The worker pass and Flush
 * both go through WriteToFile, which uses writtenCount so that entries a Flush has already written
 * are not appended again before the list is cleared. ReadLog and WriteToFile share fileLock, so a
 * tail read never overlaps an append made here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.IO;
public sealed class Diagnostics2
{
	/// <summary>
	/// Handlers added through LogEntriesAdded or EntriesFlushed, invoked with a copy of the pending
	/// entries rather than the list itself.
	/// </summary>
	private Diagnostics2.ConsoleLine logEntriesAdded;

	private object fileLock = new object();

	private static volatile Diagnostics2 instance = null;

	private static object instanceLock = new object();

	private static string logFilePath = null;

	private List<Diagnostics2.LogEntry> entries = new List<Diagnostics2.LogEntry>(1024);

	/// <summary>
	/// Index in entries of the first entry not yet appended to the file; it goes back to 0 whenever
	/// the list is cleared.
	/// </summary>
	private int writtenCount = 0;

	private Thread worker;

	/// <summary>
	/// Set when a handler joins through EntriesFlushed; it makes Flush run a full worker pass
	/// instead of only writing to the file.
	/// </summary>
	private bool handOnAtFlush;

	public event Diagnostics2.ConsoleLine LogEntriesAdded
	{
		// Synchronized locks this object, so adding and removing handlers from several threads
		// cannot lose a change to the combined delegate.
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.logEntriesAdded = (Diagnostics2.ConsoleLine)Delegate.Combine(this.logEntriesAdded, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.logEntriesAdded = (Diagnostics2.ConsoleLine)Delegate.Remove(this.logEntriesAdded, value);
		}
	}

	public static string LogDirectory
	{
		get
		{
			string text = Path.Combine(AppPaths.StorageFolder, StringTable2.a(13060));
			if (!FileHelper.DirectoryExists(text))
			{
				FileHelper.IsValidDirectoryPath(text);
			}
			return text;
		}
	}

	public static string LogFilePath
	{
		get
		{
			return Diagnostics2.logFilePath;
		}
	}

	public static Diagnostics2 Instance
	{
		get
		{
			// Double-checked locking: the volatile field lets the unlocked test skip the lock once
			// the object exists, and the second test under the lock stops two threads from both
			// constructing it.
			if (Diagnostics2.instance == null)
			{
				object obj;
				Monitor.Enter(obj = Diagnostics2.instanceLock);
				try
				{
					if (Diagnostics2.instance == null)
					{
						Diagnostics2.instance = new Diagnostics2();
					}
				}
				finally
				{
					Monitor.Exit(obj);
				}
			}
			return Diagnostics2.instance;
		}
	}

	private Diagnostics2()
	{
		// logFilePath is static but set only here, so LogFilePath stays null until Instance is
		// first read; the process name plus a year, month and day suffix gives one file per day.
		Diagnostics2.logFilePath = Path.Combine(Diagnostics2.LogDirectory, Path.GetFileName(Process.GetCurrentProcess().ProcessName));
		Diagnostics2.logFilePath += string.Format(StringTable2.a(13113), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
		try
		{
			// Deletes each file in the log directory that was last written more than 7 days ago;
			// any failure silently abandons the rest of the cleanup.
			string[] files = Directory.GetFiles(Diagnostics2.LogDirectory);
			string[] array = files;
			for (int i = 0; i < array.Length; i++)
			{
				string text = array[i];
				TimeSpan timeSpan = DateTime.Now - new FileInfo(text).LastWriteTime;
				if (timeSpan.TotalDays > 7.0)
				{
					File.Delete(text);
				}
			}
		}
		catch
		{
		}
		this.worker = new Thread(new ThreadStart(this.ProcessQueue));
		// A background thread does not keep the process alive, so entries queued since the last
		// pass are written only if Flush runs first.
		this.worker.IsBackground = true;
		this.worker.Start();
	}

	private void ProcessQueue()
	{
		while (true)
		{
			// Each pass waits 900 ms, so entries reach the file and the listeners in batches, up
			// to about that long after they were added.
			Thread.Sleep(900);
			try
			{
				if (this.entries.Count <= 0)
				{
					continue;
				}
				List<Diagnostics2.LogEntry> list2;
				// Monitor is reentrant, so WriteToFile can lock entries again from inside this
				// lock on the same thread.
				Monitor.Enter(list2 = this.entries);
				try
				{
					if (this.logEntriesAdded != null)
					{
						this.logEntriesAdded(this.entries.ToArray());
					}
					this.WriteToFile();
					this.entries.Clear();
					this.writtenCount = 0;
				}
				finally
				{
					Monitor.Exit(list2);
				}
			}
			catch (Exception ex)
			{
				// The loop keeps running after an error, and if a listener threw before Clear, the
				// entries stay queued for the next pass.
				CrashReporter.LogException(ex);
			}
		}
	}

	private void WriteToFile()
	{
		// With this setting off nothing is written, yet the worker still hands the entries to
		// listeners and clears the list.
		if (!AppSettings.Instance.Compress.gc_)
		{
			return;
		}
		try
		{
			StringBuilder stringBuilder = new StringBuilder();
			List<Diagnostics2.LogEntry> list;
			Monitor.Enter(list = this.entries);
			try
			{
				// Example: with 5 entries, 3 of them already written by a Flush, writtenCount is
				// 3, so only entries 3 and 4 are appended.
				for (int i = this.writtenCount; i < this.entries.Count; i++)
				{
					stringBuilder.AppendLine(Diagnostics2.FormatEntry(this.entries[i]));
				}
				this.writtenCount = this.entries.Count;
			}
			finally
			{
				Monitor.Exit(list);
			}
			// The text is built under the entries lock but appended under fileLock, so new entries
			// can be added while the file is written.
			Monitor.Enter(this.fileLock);
			try
			{
				File.AppendAllText(Diagnostics2.LogFilePath, stringBuilder.ToString());
			}
			finally
			{
				Monitor.Exit(this.fileLock);
			}
		}
		catch
		{
		}
	}

	private void AddEntry(int level, string message)
	{
		// WorkerCount acts as the threshold here: at 1, level-1 (Warning) entries are dropped; at
		// 2, only levels 2 and 3 pass, so Info and Warning are both dropped.
		int logLevel = AppSettings.Instance.WorkerCount;
		if (logLevel == 1 && level == 1)
		{
			return;
		}
		if (AppSettings.Instance.WorkerCount == 2 && level != 2 && level != 3)
		{
			return;
		}
		List<Diagnostics2.LogEntry> list;
		Monitor.Enter(list = this.entries);
		try
		{
			this.entries.Add(new Diagnostics2.LogEntry(level, message));
		}
		finally
		{
			Monitor.Exit(list);
		}
	}

	public void Flush()
	{
		// Those who listen through EntriesFlushed are handed the queued entries at once, as the worker hands them on.
		if (this.handOnAtFlush)
		{
			lock (this.entries) { this.logEntriesAdded(this.entries.ToArray()); this.WriteToFile(); this.entries.Clear(); this.writtenCount = 0; }
			return;
		}
		// Without EntriesFlushed handlers, only unwritten entries are appended; they stay in the
		// list and still reach LogEntriesAdded handlers at the next worker pass.
		this.WriteToFile();
	}

	public static string LevelName(int level)
	{
		switch (level)
		{
		case 1:
		{
			return StringTable2.a(13092);
		}
		case 0:
		{
			return StringTable2.a(13094);
		}
		case 2:
		{
			return StringTable2.a(13144);
		}
		case 3:
		{
			return StringTable2.a(13146);
		}
		}
		return StringTable2.a(13148);
	}

	public static string FormatEntry(Diagnostics2.LogEntry entry)
	{
		// The date and time are taken when the entry is formatted, not when it was added.
		return string.Format(StringTable2.a(13150), new object[]
		{
			Diagnostics2.LevelName(entry.Level),
			DateTime.Now.ToShortDateString(),
			DateTime.Now.Hour,
			DateTime.Now.Minute,
			DateTime.Now.Second,
			entry.Message
		});
	}

	public static void OpenLogFile()
	{
		// Passes the log file path, put through a format string, when the file exists, and
		// otherwise the log directory, to the process started below.
		string text = File.Exists(Diagnostics2.LogFilePath) ? string.Format(StringTable2.a(13171), Diagnostics2.LogFilePath) : Diagnostics2.LogDirectory;
		Process.Start(StringTable2.a(14824), text);
	}

	public string ReadLog()
	{
		// Only the last 16384 bytes are returned: for a 20000-byte file the stream seeks to byte
		// 3616 and reads to the end, so the text may start mid-line.
		byte[] array = new byte[16384];
		byte[] array2 = array;
		int count = 0;
		object obj;
		Monitor.Enter(obj = this.fileLock);
		try
		{
			FileStream fileStream = File.Open(Diagnostics2.LogFilePath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);
			try
			{
				if (fileStream.Length > (long)array2.Length)
				{
					fileStream.Seek((long)(-1 * array2.Length), SeekOrigin.End);
				}
				count = fileStream.Read(array2, 0, array2.Length);
				fileStream.Close();
			}
			finally
			{
				if (fileStream != null)
				{
					((IDisposable)fileStream).Dispose();
				}
			}
		}
		finally
		{
			Monitor.Exit(obj);
		}
		return new UTF8Encoding().GetString(array2, 0, count);
	}

	public void Info(string message)
	{
		this.AddEntry(0, message);
	}

	public void Error(string message)
	{
		// Unlike Info and Warning, Error does not go through AddEntry, so the threshold never
		// filters it.
		List<Diagnostics2.LogEntry> list;
		Monitor.Enter(list = this.entries);
		try
		{
			this.entries.Add(new Diagnostics2.LogEntry(2, message));
		}
		finally
		{
			Monitor.Exit(list);
		}
	}

	public void Fatal(string message)
	{
		// Outside an interactive session, for example when running as a service, the message also
		// goes to EventLogWriter.
		if (!Environment.UserInteractive)
		{
			EventLogWriter.WriteEvent(message);
		}
		List<Diagnostics2.LogEntry> list;
		Monitor.Enter(list = this.entries);
		try
		{
			this.entries.Add(new Diagnostics2.LogEntry(3, message));
		}
		finally
		{
			Monitor.Exit(list);
		}
	}

	public void Warning(string message)
	{
		this.AddEntry(1, message);
	}

	public void InfoWithArg(string format, string arg)
	{
		this.Info(string.Format(format, arg));
	}

	public void InfoWithArgs(string format, string arg1, string arg2)
	{
		this.Info(string.Format(format, arg1, arg2));
	}

	public void InfoWithNumber(string format, int number)
	{
		this.Info(string.Format(format, number));
	}

	public void ErrorReporter(string message)
	{
	}

	#region Names the other parts call the logger by
	public static Diagnostics2 ErrorLogger { get { return Diagnostics2.Instance; } }
	public static Diagnostics2 ErrorLog { get { return Diagnostics2.Instance; } }
	public static Diagnostics2 Logger { get { return Diagnostics2.Instance; } }
	public static string a { get { return Diagnostics2.LogDirectory; } }
	public static string f(Diagnostics2.LogEntry entry) { return Diagnostics2.FormatEntry(entry); }
	public static void g() { Diagnostics2.OpenLogFile(); }

	public event Diagnostics2.ConsoleLine EntriesFlushed
	{
		// Subscribing here also switches Flush to hand the entries on at once.
		add { this.LogEntriesAdded += value; this.handOnAtFlush = true; }
		remove { this.LogEntriesAdded -= value; }
	}

	public string h() { return this.ReadLog(); }
	public string ReadTail() { return this.ReadLog(); }
	public void i(string message) { this.Info(message); }
	public void j(string message) { this.Error(message); }
	public void k(string message) { this.Fatal(message); }
	public void m(string format, string arg) { this.InfoWithArg(format, arg); }
	public void p(string message) { this.ErrorReporter(message); }
	public void Ignore(string message) { this.ErrorReporter(message); }
	/// <summary>
	/// DebugLog and Write add level-2 entries through Error, so the threshold never drops them.
	/// </summary>
	public void DebugLog(string message) { this.Error(message); }
	public void Write(string message) { this.Error(message); }
	public void InfoWithInt(string format, int number) { this.InfoWithNumber(format, number); }
	public void InfoWithTwoArgs(string format, string arg1, string arg2) { this.InfoWithArgs(format, arg1, arg2); }

	/// <summary>
	/// The levels of LogEntry.Level: 0 information, 1 debug, 2 warning (Error), 3 error (Fatal).
	/// </summary>
	public enum LogLevel
	{
		Info = 0,
		Debug = 1,
		Warning = 2,
		Error = 3
	}
	#endregion

	/// <summary>
	/// One queued message; Info, Warning, Error and Fatal add it with Level 0, 1, 2 and 3.
	/// </summary>
	public class LogEntry
	{
		public int Level;

		public string Message;

		// The name another part calls the level by.
		public int a { get { return this.Level; } }

		public LogEntry(int level, string message)
		{
			this.Level = level;
			this.Message = message;
		}
	}

	/// <summary>
	/// Handlers get an array copied under the entries lock, so later additions and the Clear that
	/// follows do not change it.
	/// </summary>
	public delegate void ConsoleLine(Diagnostics2.LogEntry[] LogEntries);
}
