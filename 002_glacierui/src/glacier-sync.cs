using System;
using System.Collections.Generic;
using System.IO;

using Jayrock.Json;
using Jayrock.Json.Conversion;

public class FileUploadTask : FileUploadJob
{
    public override string Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;
            if (j)
                return string.Format(FileStatusFormat, p);
            return string.Format(TargetStatusFormat, p, to.b, tq.dh_);
        }
    }

    private static readonly string TargetStatusFormat = StringTable2.a(56708);

    private static readonly string FileStatusFormat = StringTable2.a(56738);

    public FileUploadTask(TaskContext context, FileRecord record, string key, string path) : base(context, key)
    {
        this.tq = record;
        this.p = path;
        az_ = path;
        try
        {
            this.bk_ = FileHelper.GetFileSize(path);
        }
        catch
        {
        }

        UploadMetadata.amu = record;
        UploadMetadata.e = this.bk_;
    }
    
    public override bool Do()
    {
        this.x();

        // The size is read again here because it can change after construction; the constructor
        // swallows any failure, but this call does not.
        this.bk_ = FileHelper.GetFileSize(this.p);

        // An empty file skips the b, n and c steps and is sent directly.
        if (this.bk_ > 0)
        {
            if (!this.b())
            {
                this.d();

                return false;
            }

            // uc is checked after each step that may set it; when set, Do returns true without
            // sending anything.
            if (uc) return true;

            // After c runs the file at az_ is re-measured, because from here on the upload size is
            // taken from that file rather than from p.
            if (this.n)
            {
                this.c();
                this.bk_ = FileHelper.GetFileSize(this.az_);
                UploadMetadata.e = this.bk_;
            }
        }

        this.r(StringTable2.a(56645), this.tq.a());

        if (!base.Do()) return false;

        // The completion message is written only when the send actually ran.
        if (uc) return true;

        this.e();
        
        this.y(string.Format(StringTable2.a(56687), this.p, to.b,
            this.tq.dh_));

        return true;
    }
}

public partial class ChunkedUploadTask : FileUploadJob
{
    private const string UploadingFormat = "Uploading (part {0} of {1}) {2} to {3}/{4}";
    private const string HashingFormat = "Calculating hashes ({0} of {1}) {2}";

    public AppInfo.ItemEventHandler ProgressHandler = null;

    private string pendingNote;

    /// <summary>
    /// Clearing base.Status makes the Status getter build its text from the part number, part count
    /// and path.
    /// </summary>
    protected override void AssignStatus()
    {
        base.Status = null;
    }

    public override string Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;
            if (j)
                return string.Format(StringTable2.a(56770), azj, azk, p);
            return string.Format(StringTable2.a(56806), azj, azk,
                p, to.b, tq.dh_);
        }
    }

    public ChunkedUploadTask(TaskContext context, FileRecord record, string path, long totalSize,
        long startOffset, long length, long partNumber, long partCount, long declaredSize,
        string key) : base(context, key)
    {
        this.tq = record;

        UploadMetadata.amu = record;
        UploadMetadata.e = totalSize;
        az_ = path;
        StartOffset = startOffset;
        bk_ = length;
        azj = partNumber;
        azk = partCount;
        azl = declaredSize;
        AssignStatus();
        a += c;
    }

    public override bool Do()
    {
        this.u();

        // The range is inclusive at both ends, so a part starting at 0 with length 1048576 is sent
        // as 0-1048575.
        this.r(StringTable2.a(55857),
            string.Format(StringTable2.a(55855),
                StartOffset, StartOffset + bk_ - 1));

        // The lock makes only the first part task of a file set up the shared upload state; later
        // parts see anl already set and skip initiation or part listing.
        lock (azm)
        {
            if (!azm.anl)
            {
                // An empty ank means no upload has been started yet, so one is initiated;
                // otherwise the upload is being resumed and the parts already stored are loaded
                // into azm.
                if (string.IsNullOrEmpty(gl_.ank))
                {
                    this.InitiateUpload();
                }
                else
                {
                    var parts = this.ListParts();

                    foreach (FileEntry2 part in parts)
                        azm.a(part);
                }

                // anl is set even when initiating or listing failed, so later parts never retry;
                // they fall through to the empty-ank check below and fail.
                azm.anl = true;
            }
        }

        // Without an upload id no part can be sent, so the part fails here instead of calling
        // base.Do.
        if (string.IsNullOrEmpty(gl_.ank)) return false;
        // A part whose range is already stored remotely counts as done and is not sent again,
        // which is what lets a resumed upload skip finished parts.
        if (azm.b(StartOffset, bk_)) return true;

        this.x();
        if (!base.Do()) return false;
        if (uc) return true;

        this.y(string.Format(StringTable2.a(55903), azj, azk, p, to.b, tq.dh_));

        return true;
    }

    private bool InitiateUpload()
    {
        Status = string.Format(StringTable2.a(55908), to.b, UploadMetadata.amu.dh_,
            ByteSizeFormatter.FormatSize(azl, false));

        FileDetailsRequest request = new FileDetailsRequest(to, tq, azl);

        request.az_ = az_;
        request.be_ = be_;

        // On success the new upload id is copied into the shared gl_ so other parts use it; on
        // failure only the error fields bh_ and bg_ are passed back.
        if (Display.d(request))
        {
            gl_.ank = request.gl_.ank;
                
            return true;
        }

        bh_ = request.bh_;
        bg_ = request.bg_;
            
        return false;
    }

    private FileEntry2[] ListParts()
    {
        Status = string.Format(StringTable2.a(55978), to.b, UploadMetadata.amu.dh_, gl_.ank);

        FileListTask request = new FileListTask(to, gl_.ank);

        request.be_ = be_;

        if (Display.d(request))
        {
            return request.Items;
        }

        bh_ = request.bh_;
        bg_ = request.bg_;

        // An empty array on failure means nothing is added to azm, so every part is sent again.
        return new FileEntry2[0];
    }
}

