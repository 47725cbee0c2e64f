using System;
using System.IO;
using System.Windows.Forms;
using Jayrock.Json.Conversion;
using System.Net;
using System.Text;

public class ItemUploadJob : AppInfo
{
	protected override void AssignStatus ()
	{
		Status = "Upload " + Parts.Length + " parts of " + Archive.SizeString + " to " + NameFormatter.Default.FriendlySizeString (Archive.Bytes);
	}

	Item []Parts = new Item[0];

	public ItemUploadJob (TaskContext Owner, Item []parts) : base (Owner)
	{
		Parts = parts;
		AssignStatus ();
		TaskStarted (StringTable2.Get (51569), StringTable2.Get (51563));
	}

	public override bool Do ()
	{
		// A false result from the base stops the job. Skip returns true, so the job counts as done
		// without posting.
		if (!base.Do ())
			return false;

		if (Skip)
			return true;

		// An empty parts list posts nothing and never calls TaskDone.
		if (Parts.Length > 0)
		{
			UpdateProgress ();

			// Parts go out as one JSON object here, but ItemSubmitJob sends them as an array.
			string data = JsonFormatter.BuildJsonObject (Parts);
			RequestText = GetFormBody (data);
			System.Net.HttpWebRequest http = GetRequest ("POST", "/multipart-parts");
			http.ContentLength = Encoding.UTF8.GetByteCount (data);

			using (System.IO.StreamWriter flush = new System.IO.StreamWriter (http.GetRequestStream ()))
			{
				flush.Write (data);
				flush.Close ();
				flush.Dispose ();
			}

			// The response body is not read. Opening and closing it only ends the exchange and
			// frees the connection.
			System.Net.WebResponse response = http.GetResponse ();
			using (response)
			{
				response.Close ();
			}
			TaskDone (Parts.Length + " parts of " + Archive.SizeString + " to " + NameFormatter.Default.FriendlySizeString (Archive.Bytes));
		}

		return true;
	}
}

public class ItemSubmitJob : AppInfo
{
	protected override void AssignStatus ()
	{
		Status = string.Format (StringTable2.Get (51633), Parts.Length, Archive.SizeString, NameFormatter.Default.FriendlySizeString (Archive.Bytes));
	}

	Item []Parts = new Item[0];

	public ItemSubmitJob (TaskContext Owner, Item []parts) : base (Owner)
	{
		Parts = parts;
		TaskStarted (StringTable2.Get (51569), StringTable2.Get (51666));
		AssignStatus ();
	}

	public override bool Do ()
	{
		if (!base.Do ())
			return false;

		if (Skip)
			return true;

		if (Parts.Length > 0)
		{
			UpdateProgress ();

			string data = JsonFormatter.BuildJsonArray (Parts);
			RequestText = GetFormBody (data);
			System.Net.HttpWebRequest http = GetRequest ("POST", "/multipart-parts");
			http.ContentLength = Encoding.UTF8.GetByteCount (data);

			using (System.IO.StreamWriter flush = new System.IO.StreamWriter (http.GetRequestStream ()))
			{
				flush.Write (data);
				flush.Close ();
				flush.Dispose ();
			}

			System.Net.WebResponse response = http.GetResponse ();
			using (response)
			{
				response.Close ();
			}
			TaskDone (string.Format (StringTable2.Get (51657), Parts.Length, Archive.SizeString, NameFormatter.Default.FriendlySizeString (Archive.Bytes)));
		}

		return true;
	}
}

public abstract class UploadJobBase : AppInfo
{
	public ItemRecord Progress = new ItemRecord ();
	public UploadJobBase (TaskContext Owner) : base (Owner)
	{
	}

	public override bool Do ()
	{
		if (!base.Do ())
			return false;

		if (Skip)
			return true;

		UpdateProgress ();
		string data = Progress.Serialize ();
		RequestText = GetFormBody (data);
		System.Net.HttpWebRequest http = GetRequest ("POST", "/meta");
		http.ContentLength = data.Length;
		// ASCII writes one byte per character, so data.Length matches the byte count sent in
		// ContentLength.
		using (StreamWriter output = new StreamWriter (http.GetRequestStream (), Encoding.ASCII))
		{
			output.Write (data);
			output.Close ();
			output.Dispose ();
		}

		System.Net.WebResponse response = http.GetResponse ();
		using (response)
		{
			// Read the request id before closing the response; the header lookup ignores case. It
			// stays on Progress for later use.
			Progress.RequestId = response.Headers ["x-amzn-requestid"];
			response.Close ();
		}
		TaskDone (ItemRecord.GetTaskName (Progress.Type) +  " of " + Archive.SizeString + ", " + Progress.Target.Name + ", " + NameFormatter.Default.FriendlySizeString (Archive.Bytes));
		return true;
	}
}

public class ScheduledUploadJob : TimedJob
{
	/// <summary>
	/// The base constructor runs first, so Offset and Bytes are set only after it. AssignStatus is
	/// called last so the status uses them. For example, offset 1048576 and bytes 524288 cover
	/// bytes 1048576 through 1572863.
	/// </summary>
	public ScheduledUploadJob (TaskContext Owner, FileEntry file, string key, DateTime time, long offset, long bytes) : base (Owner, file, key, time)
	{
		Progress.Offset = offset;
		Progress.Bytes = bytes;
		BytesTotal = bytes;
		AssignStatus ();
	}
}
