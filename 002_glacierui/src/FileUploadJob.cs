using System;
using System.IO;
using System.Net;

public abstract class FileUploadJob : RemoteTask
{
    /// <summary>
    /// Byte position in the file at which both hashing passes and the upload copy begin; each fresh
    /// stream is positioned here before reading bk_ bytes.
    /// </summary>
    protected long StartOffset;

    public FileUploadJob(TaskContext context, string name) : base(context, name)
    {
    }

    /// <summary>
    /// Do the upload
    /// </summary>
    /// <returns>true if sucessfull, else false</returns>
    public override bool Do()
    {
        string checksum = null;
        string hash = null;
        if (!base.Do())
        {
            return false;
        }
        if (uc)
        {
            return true;
        }
        // Inputs over 4294967296 bytes fail before the file is opened; a zero length succeeds
        // without hashing or sending anything.
        if (bk_ > 4294967296L)
        {
            bg_ = StringTable2.a(49765);
            bh_ = StringTable2.a(57309);
            this.z(string.Format(StringTable2.a(56351), this.p));
            return false;
        }
        if (0 == bk_)
        {
            this.v(string.Format(StringTable2.a(56385), this.p));
            return true;
        }
        // j stays true only during the hashing passes; the finally block clears it whether hashing
        // succeeds or throws.
        this.j = true;
        try
        {
            // The file is opened twice, once for f and once for e; the result of e is also kept in
            // aw_.
            using (FileStream input = FileHelper.OpenForRead(az_))
            {
                input.Position = StartOffset;
                checksum = HexConverter.ToHexString(((UploadState)this).f(input, bk_));
                input.Close();
            }
            this.r(StringTable2.a(56463), checksum);
            using (FileStream hashInput = FileHelper.OpenForRead(az_))
            {
                hashInput.Position = StartOffset;
                hash = HexConverter.ToHexString(this.e(hashInput, bk_));
                base.aw_ = hash;
                hashInput.Close();
            }
            this.r(StringTable2.a(56502), hash);
        }
        catch (Exception ex)
        {
            bg_ = StringTable2.a(49903);
            this.w(bh_ = string.Format(StringTable2.a(56539), az_, ex.ToString()));
            return false;
        }
        finally
        {
            this.j = false;
        }
        // When uc is set, the method returns true here without any further step, as it does before
        // hashing and before reading the response.
        if (uc)
        {
            return true;
        }
        // dm_ selects the request form; only when dm_ is set is gl_.ank appended to the second
        // argument.
        HttpWebRequest request = !gl_.dm_ ? base.GetRequest(StringTable2.a(51567), StringTable2.a(56558)) : base.GetRequest(StringTable2.a(51781), StringTable2.a(56551) + gl_.ank);
        request.ContentLength = bk_;
        // -1 disables the request timeout, so large bodies are not cut off.
        request.Timeout = -1;
        using (FileStream source = FileHelper.OpenForRead(az_))
        {
            source.Position = StartOffset;
            using (LimitedStream target = new LimitedStream(request.GetRequestStream(), (long) ((UploadState)this).bm_))
            {
                // Without dm_, a seekable file whose length differs from bk_ fails after the
                // request stream is opened but before any bytes are copied.
                if (!gl_.dm_ && source.CanSeek && source.Length != bk_)
                {
                    bg_ = StringTable2.a(49765);
                    bh_ = StringTable2.a(56586);
                    this.w(bh_);
                    return false;
                }
                else
                {
                    this.c(source, target, true);
                    target.Close();
                }
            }
            source.Close();
        }
        if (uc)
        {
            return true;
        }
        using (global::System.Net.WebResponse response = request.GetResponse())
        {
            // Response headers are copied into the static UploadMetadata fields only when dm_ is
            // false.
            if (!gl_.dm_)
            {
                UploadMetadata.dg_ = response.Headers[StringTable2.a(56660)];
                UploadMetadata.b = response.Headers[StringTable2.a(56463)];
            }
            response.Close();
        }
        return true;
    }
}
