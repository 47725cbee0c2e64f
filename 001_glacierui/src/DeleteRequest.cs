using System.Net;

/// <summary>
/// Removes a vault's description.
/// </summary>
public class DeleteRequest : DownloadJob
{
	public DeleteRequest(TextPair vault) : base(vault)
	{
		AssignStatus();
	}

	protected override void AssignStatus()
	{
		Status = this.cj.b;
	}

	public override bool Do()
	{
		if (!base.Do())
		{
			return false;
		}
		if (this.cv)
		{
			return true;
		}
		this.x();
		using (WebResponse response = GetRequest(StringTable.a(50546), SaveRequest.Path).GetResponse())
		{
			response.Close();
		}
		return true;
	}
}
