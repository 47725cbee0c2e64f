using System;
using System.Net;
using System.Web.Script.Serialization;

/// <summary>
/// Looks up one job by its Description and replaces Record with the parsed response.
/// </summary>
public class FetchEntryTask : ApiRequest
{
	protected override void AssignStatus()
	{
		Status = string.Format(StringResources.GetString(63491), Record.Description, Maintenance.PathHelper.e(Config.a));
	}

	public PageDescriptor Record = new PageDescriptor();

	public FetchEntryTask(AppContext context, string description) : base(context)
	{
		Record.Description = description;
		AssignStatus();
	}

	public override bool Do()
	{
		if (!base.Do()) return false;
		if (StopRequested) return true;

		LogStatus();

		HttpWebRequest request = GetRequest(StringResources.GetString(29953), StringResources.GetString(63594) + Record.Description);
		WebResponse response = request.GetResponse();
		using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream()))
		{
			string text = reader.ReadToEnd();

			// Record is replaced as a whole by what FromDictionary builds from the response.
			Record = PageDescriptor.FromDictionary(new JavaScriptSerializer().DeserializeObject(text));

			reader.Close();
		}
		response.Close();

		SetStatusInfo(string.Format(StringResources.GetString(63572), Record.Description));
		return true;
	}
}
