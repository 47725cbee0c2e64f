using System;
using System.Net;
using System.Web.Script.Serialization;
using System.Collections.Generic;

/// <summary>
/// Lists all entries. Each response may carry a continuation marker, and paging stops when no
/// marker comes back or a stop is requested.
/// </summary>
public class FetchEntriesTask : ApiRequest
{
	protected override void AssignStatus()
	{
		Status = string.Format(StringResources.GetString(63480), Config.b, Maintenance.PathHelper.e(Config.a));
	}

	private System.Collections.Generic.List<PageDescriptor> entries;

	/// <summary>
	/// Returns a copy. Before Do has run, entries is null and this getter throws.
	/// </summary>
	public PageDescriptor[] Entries
	{
		get
		{
			return entries.ToArray();
		}
	}

	public FetchEntriesTask(AppContext context) : base(context)
	{
		AssignStatus();
	}

	public override bool Do()
	{
		if (!base.Do()) return false;
		if (StopRequested) return true;

		LogStatus();

		string marker = null;
		entries = new List<PageDescriptor>();

		do
		{
			// The first request goes out without a marker. Later requests send the marker read
			// from the previous page.
			if (!string.IsNullOrEmpty(marker)) SetParameter(StringResources.GetString(61953), marker);

			HttpWebRequest request = GetRequest(StringResources.GetString(29953), StringResources.GetString(63450));
			WebResponse response = request.GetResponse();
			using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream()))
			{
				string text = reader.ReadToEnd();

				Dictionary<string, object> data = new JavaScriptSerializer().DeserializeObject(text) as Dictionary<string, object>;
				// A missing or null list adds nothing, and paging still continues if a marker is
				// present.
				if (data.ContainsKey(StringResources.GetString(63429)))
				{
					if (data[StringResources.GetString(63429)] != null)
					{
						object[] items = data[StringResources.GetString(63429)] as object[];
						for (int index = 0; index < items.Length; index++)
						{
							object item = items[index];
							entries.Add(PageDescriptor.FromDictionary(item));
						}
					}
				}
				// A missing, null or empty marker ends the loop.
				if (data.ContainsKey(StringResources.GetString(62064)))
				{
					if (data[StringResources.GetString(62064)] != null)
					{
						marker = data[StringResources.GetString(62064)].ToString();
					}
					else marker = null;
				}
				else marker = null;

				reader.Close();
			}

			response.Close();

		}
		while (!string.IsNullOrEmpty(marker) && !StopRequested);

		SetStatusInfo(string.Format(StringResources.GetString(63437), entries.Count, Config.b, Maintenance.PathHelper.e(Config.a)));
		return true;
	}

}
