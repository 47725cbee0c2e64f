using System.Net;

/// <summary>
/// Creates a vault.
/// </summary>
public class VaultCreateJob : DownloadJob
{
    public VaultCreateJob(TextPair vault)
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
            using (WebResponse response = GetRequest(StringTable.a(50668), string.Empty).GetResponse())
            {
                response.Close();
            }
            return true;
        }
        return false;
    }
}
