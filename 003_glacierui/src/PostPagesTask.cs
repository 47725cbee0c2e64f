using System;
using System.Net;
using System.Web.Script.Serialization;

/// <summary>
/// Sends all pairs in one request as a single JSON object. An empty array or a stop request ends
/// the task with success and nothing is sent.
/// </summary>
public class PostPagesTask : ApiRequest
{
	protected override void AssignStatus()
	{
		Status = string.Format(StringResources.GetString(63022), pairs.Length, Config.b, Maintenance.PathHelper.e(Config.a));
	}

	private StringPair[] pairs = new StringPair[0];

	public PostPagesTask(AppContext context, StringPair[] items) : base(context)
	{
		pairs = items;
		AssignStatus();
		SetParameter(StringResources.GetString(62989), StringResources.GetString(63091));
	}

	public override bool Do()
	{
		if (!base.Do()) return false;
		if (StopRequested) return true;
		if (pairs.Length == 0) return true;

		LogStatus();

		string body = PairJson.ToJsonObject(pairs);

		// BodyHash is set before GetRequest is called. Keep that order, and keep the hashed string
		// identical to the one written below.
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

		SetStatusInfo(string.Format(StringResources.GetString(63098), pairs.Length, Config.b, Maintenance.PathHelper.e(Config.a)));

		return true;
	}
}
