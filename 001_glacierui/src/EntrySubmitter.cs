using System;

public abstract class EntrySubmitter : DownloadJob
{
	public DataRecord Entry = new DataRecord();
	public EntrySubmitter(TextPair target):base(target)
	{
	}
	public override bool Do()
	{
		string body;
		System.Net.HttpWebRequest request;
		if (!base.Do())
		{
			return false;
		}
		if (this.cv)
		{
			return true;
		}
		x();
		body = this.Entry.ToJson();
		fo_ = this.h(body);
		request = GetRequest(StringTable.a(49866), StringTable.a(49583));
		request.ContentLength = body.Length;
		// ASCII writes one byte per character, so body.Length above matches the bytes sent.
		using (var writer = new System.IO.StreamWriter(request.GetRequestStream(), System.Text.Encoding.ASCII))
		{
			writer.Write(body);
			writer.Close();
			writer.Dispose();
		}
		var response = request.GetResponse();
		try
		{
			// The new entry's Host comes from a response header, and a missing header leaves it
			// null.
			this.Entry.Host = response.Headers[StringTable.a(49156)];
			response.Close();
		}
		finally
		{
			if (response != null)
			{
				((System.IDisposable)response).Dispose();
			}
		}
		this.y(String.Format(StringTable.a(49169), DataRecord.CategoryToText(Entry.Category), cj.SecondValue, this.Entry.Payload.d, global::ProxyStore.Selected.e(this.cj.FirstValue)));
		return true;
	}
}
