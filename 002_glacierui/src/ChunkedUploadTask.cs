using System;
using System.Collections.Generic;

/// <summary>
/// The end of a multipart upload. Every part records its range and tree hash in the shared
/// session when it has been sent; the part that completes the session asks the service to join
/// the parts into the archive.
/// </summary>
public partial class ChunkedUploadTask
{
    /// <summary>
    /// The archive this upload replaces, deleted once the whole archive is in the vault.
    /// </summary>
    public string ReplacedArchive;

    /// <summary>
    /// Only the part that finishes the archive keeps its size, so that only it is added to the
    /// catalog (with the archive's id); the other parts are left out.
    /// </summary>
    private void c(AppInfo task)
    {
        if (7 != this.State)
        {
            return;
        }
        string treeHashHeader = StringTable2.a(56463);
        azm.AddBlock(new FileEntry2(StartOffset, bk_, this.Headers.ContainsKey(treeHashHeader) ? this.Headers[treeHashHeader] : null));
        lock (azm)
        {
            if (!azm.Done || !azm.Had)
            {
                bk_ = 0;
                return;
            }
            string treeHash = HexConverter.ToHexString(ComputeTreeHash(PartHashes(azm.Blocks)));
            UploadCompletion completion = new UploadCompletion(to, azm, UploadMetadata.e, treeHash);
            completion.Credentials = be_;
            if (!Display.d(completion))
            {
                bg_ = completion.bg_;
                bh_ = completion.bh_;
                this.State = 6;
                return;
            }
            azm.ResultId = null;
            UploadMetadata.dg_ = completion.ArchiveId;
            UploadMetadata.b = treeHash;
            this.e();
        }
        if (!string.IsNullOrEmpty(this.ReplacedArchive) && Display.d(new AccountInfoFetch(to, new CatalogEntry(this.ReplacedArchive, tq)) { Credentials = be_ }))
        {
            if (ba_ != null && ba_.Job != null)
            {
                ba_.Job.Remove(this.ReplacedArchive);
            }
        }
    }

    private static byte[][] PartHashes(FileEntry2[] blocks)
    {
        List<FileEntry2> ordered = new List<FileEntry2>(blocks);
        ordered.Sort(delegate(FileEntry2 x, FileEntry2 y) { return x.Start.CompareTo(y.Start); });
        byte[][] hashes = new byte[ordered.Count][];
        for (int i = 0; i < ordered.Count; i++)
        {
            string hex = ordered[i].Hash ?? string.Empty;
            hashes[i] = new byte[hex.Length / 2];
            for (int b = 0; b < hashes[i].Length; b++)
            {
                hashes[i][b] = Convert.ToByte(hex.Substring(b * 2, 2), 16);
            }
        }
        return hashes;
    }
}

/// <summary>
/// Joins the parts of a multipart upload into one archive. The size and the tree hash of the
/// whole archive go with the request; the service answers with the archive's id.
/// </summary>
public class UploadCompletion : RemoteTask
{
    public string ArchiveId;

    public UploadCompletion(TaskContext context, UploadSession session, long size, string treeHash) : base(context, null)
    {
        gl_ = session;
        r(StringTable2.a(56463), treeHash);
        r("x-amz-archive-size", size.ToString());
        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do()) return false;
        if (uc) return true;

        x();

        using (var response = this.GetRequest(StringTable2.a(51567), StringTable2.a(56551) + gl_.ank).GetResponse())
        {
            ArchiveId = response.Headers[StringTable2.a(56660)];
            response.Close();
        }
        return true;
    }
}
