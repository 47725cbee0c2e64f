using System.Net;

/// <summary>
/// Sends one request for the key and discards the body. Success means GetResponse did not throw.
/// </summary>
public class ServerPing : ZipSaveJob
{
    protected override void AssignStatus()
    {
        Status = string.Format(StringTable.a(61930), ChunkList.czc);
    }

    public ServerPing(TextPair pair, string key)
        : base(pair, null)
    {
        ChunkList.czc = key;
        AssignStatus();
    }

    public override bool Do()
    {
        while (base.Do())
        {
            if (this.cv)
            {
                return true;
            }
            this.x();
            // The body is never read. An HTTP error status surfaces as an exception from
            // GetResponse.
            using (WebResponse webResponse = GetRequest(StringTable.a(50546), StringTable.a(62863) + ChunkList.czc).GetResponse())
            {
                webResponse.Close();
            }
            this.y(string.Format(StringTable.a(61892), ChunkList.czc));
            return true;
        }
        return false;
    }
}
