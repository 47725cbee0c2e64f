/*
 * Uploads an item's serialized form and stores the identifier the server returns in a response
 * header. Execute serializes Context, hashes it into Nonce, writes it as ASCII and reads the
 * header into Context.s, while derived classes fill Context and set the status.
 */
using System.IO;
using System.Net;
using System.Text;

public abstract class RemoteUploadBase : RequestTask
{
	public ItemInfo Context = new ItemInfo();

	public RemoteUploadBase(TaskContext context) : base(context)
	{
	}

	public override bool Execute()
	{
		if (!base.Execute())
		{
			return false;
		}
		if (this.isStopping)
		{
			return true;
		}

		this.LogStatus();
		string text = this.Context.b();
		this.Nonce = this.HashString(text);
		HttpWebRequest httpWebRequest = this.GetRequest(StringTable.a(47457), StringTable.a(47492));
		// The character count equals the byte count here only because the body is written as
		// ASCII.
		httpWebRequest.ContentLength = (long)text.Length;
		using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream(), Encoding.ASCII))
		{
			streamWriter.Write(text);
			streamWriter.Close();
			streamWriter.Dispose();
		}
		using (WebResponse response = httpWebRequest.GetResponse())
		{
			this.Context.s = response.Headers[StringTable.a(46974)];
			response.Close();
		}
		this.SetStatusAndLogInfo(string.Format(StringTable.a(46953), new object[]
		{
			ItemInfo.c(this.Context.j),
			config.b,
			this.Context.k.Label,
			Catalog3.Catalog.e(config.a)
		}));
		return true;
	}
}
