/*
 * Tracks the byte ranges of one file whose parts are stored as separate chunk files, each with a
 * Complete flag, and saves that list as XML at StatePath after every Attach and MarkComplete. The
 * constructor reloads a saved list, so ranges and their flags carry over to a new instance for the
 * same path. Every read or change of the segment list happens under syncRoot. Chunks hands out a
 * copy, so callers can iterate while other threads attach or mark ranges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;

public class SegmentedFile
{
	public long TotalLength
	{
		get
		{
			return this.totalLength;
		}
	}

	private string StatePath
	{
		get
		{
			return this.basePath + StringResources.GetString(65303);
		}
	}

	public SegmentedFile.Segment[] Chunks
	{
		get
		{
			object obj;
			Monitor.Enter(obj = this.syncRoot);
			SegmentedFile.Segment[] result;
			try
			{
				result = this.segments.ToArray();
			}
			finally
			{
				Monitor.Exit(obj);
			}
			return result;
		}
	}

	public DownloadTask2[] Jobs
	{
		get
		{
			return this.jobs.ToArray();
		}
	}

	public SegmentedFile(string path, long totalLength)
	{
		// A null or empty path throws. A state file that fails to load is instead reported to
		// Logger.Logger.j, and any segments read before the failure are kept.
		if (string.IsNullOrEmpty(path))
		{
			throw new ArgumentNullException(StringResources.GetString(65298));
		}
		this.basePath = path;
		this.totalLength = totalLength;
		try
		{
			if (FileSystemUtil.FileExists(this.StatePath))
			{
				this.LoadState();
			}
		}
		catch (Exception ex)
		{
			Logger.Logger.j(StringResources.GetString(65378) + ex.ToString());
		}
	}

	public static string PathForRange(PageDescriptor descriptor)
	{
		return SegmentedFile.BuildSegmentPath(descriptor.Meta.bq_, descriptor.Start, descriptor.Count);
	}

	public static string BuildSegmentPath(string path, long start, long length)
	{
		// The range end is inclusive: start 0 and length 1048576 give 0 and 1048575 as the two
		// format arguments.
		return path + string.Format(StringResources.GetString(57529), start, start + length - 1L);
	}

	public string GetChunkPath(SegmentedFile.Segment segment)
	{
		return SegmentedFile.BuildSegmentPath(this.basePath, segment.Start, segment.Length);
	}

	/// <summary>
	/// True only when every segment is complete and their lengths add up to totalLength. With
	/// totalLength 10, complete segments (0,4) and (4,6) give true, while (0,4) alone gives false.
	/// </summary>
	public bool IsComplete
	{
		get
		{
			long sum = 0L;
			bool complete = true;
			object obj;
			Monitor.Enter(obj = this.syncRoot);
			try
			{
				foreach (SegmentedFile.Segment segment in this.segments)
				{
					complete &= segment.Complete;
					sum += segment.Length;
				}
			}
			finally
			{
				Monitor.Exit(obj);
			}
			return complete && this.totalLength == sum;
		}
	}

	public void Attach(DownloadTask2 job)
	{
		// Only a segment with exactly the same start and length counts as existing; in that case
		// neither the job nor a segment is added.
		SegmentedFile.Segment existing = this.FindSegment(job.Record.Start, job.Record.Count);
		if (existing != null)
		{
			return;
		}
		object obj;
		Monitor.Enter(obj = this.syncRoot);
		try
		{
			this.jobs.Add(job);
			this.segments.Add(new SegmentedFile.Segment(job.Record.Start, job.Record.Count));
		}
		finally
		{
			Monitor.Exit(obj);
		}
		this.SaveState();
	}

	public void MarkComplete(long start, long length)
	{
		// A range without an exact match is reported to Logger.Logger.j and left unmarked; a found
		// one is flagged and the whole list is saved.
		SegmentedFile.Segment segment = this.FindSegment(start, length);
		if (segment == null)
		{
			Logger.Logger.j(string.Format(StringResources.GetString(57515), start, length));
			return;
		}
		segment.Complete = true;
		this.SaveState();
	}

	public void DeleteChunks()
	{
		object obj;
		Monitor.Enter(obj = this.syncRoot);
		try
		{
			// Each chunk path, then the state path, goes to FileDeleter.a, and the list is emptied
			// so Chunks returns no segments afterwards.
			foreach (SegmentedFile.Segment segment in this.segments)
			{
				FileDeleter.a(this.GetChunkPath(segment));
			}
			this.segments.Clear();
			FileDeleter.a(this.StatePath);
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}

	private SegmentedFile.Segment FindSegment(long start, long length)
	{
		object obj;
		Monitor.Enter(obj = this.syncRoot);
		try
		{
			using (List<SegmentedFile.Segment>.Enumerator enumerator = this.segments.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					SegmentedFile.Segment segment = enumerator.Current;
					if (segment.Start == start && segment.Length == length)
					{
						return segment;
					}
				}
			}
		}
		finally
		{
			Monitor.Exit(obj);
		}
		return null;
	}

	private void LoadState()
	{
		object obj;
		Monitor.Enter(obj = this.syncRoot);
		try
		{
			XmlDocument xmlDocument = new XmlDocument();
			// With XmlResolver null, the load resolves no external resources named in the file.
			xmlDocument.XmlResolver = null;
			xmlDocument.Load(this.StatePath);
			IEnumerator enumerator = xmlDocument.DocumentElement.ChildNodes.GetEnumerator();
			try
			{
				// Each child of the root element becomes one Segment appended to the list. A
				// failure in FromXml leaves the earlier segments in place and propagates to the
				// constructor's catch.
				while (enumerator.MoveNext())
				{
					XmlNode node = (XmlNode)enumerator.Current;
					this.segments.Add(SegmentedFile.Segment.FromXml(node));
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}

	private void SaveState()
	{
		object obj;
		Monitor.Enter(obj = this.syncRoot);
		try
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(StringResources.GetString(31634));
			using (List<SegmentedFile.Segment>.Enumerator enumerator = this.segments.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					SegmentedFile.Segment segment = enumerator.Current;
					stringBuilder.Append(segment.Describe());
				}
			}
			stringBuilder.Append(StringResources.GetString(31646));
			string directory = FileSystemUtil.GetParentPath(this.StatePath);
			if (!FileSystemUtil.DirectoryExists(directory))
			{
				FileSystemUtil.CanCreateDirectory(directory);
			}
			using (FileStream fileStream = FileSystemUtil.OpenWriteStream(this.StatePath))
			{
				UTF8Encoding utf8Encoding = new UTF8Encoding();
				string s = stringBuilder.ToString();
				fileStream.Write(utf8Encoding.GetBytes(s), 0, utf8Encoding.GetByteCount(s));
				// Setting the length to the byte count cuts off any leftover bytes of a longer
				// earlier state in the same file.
				fileStream.SetLength((long)utf8Encoding.GetByteCount(s));
			}
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}

	private string basePath;

	private long totalLength;

	private object syncRoot = new object();

	private List<SegmentedFile.Segment> segments = new List<SegmentedFile.Segment>();

	private List<DownloadTask2> jobs = new List<DownloadTask2>();

	public class Segment
	{
		public Segment(long start, long length)
		{
			this.Start = start;
			this.Length = length;
		}

		private Segment()
		{
		}

		public string Describe()
		{
			StringBuilder stringBuilder = new StringBuilder();
			// The element names passed here are the same resource strings that FromXml looks up,
			// so the two have to change together.
			stringBuilder.AppendFormat(StringResources.GetString(30789), StringResources.GetString(31161));
			stringBuilder.AppendFormat(StringResources.GetString(30792), StringResources.GetString(31143), this.Start);
			stringBuilder.AppendFormat(StringResources.GetString(30792), StringResources.GetString(31141), this.Length);
			stringBuilder.AppendFormat(StringResources.GetString(30792), StringResources.GetString(31665), this.Complete);
			stringBuilder.AppendFormat(StringResources.GetString(30799), StringResources.GetString(31161));
			return stringBuilder.ToString();
		}

		/// <summary>
		/// A missing child element makes the indexer return null, so the InnerText access throws.
		/// Non-numeric or non-boolean text makes Parse throw.
		/// </summary>
		public static SegmentedFile.Segment FromXml(XmlNode node)
		{
			return new SegmentedFile.Segment
			{
				Start = long.Parse(node[StringResources.GetString(31143)].InnerText),
				Length = long.Parse(node[StringResources.GetString(31141)].InnerText),
				Complete = bool.Parse(node[StringResources.GetString(31665)].InnerText)
			};
		}

		public override string ToString()
		{
			return string.Format(StringResources.GetString(57569), this.Start, this.Length, this.Complete);
		}

		public long Start = -1L;

		public long Length = -1L;

		public bool Complete;
	}
}