public class FileDetailsRequest : RemoteTask
{
    protected override void AssignStatus()
    {
        Status = string.Format(StringTable2.a(55908), to.b, tq.dh_,
            ByteSizeFormatter.FormatSize(azl, false));
    }

    public FileDetailsRequest(TaskContext context, FileRecord record, long size) : base(context, null)
    {
        this.tq = record;

        azl = size;
        r(StringTable2.a(56645), tq.a());
        r(StringTable2.a(56264), size.ToString());
        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do()) return false;
        if (uc) return true;

        x();

        using (var response = this.GetRequest(StringTable2.a(51567), StringTable2.a(56312)).GetResponse())
        {
            // The id of the new upload comes from a response header rather than the body; if the
            // header is missing, ank is null and ChunkedUploadTask.Do fails every part.
            gl_.ank = response.Headers[StringTable2.a(56298)];
            response.Close();
        }

        y(string.Format(StringTable2.a(55316), to.b, tq.dh_, gl_.ank));
        return true;
    }
}

public class FolderListTask : AppInfo
{
    public FolderEntry[] Items
    {
        get
        {
            return folders.ToArray();
        }
    }

    protected override void AssignStatus()
    {
        Status = string.Format(StringTable2.a(55372), to.b, NameFormatter.o_.e(to.a));
    }

    private List<FolderEntry> folders = new List<FolderEntry>();

    public FolderListTask(TaskContext context) : base(context) { AssignStatus(); }

    public override bool Do()
    {
        if (!base.Do()) return false;
        if (uc) return true;

        x();

        string marker = null;
        // The list is recreated on each run so a repeated Do does not append to the previous
        // results.
        folders = new List<FolderEntry>();

        // Each page may return a continuation marker; the loop sends it as a parameter and stops
        // when the response has none or it is empty.
        do
        {
            // The first request is sent without a marker.
            if (!string.IsNullOrEmpty(marker))
                o(StringTable2.a(52605), marker);

            using (var response = this.GetRequest(StringTable2.a(18463), StringTable2.a(56312)).
                GetResponse())
            {
                using (StreamReader reader =
                    new StreamReader(response.GetResponseStream()))
                {
                    JsonObject result = (JsonObject)JsonConvert.
                        Import(reader.ReadToEnd());

                    JsonArray arr = (JsonArray)result[StringTable2.a(55453)];

                    foreach (JsonObject arrayItem in arr)
                        folders.Add(FolderEntry.FromJson(arrayItem));

                    if (result[StringTable2.a(52590)] != null)
                        marker = result[StringTable2.a(52590)].ToString();
                    else
                        marker = null;

                    reader.Close();
                }

                response.Close();
            }
        }
        while (!string.IsNullOrEmpty(marker));
        
        y(string.Format(StringTable2.a(55433), folders.Count, to.b, NameFormatter.o_.e(to.a)));
        return true;
    }
}

public class FileListTask : RemoteTask
{
    public FileEntry2[] Items
    {
        get
        {
            return entries.ToArray();
        }
    }

    protected override void AssignStatus()
    {
        Status = string.Format(StringTable2.a(55519), gl_.ank);
    }

    private List<FileEntry2> entries = new List<FileEntry2>();

    public FileListTask(TaskContext context, string id) : base(context, null) { gl_.ank = id; AssignStatus(); }

    public override bool Do()
    {
        if (!base.Do()) return false;
        if (uc) return true;

        x();

        string marker = null;
        // Cleared for the same reason as the folder list: each run starts from an empty result.
        entries = new List<FileEntry2>();

        do
        {
            if (!string.IsNullOrEmpty(marker))
                o(StringTable2.a(52605), marker);

            // The id is added to the path, so gl_.ank must be set before Do runs; the constructor
            // does this.
            using (var response = this.GetRequest(StringTable2.a(18463), StringTable2.a(56551) + gl_.ank).GetResponse())
            {
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    JsonObject result = (JsonObject)JsonConvert.Import(reader.ReadToEnd());
                    JsonArray arr = (JsonArray)result[StringTable2.a(55543)];
                    foreach (JsonObject arrayItem in arr)
                        entries.Add(FileEntry2.FromJson(arrayItem));

                    if (result[StringTable2.a(52590)] != null)
                        marker = result[StringTable2.a(52590)].ToString();
                    else
                        marker = null;

                    reader.Close();
                }
                response.Close();
            }
        }
        while (!string.IsNullOrEmpty(marker));

        y(string.Format(StringTable2.a(55533), entries.Count, gl_.ank));
        return true;
    }
}

public class RemoteDeleteTask : RemoteTask
{
    protected override void AssignStatus()
    {
        Status = string.Format(StringTable2.a(55554), gl_.ank);
    }

    public RemoteDeleteTask(TaskContext context, string id) : base(context, null) { gl_.ank = id; AssignStatus(); }

    public override bool Do()
    {
        if (!base.Do()) return false;
        if (uc) return true;

        x();

        // The response body is not read; a completed request is taken as success, and errors
        // surface as exceptions from GetResponse.
        using (var response = this.GetRequest(StringTable2.a(51911),
            StringTable2.a(56551) + gl_.ank).GetResponse())
        {
            response.Close();
        }

        y(string.Format(StringTable2.a(55584), gl_.ank));
        return true;
    }
}
