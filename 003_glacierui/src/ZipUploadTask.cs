/*
 * Uploads Body after checking its size and computing a tree hash and a SHA-256, both read from
 * ResumeOffset over ByteLimit bytes and sent as headers. Without a label it also reads two
 * response headers back into stateInfo. isStopping is checked between stages, and stopping returns
 * true rather than failure.
 */
using Ionic.Zip;
using Ionic.Zlib;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Management;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public abstract class ZipUploadTask:ZipSaveTask
{
	protected long ResumeOffset;
	public ZipUploadTask(TaskContext context,string sourcePath):base(context,sourcePath)
	{
	}
	public override bool Execute()
	{
		string text="";
		string fileHash="";
		bool result=false;
		if(!base.Execute())return false;
		if(this.isStopping)return true;
		// The limit is 0x100000000 (4,294,967,296 bytes); a file of exactly that size passes.
		if(this.ByteLimit>0x100000000)
		{
			this.RequestLabel=StringTable.a(45585);
			this.RequestTarget=StringTable.a(45001);
			this.SetStatusAndLogError(string.Format(StringTable.a(44943),this.DisplayName));
			return false;
		}
		// Empty files succeed without sending any request.
		if(0L==this.ByteLimit)
		{
			this.LogInfo(string.Format(StringTable.a(44157),this.DisplayName));
			return true;
		}
		// IsBusy covers only hashing and is cleared in finally, even when a hash error returns
		// false.
		this.IsBusy=true;
		try
		{
			try
			{
				// Each hash consumes its stream, so the file is reopened and repositioned to
				// ResumeOffset for each one.
				using(FileStream fileStream=FileSystemHelper.OpenForRead(this.Body))
				{
					fileStream.Position=ResumeOffset;
					text=HexConverter.ToHexString(ComputeTreeHash(fileStream,ByteLimit));
					fileStream.Close();
				}
				this.SetHeader(StringTable.a(44095),text);
				using(System.IO.FileStream fileStream2=FileSystemHelper.OpenForRead(this.Body))
				{
					fileStream2.Position=ResumeOffset;
					fileHash=HexConverter.ToHexString(ComputeSha256(fileStream2,ByteLimit));
					fileStream2.Close();
				}
				this.SetHeader(StringTable.a(44064),fileHash);
				this.Nonce=fileHash;
			}
			catch(Exception ex)
			{
				this.RequestLabel=StringTable.a(45727);
				this.RequestTarget=string.Format(StringTable.a(44235),this.Body,ex.ToString());
				this.LogError(this.RequestTarget);
				result=false;
				return result;
			}
		}
		finally
		{
			this.IsBusy=false;
		}
		if(this.isStopping)return true;
		// With a label, the label is appended to the request target.
		HttpWebRequest httpWebRequest=this.Options.HasLabel?this.GetRequest(StringTable.a(47739),StringTable.a(44183)+this.Options.Label):this.GetRequest(StringTable.a(47457),StringTable.a(44184));
		httpWebRequest.ContentLength=ByteLimit;
		// -1 means no timeout, for long uploads.
		httpWebRequest.Timeout=-1;
		using(FileStream fileStream=FileSystemHelper.OpenForRead(this.Body))
		{
			fileStream.Position=ResumeOffset;
			using(ClockUtil requestStream=new ClockUtil(httpWebRequest.GetRequestStream(),(long)this.BufferSize))
			{
				// Without a label, the whole file must be exactly ByteLimit long; a mismatch fails
				// before any bytes are copied.
				if(!this.Options.HasLabel&&fileStream.CanSeek&&fileStream.Length!=ByteLimit)
				{
					this.RequestLabel=StringTable.a(45585);
					this.RequestTarget=StringTable.a(44164);
					this.LogError(this.RequestTarget);
					result=false;
					return result;
				}
				this.CopyStream(fileStream,requestStream,true);
				requestStream.Close();
				requestStream.Dispose();
			}
			fileStream.Close();
			fileStream.Dispose();
		}
		if(this.isStopping)return true;
		using(WebResponse webResponse=httpWebRequest.GetResponse())
		{
			if(!this.Options.HasLabel)
			{
				this.stateInfo.Name=webResponse.Headers[StringTable.a(44354)];
				this.stateInfo.Location=webResponse.Headers[StringTable.a(44095)];
			}
			webResponse.Close();
		}
		return true;
	}
}
