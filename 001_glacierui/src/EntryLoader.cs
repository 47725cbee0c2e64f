using System;

public class EntryLoader : DownloadJob
{
	protected override void AssignStatus()
	{
		Status = String.Format(StringTable.a(49398), Entry.Host, global::ProxyStore.Selected.e(this.cj.FirstValue));
	}
	public DataRecord Entry = new DataRecord();
	public EntryLoader(TextPair target, string host):base(target)
	{
		// Host must be set before AssignStatus, which formats it into the status.
		Entry.Host = host;
		AssignStatus();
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
		x();
		var response = GetRequest(StringTable.a(23508), StringTable.a(49375) + Entry.Host).GetResponse();
		try
		{
			var reader = new System.IO.StreamReader(response.GetResponseStream());
			try
			{
				var result = new System.Web.Script.Serialization.JavaScriptSerializer().DeserializeObject(reader.ReadToEnd());
				// Entry is replaced by the parsed record. The constructor's Host only shapes the
				// request path and the status.
				this.Entry = DataRecord.FromDictionary(result);
				reader.Close();
				reader.Dispose();
			}
			finally
			{
				if (reader != null)
				{
					reader.Dispose();
				}
			}
			response.Close();
		}
		finally
		{
			if (response != null)
			{
				((System.IDisposable)response).Dispose();
			}
		}
		this.y(String.Format(StringTable.a(49185), Entry.Host));
		return true;
	}
}
