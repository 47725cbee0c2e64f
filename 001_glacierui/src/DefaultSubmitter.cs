using System;

public class DefaultSubmitter : EntrySubmitter
{
	protected override void AssignStatus()
	{
		Status = String.Format(StringTable.a(49219), DataRecord.CategoryToText(this.Entry.Category), cj.SecondValue, global::ProxyStore.Selected.e(this.cj.FirstValue));
	}
	public DefaultSubmitter(TextPair target):base(target)
	{
		// Category is set first because AssignStatus formats it into the status.
		this.Entry.Category = TransferState.Active;
		AssignStatus();
	}
}
