/*
 * Downloads the output of the item's job into a Catalog that is exposed through Document. Execute
 * sends a request for the job ID and streams the response into a temporary file. It then moves
 * that file to the credentials-specific path and parses the file from disk. Execute returns false
 * when the base setup fails, and returns true early when a stop has been requested.
 */
using System.IO;
using System.Net;

public class FetchTask : CancelableRequest
{
	private Catalog catalog = new Catalog();

	public Catalog Document => catalog;

	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(46993), config.Label, config.Key);
	}

	public FetchTask(TaskContext taskContext, ItemInfo item)
		: base(taskContext)
	{
		context = item;
		// ByteLimit is set from the item's OutputSize before AssignStatus builds the status text.
		ByteLimit = context.OutputSize;
		AssignStatus();
	}

	public override bool Execute()
	{
		if (!base.Execute())
		{
			return false;
		}
		if (isStopping)
		{
			return true;
		}
		LogStatus();
		WebResponse webResponse = GetRequest(StringTable.Get(15269), StringTable.Get(46759) + context.JobId + StringTable.Get(47011)).GetResponse();
		using (webResponse)
		{
			string path = EntryFactory.GetPath(CredentialsLabel, config);
			// Writing to a temporary name and then moving means the final path is replaced only
			// after CopyStream finishes; if the copy throws, the move is never reached.
			string tempPath = path + StringTable.Get(46171);
			using (ClockUtil input = new ClockUtil(webResponse.GetResponseStream(), BufferSize))
			{
				using (FileStream fileStream = FileSystemHelper.OpenForWrite(tempPath))
				{
					CopyStream(input, fileStream, true);
					fileStream.Close();
					fileStream.Dispose();
				}
				input.Close();
				input.Dispose();
			}
			FileSystemHelper.MoveFile(tempPath, path);
			using (FileStream stream = FileSystemHelper.OpenForRead(path))
			{
				using (StreamReader reader = new StreamReader(stream))
				{
					// The catalog is parsed from the moved file on disk, replacing the empty one
					// created at construction; if Load throws, Document keeps its previous value.
					catalog = Catalog.Load(reader);
					reader.Close();
					reader.Dispose();
				}
				stream.Close();
				stream.Dispose();
			}
			webResponse.Close();
		}
		// The summary is logged only when no stop was requested during the download.
		if (!isStopping)
		{
			SetStatusAndLogInfo(string.Format(StringTable.Get(46174), catalog.LastModified.ToString(), config.Label, Catalog3.Catalog.FormatKey(config.Key)));
		}
		return true;
	}
}
