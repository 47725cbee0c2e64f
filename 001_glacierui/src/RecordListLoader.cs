using System;

public class RecordListLoader : DownloadJob
{
	protected override void AssignStatus()
	{
		// The status text is built from cj and the selected proxy store, so cj must be set by the
		// base constructor before this runs.
		Status = String.Format(StringTable.a(50047), cj.SecondValue, global::ProxyStore.Selected.e(this.cj.FirstValue));
	}
	public KeyValueItem[] Records = new KeyValueItem[0];
	public RecordListLoader(TextPair target):base(target)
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
		// The request runs only while fy_ differs from StringTable.a(50011). Otherwise the summary
		// below reports Records as it stands, which starts empty, so its Length is 0.
		if (StringTable.a(50011) != fy_)
		{
			x();
			var response = GetRequest(StringTable.a(23508), StringTable.a(49828)).GetResponse();
			try
			{
				var stream = response.GetResponseStream();
				try
				{
					using (var reader = new System.IO.StreamReader(stream))
					{
						// The parsed pairs replace the whole array.
						this.Records = PairJson.FromJson(reader.ReadToEnd());
						reader.Close();
						reader.Dispose();
					}
					stream.Close();
					stream.Dispose();
				}
				finally
				{
					if (stream != null)
					{
						stream.Dispose();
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
		}
		this.y(string.Format(StringTable.a(49833), Records.Length, cj.SecondValue, global::ProxyStore.Selected.e(this.cj.FirstValue)));
		return true;
	}
}
