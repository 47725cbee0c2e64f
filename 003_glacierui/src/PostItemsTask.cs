using System;
using System.Net;
using System.Web.Script.Serialization;

/// <summary>
/// Same flow as the page post, but the pairs are serialized as a JSON array, and the parameter is
/// set before the status is assigned.
/// </summary>
public class PostItemsTask : ApiRequest
{
	protected override void AssignStatus()
	{
		Status = string.Format(StringResources.GetString(63053), pairs.Length, Config.b, Maintenance.PathHelper.e(Config.a));
	}

	private StringPair[] pairs = new StringPair[0];

	public PostItemsTask(AppContext context, StringPair[] items) : base(context)
	{
		pairs = items;
		SetParameter(StringResources.GetString(62989), StringResources.GetString(63404));
		AssignStatus();
	}

	public override bool Do()
	{
		if (!base.Do()) return false;
		if (StopRequested) return true;
		if (pairs.Length == 0) return true;

		LogStatus();

		string body = PairJson.ToJsonArray(pairs);

		// Hash the exact string written below, and set it before GetRequest builds the request.
		BodyHash = base.ComputeSha256Hex(body);

		HttpWebRequest request = GetRequest(StringResources.GetString(63103), StringResources.GetString(63185));
		request.ContentLength = System.Text.Encoding.UTF8.GetByteCount(body);

		using (System.IO.StreamWriter writer = new System.IO.StreamWriter(request.GetRequestStream()))
		{
			writer.Write(body);
			writer.Close();
		}

		System.Net.WebResponse response = request.GetResponse();
		response.Close();

		SetStatusInfo(string.Format(StringResources.GetString(63381), pairs.Length, Config.b, Maintenance.PathHelper.e(Config.a)));

		return true;
	}
}
