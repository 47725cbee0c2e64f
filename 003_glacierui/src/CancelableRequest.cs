/// <summary>
/// Request base whose Cancel passes the item context's s value to TaskCleanup.c before the base
/// cancellation runs.
/// </summary>
public abstract class CancelableRequest : ThrottledFileHasher
{
	public ItemInfo Items
	{
		get
		{
			return this.context;
		}
	}

	public CancelableRequest(TaskContext taskContext) : base(taskContext)
	{
	}

	public override void Cancel()
	{
		TaskCleanup.c(this.Items.s);
		base.Cancel();
	}

	protected ItemInfo context;
}
