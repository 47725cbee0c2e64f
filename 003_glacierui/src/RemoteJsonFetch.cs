/*
 * Fetches one item's JSON description by id and replaces the item context with the parsed result.
 * Execute goes ahead only after the base check passes and no stop is pending, then issues the
 * request and logs the new item's s value.
 */
using System.IO;
using System.Net;
using Jayrock.Json;
using Jayrock.Json.Conversion;

public class RemoteJsonFetch : RequestTask
{
	protected override void AssignStatus()
	{
		this.Status = string.Format(StringTable.a(46728), this.Context.s, Catalog3.Catalog.e(config.a));
	}

	public ItemInfo Context = new ItemInfo();

	public RemoteJsonFetch(TaskContext context, string itemId) : base(context)
	{
		this.Context.s = itemId;
		this.AssignStatus();
	}

	public override bool Execute()
	{
		if (!base.Execute())
		{
			return false;
		}
		// A pending stop returns true rather than false, so the task counts as finished without
		// fetching.
		if (this.isStopping)
		{
			return true;
		}

		this.LogStatus();
		using (WebResponse webResponse = this.GetRequest(StringTable.a(15269), StringTable.a(46759) + this.Context.s).GetResponse())
		{
			using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream()))
			{
				JsonObject jsonObject = (JsonObject)JsonConvert.Import(streamReader.ReadToEnd());
				this.Context = ItemInfo.a(jsonObject);
				streamReader.Close();
				streamReader.Dispose();
			}
			webResponse.Close();
		}
		this.SetStatusAndLogInfo(string.Format(StringTable.a(46937), this.Context.s));
		return true;
	}
}
