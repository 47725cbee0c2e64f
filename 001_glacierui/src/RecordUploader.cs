using System;

public class RecordUploader : DownloadJob
{
	protected override void AssignStatus()
	{
		Status = String.Format(StringTable.a(49819), items.Length, cj.SecondValue, global::ProxyStore.Selected.e(this.cj.FirstValue));
	}
	private KeyValueItem[] items = new KeyValueItem[0];
	public RecordUploader(TextPair target, KeyValueItem[] records):base(target)
	{
		// The caller's array is held by reference, not copied, so later changes to it show up in
		// the upload.
		this.items = records;
		AssignStatus();
		this.o(StringTable.a(49912), StringTable.a(49862));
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
		// An empty batch succeeds without sending any request.
		if (items.Length == 0)
		{
			return true;
		}
		x();
		body = PairJson.ToJsonObject(items);
		fo_ = this.h(body);
		request = GetRequest(StringTable.a(49866), StringTable.a(49828));
		// ContentLength must be set before GetRequestStream opens the body stream, because
		// HttpWebRequest refuses it afterwards.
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
		this.y(String.Format(StringTable.a(49871), items.Length, cj.SecondValue, global::ProxyStore.Selected.e(this.cj.FirstValue)));
		return true;
	}
}
