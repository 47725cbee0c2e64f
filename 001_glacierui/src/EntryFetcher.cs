using System;

public class EntryFetcher : DownloadJob
{
	private System.Collections.Generic.List<DataRecord> entries;
	/// <summary>
	/// Each read returns a new copy. The list stays null until Do has passed the cv check, so read
	/// this only afterwards.
	/// </summary>
	public DataRecord[] Entries
	{
		get { return this.entries.ToArray(); }
	}
	protected override void AssignStatus()
	{
		Status = String.Format(StringTable.a(49741), cj.SecondValue, global::ProxyStore.Selected.e(this.cj.FirstValue));
	}
	public EntryFetcher(TextPair target):base(target)
	{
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
		// Pages are fetched until a response carries no marker. The first request goes out without
		// one, and setting cv stops paging after the current page.
		string marker = null;
		this.entries = new System.Collections.Generic.List<DataRecord>();
		do
		{
			if (!String.IsNullOrEmpty(marker))
			{
				o(StringTable.a(50932), marker);
			}
			var response = GetRequest(StringTable.a(23508), StringTable.a(49583)).GetResponse();
			try
			{
				var reader = new System.IO.StreamReader(response.GetResponseStream());
				try
				{
					// The body must be a JSON object. Any other shape leaves result null, and
					// ContainsKey then throws.
					var result = new System.Web.Script.Serialization.JavaScriptSerializer().DeserializeObject(reader.ReadToEnd()) as System.Collections.Generic.Dictionary<string, object>;
					if (result.ContainsKey(StringTable.a(49584)))
					{
						// An item list that is present but null adds nothing for this page.
						if (result[StringTable.a(49584)] != null)
						{
							var items = result[StringTable.a(49584)] as object[];
							for (var index = 0; index < items.Length; index++)
							{
								entries.Add(DataRecord.FromDictionary(items[index]));
							}
						}
					}
					if (result.ContainsKey(StringTable.a(50885)) && result[StringTable.a(50885)] != null)
					{
						marker = result[StringTable.a(50885)].ToString();
					}
					else
					{
						marker = null;
					}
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
		} while(!String.IsNullOrEmpty(marker) && !cv);
		this.y(String.Format(StringTable.a(49592), entries.Count, cj.SecondValue, global::ProxyStore.Selected.e(this.cj.FirstValue)));
		return true;
	}
}
