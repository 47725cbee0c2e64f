using System.Net;

/// <summary>
/// Deletes a vault. The service refuses a vault that still holds archives; that answer is the
/// error the caller looks for.
/// </summary>
public class RemoveTask : RequestTask
{
	public RemoveTask(TaskContext context) : base(context)
	{
		AssignStatus();
	}

	protected override void AssignStatus()
	{
		Status = config.b;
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
		using (WebResponse response = GetRequest(StringTable.a(50546), string.Empty).GetResponse())
		{
			response.Close();
		}
		return true;
	}
}
