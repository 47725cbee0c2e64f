/*
 * Narrows a ThrottledUpload to one byte range, setting start, length and ByteLimit.
 */
using System;

public class ProgressTask : ThrottledUpload
{
	public ProgressTask(TaskContext context, CatalogItem item, string path, DateTime time, long start, long length)
		: base(context, item, path, time)
	{
		Context.PartStart = start;
		Context.PartLength = length;
		ByteLimit = length;
		AssignStatus();
	}
}
