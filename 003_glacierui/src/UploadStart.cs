/// <summary>
/// Upload task that sets the context's j to 1 and builds its status before the shared upload runs.
/// </summary>
public class UploadStart : RemoteUploadBase
{
	protected override void AssignStatus()
	{
		this.Status = string.Format(StringTable.a(46907), ItemInfo.c(this.Context.j), config.b, Catalog3.Catalog.e(config.a));
	}

	public UploadStart(TaskContext context) : base(context)
	{
		this.Context.j = 1;
		this.AssignStatus();
	}
}
