using System;
using System.Net;
using System.Web.Script.Serialization;

/// <summary>
/// Starts a job from Record2. A response header value is stored in Record2.Description, which
/// lookups by description use.
/// </summary>
public abstract class SendRequestTask : ApiRequest
{
	public PageDescriptor Record2 = new PageDescriptor();

	public SendRequestTask(AppContext context) : base(context)
	{
	}

	public override bool Do()
	{
		if (!base.Do()) return false;
		if (StopRequested) return true;

		LogStatus();

		string body = null;
		HttpWebRequest request;

		body = Record2.ToJson();
		BodyHash = base.ComputeSha256Hex(body);

		request = GetRequest(StringResources.GetString(63103), StringResources.GetString(63450));
		request.ContentLength = body.Length;
		// The hash, the length and the written text all come from the same body string.
		using (System.IO.StreamWriter writer = new System.IO.StreamWriter(request.GetRequestStream(), System.Text.Encoding.ASCII))
		{
			writer.Write(body);
			writer.Close();
		}

		WebResponse response = request.GetResponse();
		using (response)
		{
			Record2.Description = response.Headers[StringResources.GetString(63921)];
			response.Close();
		}

		SetStatusInfo(string.Format(StringResources.GetString(63908), PageDescriptor.KindToString(Record2.Kind), Config.b, Record2.Meta.d, Maintenance.PathHelper.e(Config.a)));
		return true;
	}
}
