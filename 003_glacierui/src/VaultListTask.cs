using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;

/// <summary>
/// Lists the vaults of one region, a page at a time, until no continuation marker comes back or
/// a stop is requested. The context holds the region and no vault name.
/// </summary>
public class VaultListTask : RequestTask
{
	private readonly List<PageModel> vaults = new List<PageModel>();

	public VaultListTask(TaskContext region) : base(region)
	{
		AssignStatus();
	}

	public PageModel[] Vaults { get { return vaults.ToArray(); } }

	protected override void AssignStatus()
	{
		Status = Catalog3.Catalog.e(config.a);
	}

	public override bool Execute()
	{
		if (!base.Execute())
		{
			return false;
		}
		if (isStopping)
		{
			return true;
		}
		LogStatus();
		vaults.Clear();
		string marker = null;
		do
		{
			if (!string.IsNullOrEmpty(marker))
			{
				AddFormValue(Locale.CommonProgress_0C, marker);
			}
			using (WebResponse response = GetRequest(StringTable.Get(23508), Locale.Glacier_VaultList_0C).GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				Dictionary<string, object> page = new JavaScriptSerializer().DeserializeObject(reader.ReadToEnd()) as Dictionary<string, object>;
				object[] list = page.ContainsKey(Locale.VaultDownloader_RVC3_0C) ? page[Locale.VaultDownloader_RVC3_0C] as object[] : null;
				foreach (object vault in list ?? new object[0])
				{
					vaults.Add(PageModel.FromDictionary(config.a, vault));
				}
				marker = page.ContainsKey(Locale.VaultDownloader_RVC3_1C) && page[Locale.VaultDownloader_RVC3_1C] != null ? page[Locale.VaultDownloader_RVC3_1C].ToString() : null;
			}
		}
		while (!string.IsNullOrEmpty(marker) && !isStopping);
		SetStatusAndLogInfo(Status);
		return true;
	}
}
