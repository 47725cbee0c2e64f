using System;
using System.Web.Script.Serialization;

/// <summary>
/// Starts an archive job for a cached file, or again from an existing descriptor.
/// </summary>
public class ResumeTask : SendRequestTask
{
	protected override void AssignStatus()
	{
		string label;

		// The range end shown is inclusive: start + count - 1.
		if (Record2.HasRange)
			label = string.Format(StringResources.GetString(63242), PageDescriptor.KindToString(Record2.Kind), Record2.Start, Record2.Start + Record2.Count - 1L);
		else
			label = PageDescriptor.KindToString(Record2.Kind);
		Status = string.Format(StringResources.GetString(63952), new object[] { label, Config.b, Record2.Meta.d, Maintenance.PathHelper.e(Config.a), KindNames.ToText(Record2.Status).ToLower() });
	}

	public ResumeTask(AppContext context, CacheStore store, string path, Availability availability) : base(context)
	{
		this.Record2.Kind = ContentKind.Archive;

		string fullPath = FileSystemUtil.CombinePaths(path, store.cuy.bn_);
		this.Record2.Meta = new MetaBlock(fullPath, store.cuy);
		this.Record2.Status = availability;

		this.Record2.cur = store.bm_;
		// TimeoutTicks follows the size being retrieved.
		this.TimeoutTicks = store.e;

		AssignStatus();
	}

	public ResumeTask(AppContext context, PageDescriptor descriptor) : base(context)
	{
		this.Record2 = descriptor;
		// Uses the range count when a range is set, otherwise the full length.
		this.TimeoutTicks = Record2.HasRange ? descriptor.Count : descriptor.Length;

		AssignStatus();
	}
}
