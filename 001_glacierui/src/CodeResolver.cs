using System.IO;
using System.Net;

/// <summary>
/// Reads the description the service keeps for a vault; it comes back as the response's body. A
/// vault without one ends the job with the service's error code. Removing it (DeleteRequest) is
/// the same request with another method.
/// </summary>
public class CodeResolver : DownloadJob
{
	public string Description;

	private readonly string method;

	public CodeResolver(TextPair vault) : this(vault, StringTable.a(23508))
	{
	}

	protected CodeResolver(TextPair vault, string method) : base(vault)
	{
		this.method = method;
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
		using (WebResponse response = GetRequest(this.method, SaveRequest.Path).GetResponse())
		using (StreamReader reader = new StreamReader(response.GetResponseStream()))
		{
			this.Description = reader.ReadToEnd();
		}
		return true;
	}
}
