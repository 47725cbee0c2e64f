using System.Net;

/// <summary>
/// Asks the service about a vault. A vault that doesn't exist ends the job with the service's
/// error code in ErrorCode.
/// </summary>
public class VaultLookupJob : DownloadJob
{
    public VaultLookupJob(TextPair vault)
        : base(vault)
    {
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
            using (WebResponse response = GetRequest(StringTable.a(23508), string.Empty).GetResponse())
            {
                response.Close();
            }
            return true;
        }
        return false;
    }
}
