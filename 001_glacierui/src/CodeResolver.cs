using System.IO;
using System.Net;

/// <summary>
/// Reads the description the service keeps for a vault; it comes back as the response's body. A
/// vault without one ends the job with the service's error code. Storing it (SaveRequest) and
/// removing it (DeleteRequest) are the same request with another method, storing with the text as
/// its body.
/// </summary>
public class CodeResolver : DownloadJob
{
	public string Description;

	private readonly string method;

	private readonly string body;

	public CodeResolver(TextPair vault) : this(vault, StringTable.a(23508), null)
	{
	}

	protected CodeResolver(TextPair vault, string method, string body) : base(vault)
	{
		this.method = method;
		this.body = body;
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
		if (this.body != null)
		{
			fo_ = this.h(this.body);
		}
		HttpWebRequest request = GetRequest(this.method, SaveRequest.Path);
		if (this.body != null)
		{
			// Set before the body stream opens, which refuses it afterwards.
			request.ContentLength = System.Text.Encoding.UTF8.GetByteCount(this.body);
			using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
			{
				writer.Write(this.body);
			}
		}
		using (WebResponse response = request.GetResponse())
		using (StreamReader reader = new StreamReader(response.GetResponseStream()))
		{
			this.Description = reader.ReadToEnd();
		}
		return true;
	}
}
