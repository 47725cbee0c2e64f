using System.Net;

/// <summary>
/// Asks the service about a vault. A vault that doesn't exist ends the job with the service's
/// error code in ErrorCode. The other requests on a whole vault (create, delete) are the same
/// request with another method.
/// </summary>
public class VaultLookupJob : DownloadJob
{
    private readonly string method;

    public VaultLookupJob(TextPair vault)
        : this(vault, StringTable.a(23508))
    {
    }

    protected VaultLookupJob(TextPair vault, string method)
        : base(vault)
    {
        this.method = method;
        AssignStatus();
    }

    protected override void AssignStatus()
    {
        Status = this.cj.b;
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
            using (WebResponse response = GetRequest(this.method, string.Empty).GetResponse())
            {
                response.Close();
            }
            return true;
        }
        return false;
    }
}
