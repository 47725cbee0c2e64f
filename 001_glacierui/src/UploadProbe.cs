using System;
using System.IO;
using System.Net;

/// <summary>
/// Probes the upload target with a one-byte body. Name and Tag are copied from the reply headers
/// into ResponseInfo.
/// </summary>
public class UploadProbe : ChecksumJobBase
{
    private CatalogEntry entry;

    public CatalogEntry ResponseInfo
    {
        get
        {
            return this.entry;
        }
    }

    protected override void AssignStatus()
    {
        Status = string.Format(StringTable.a(61807), this.cj.b, this.ck.Text);
    }

    public UploadProbe(TextPair pair, string path)
        : base(pair)
    {
        // The stored path always ends in a slash.
        path = PathHelper.EnsureTrailingSlash(path);
        this.ck = new StoredValue(path, DateTime.Now);
        this.entry = new CatalogEntry(null, this.ck)
        {
            Modified = this.ck.Timestamp
        };
        AssignStatus();
        // Set once at construction, before any Do().
        this.r(StringTable.a(62761), this.ck.Serialize());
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
            // The same value goes into two headers and into fo_.
            string text = StringTable.a(61771);
            this.r(StringTable.a(63079), text);
            this.r(StringTable.a(63102), text);
            base.fo_ = text;
            HttpWebRequest httpWebRequest = GetRequest(StringTable.a(49866), StringTable.a(62854));
            // Must equal the single byte written below, or the request fails when the stream
            // closes.
            httpWebRequest.ContentLength = 1L;
            using (Stream requestStream = httpWebRequest.GetRequestStream())
            {
                // 48 is the ASCII code for '0'.
                requestStream.WriteByte(48);
                requestStream.Close();
                requestStream.Dispose();
            }
            using (WebResponse webResponse = httpWebRequest.GetResponse())
            {
                // The Headers indexer returns null for an absent header, so Name or Tag may end up
                // null.
                this.entry.Name = webResponse.Headers[StringTable.a(62936)];
                this.entry.Tag = webResponse.Headers[StringTable.a(63079)];
                webResponse.Close();
            }
            this.y(string.Format(StringTable.a(61576), this.cj.b, this.ck.Text));
            return true;
        }
        return false;
    }
}
