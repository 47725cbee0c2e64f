using System;

public class RecordSubmitter : DownloadJob
{
	protected override void AssignStatus()
	{
		Status = String.Format(StringTable.a(49720), items.Length, cj.SecondValue, global::ProxyStore.Selected.e(this.cj.FirstValue));
	}
	private KeyValueItem[] items = new KeyValueItem[0];
	/// <summary>
	/// This is the same flow as RecordUploader, but the records go out as a JSON array and a
	/// different second value is passed to o.
	/// </summary>
	public RecordSubmitter(TextPair target, KeyValueItem[] records):base(target)
	{
		this.items = records;
		AssignStatus();
		this.o(StringTable.a(49912), StringTable.a(49689));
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
		// With nothing to send, no request is made and the job still reports success.
		if (items.Length == 0)
		{
			return true;
		}
		x();
		body = PairJson.ToJsonArray(items);
		fo_ = this.h(body);
		request = GetRequest(StringTable.a(49866), StringTable.a(49828));
		// This must precede GetRequestStream, because HttpWebRequest rejects ContentLength once
		// the stream is open.
		request.ContentLength = System.Text.Encoding.UTF8.GetByteCount(body);
		using (var writer = new System.IO.StreamWriter(request.GetRequestStream()))
		{
			writer.Write(body);
			writer.Close();
			writer.Dispose();
		}
		var response = request.GetResponse();
		try
		{
			response.Close();
		}
		finally
		{
			if (response != null)
			{
				((System.IDisposable)response).Dispose();
			}
		}
		this.y(String.Format(StringTable.a(49760), items.Length, cj.SecondValue, global::ProxyStore.Selected.e(this.cj.FirstValue)));
		return true;
	}
}
