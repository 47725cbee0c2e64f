using System;

public class RangeTask : ResumeTask
{
	/// <summary>
	/// The status is rebuilt because the base constructor formatted it before the range was set.
	/// </summary>
	public RangeTask(AppContext context, CacheStore store, string path, long start, long count, Availability availability) : base(context, store, path, availability)
	{
		Record2.Start = start;
		Record2.Count = count;
		TimeoutTicks = count;
		AssignStatus();
	}
}
