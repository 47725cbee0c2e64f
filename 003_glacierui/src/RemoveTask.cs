/// <summary>
/// Deletes a vault. The service refuses a vault that still holds archives; that answer is the
/// error the caller looks for.
/// </summary>
public class RemoveTask : VaultLookupJob
{
	public RemoveTask(TaskContext context) : base(context, StringTable.a(50546))
	{
	}
}
