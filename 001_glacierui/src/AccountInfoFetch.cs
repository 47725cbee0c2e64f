using System.Net;

/// <summary>
/// Sends one request named by the entry's Name and ignores the body. The entry's size is kept in
/// gc_.
/// </summary>
public class AccountInfoFetch : DownloadJob
{
    private string name;

    public string AccountName
    {
        get
        {
            return this.name;
        }
    }

    // The names another part calls the archive's name by.
    public string ArchiveId { get { return this.name; } }
    public string a { get { return this.name; } }

    protected override void AssignStatus()
    {
        Status = string.Format(StringTable.a(61737), this.cj.b, this.ck.Text, this.name);
    }

    public AccountInfoFetch(TextPair pair, CatalogEntry entry)
        : base(pair)
    {
        this.ck = entry.Info;
        // Name must be set before AssignStatus, because the status text includes it.
        this.name = entry.Name;
        this.gc_ = entry.Size;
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
            using (WebResponse webResponse = GetRequest(StringTable.a(50546), StringTable.a(61700) + this.name).GetResponse())
            {
                webResponse.Close();
            }
            this.y(string.Format(StringTable.a(61714), this.cj.b, this.name));
            return true;
        }
        return false;
    }
}
