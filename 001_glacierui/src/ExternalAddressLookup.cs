using System.IO;
using System.Net;

/// <summary>
/// Fetches the external address as plain text from UiText.ap. Address stays empty until a fetch
/// succeeds.
/// </summary>
public class ExternalAddressLookup : NullTargetOperation
{
    private string address = string.Empty;

    // The name another part calls the answer by.
    public string Result { get { return this.Address; } }

    public string Address
    {
        get
        {
            return this.address;
        }
    }

    protected override void AssignStatus()
    {
        Status = StringTable.a(61496);
    }

    public override bool Do()
    {
        while (base.Do())
        {
            if (this.cv)
            {
                return true;
            }
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(UiText.ap);
            httpWebRequest.KeepAlive = false;
            try
            {
                // A proxy error is ignored and the request keeps its default proxy.
                httpWebRequest.Proxy = ProxyFactory.CreateWebProxy();
            }
            catch
            {
            }
            using (WebResponse webResponse = httpWebRequest.GetResponse())
            {
                using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream()))
                {
                    // Only CR and LF are trimmed from the ends. Spaces and tabs remain.
                    this.address = streamReader.ReadToEnd().Trim(new char[]
                    {
                        '\r',
                        '\n'
                    });
                    streamReader.Close();
                    streamReader.Dispose();
                }
                webResponse.Close();
            }
            return true;
        }
        return false;
    }
}
