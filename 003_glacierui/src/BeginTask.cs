using System;

/// <summary>
/// Starts an inventory job. Kind is set before AssignStatus, which reads it.
/// </summary>
public class BeginTask : SendRequestTask
{
	protected override void AssignStatus()
	{
		Status = string.Format(StringResources.GetString(63990), PageDescriptor.KindToString(Record2.Kind), Config.b, Maintenance.PathHelper.e(Config.a));
	}

	public BeginTask(AppContext context) : base(context)
	{
		Record2.Kind = ContentKind.Inventory;
		AssignStatus();
	}
}
