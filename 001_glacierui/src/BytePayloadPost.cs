using System.IO;
using System.Net;
using System.Text;

/// <summary>
/// Posts UTF-8 text to UiText.av and ignores the reply.
/// </summary>
public class BytePayloadPost : NullTargetOperation
{
    private byte[] payload;

    public BytePayloadPost(string text)
    {
        // Encoded once. ContentLength below is the byte count, not the character count: "é" is 2
        // bytes.
        this.payload = new UTF8Encoding().GetBytes(text);
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public override bool Do()
    {
        while (base.Do())
        {
            if (this.cv)
            {
                return true;
            }
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(UiText.av);
            httpWebRequest.Method = StringTable.a(49866);
            try
            {
                // A proxy error is ignored and the request keeps its default proxy.
                httpWebRequest.Proxy = ProxyFactory.CreateWebProxy();
            }
            catch
            {
            }
            // With buffering and chunking off, exactly ContentLength bytes must be written before
            // GetResponse.
            httpWebRequest.AllowWriteStreamBuffering = false;
            httpWebRequest.ContentLength = (long)this.payload.Length;
            httpWebRequest.SendChunked = false;
            using (Stream requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(this.payload, 0, this.payload.Length);
                requestStream.Close();
                requestStream.Dispose();
            }
            using (WebResponse webResponse = httpWebRequest.GetResponse())
            {
                webResponse.Close();
            }
            return true;
        }
        return false;
    }
}
