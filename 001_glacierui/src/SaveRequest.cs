using System.IO;
using System.Net;

/// <summary>
/// Stores a vault's description: the text goes as the request's body.
/// </summary>
public class SaveRequest : DownloadJob
{
	/// <summary>
	/// The description's place below the vault's own path. No part holds the requests' own
	/// (hidden) text for it.
	/// </summary>
	public static readonly string Path = "access-policy";

	private readonly string description;

	public SaveRequest(TextPair vault, string description) : base(vault)
	{
		this.description = description;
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
		fo_ = this.h(this.description);
		HttpWebRequest request = GetRequest(StringTable.a(50668), SaveRequest.Path);
		// Set before the body stream opens, which refuses it afterwards.
		request.ContentLength = this.description.Length;
		using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
		{
			writer.Write(this.description);
		}
		using (WebResponse response = request.GetResponse())
		{
			response.Close();
		}
		return true;
	}
}
