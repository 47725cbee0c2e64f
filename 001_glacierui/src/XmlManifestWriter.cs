internal sealed class XmlManifestWriter : MarkupBase {
    private DownloadJob[] jobs;
    protected override void AssignStatus() {
        Status = StringTable.a(54328);
    }
    private System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
    private System.Collections.Generic.List<string> writtenKeys = new System.Collections.Generic.List<string>();
    public XmlManifestWriter(DownloadJob[] jobs) {
        this.jobs = jobs;
    }
    public override bool Do() {
        if (!base.Do())
            return false;
        // If cancelled before the file is opened, nothing on disk changes.
        if (this.cv)
            return true;
        // The keys are cleared on every run, so one save does not suppress entries in the next.
        this.writtenKeys.Clear();
        // FileMode.Create truncates any earlier partial file. FileShare.Read lets readers open it
        // during the write.
        var stream = System.IO.File.Open(base.StatePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
        try {
            stream.Write(this.encoding.GetBytes(StringTable.a(19798)), 0, this.encoding.GetByteCount(StringTable.a(19798)));
            DownloadJob[] list = this.jobs;
            for (int index = 0; index < list.Length; index++) {
                DownloadJob job = list[index];
                if (job.a == UploadStage.Assembling)
                    continue;
                if (job.a == UploadStage.Aborted)
                    continue;
                // Cancellation is checked once per job. Returning here skips the footer and the
                // move, and the finally block still closes the stream.
                if (this.cv)
                    return true;
                // This check runs after the stage filters, so an Assembling or Aborted paged
                // download never claims its key, and a later job with the same key is still
                // written.
                if (this.IsAlreadyWritten(job))
                    continue;
                string entry = this.BuildEntry(job);
                if (entry != null)
                    stream.Write(this.encoding.GetBytes(entry), 0, this.encoding.GetByteCount(entry));
            }
            stream.Write(this.encoding.GetBytes(StringTable.a(19802)), 0, this.encoding.GetByteCount(StringTable.a(19802)));
            stream.Close();
        } finally {
            if (stream != null)
                ((System.IDisposable)stream).Dispose();
        }
        // The file is written in full at StatePath and only then moved over ConfigFilePath, so the
        // saved state is replaced only by a finished file. A cancelled run returns before this
        // point and leaves the previous state as it was.
        FileSystemHelper.MoveFile(base.StatePath, base.ConfigFilePath);
        return true;
    }
    /// <summary>
    /// Only paged downloads are deduplicated, keyed by ck.cm_, and the first one with a given key
    /// wins. Every other job type always returns false.
    /// </summary>
    private bool IsAlreadyWritten(DownloadJob job) {
        PagedDownloadTask paged = job as PagedDownloadTask;
        if (paged == null)
            return false;
        if (this.writtenKeys.Contains(job.ck.cm_))
            return true;
        this.writtenKeys.Add(job.ck.cm_);
        return false;
    }
    private string BuildEntry(DownloadJob job) {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(StringTable.a(54291));
        if (job is ResumableFileTransfer || job is ResumableDownload) {
            builder.Append(StringTable.a(54295));
            // Both matched types are cast to ZipSaveJob, and an instance that isn't one throws
            // InvalidCastException.
            ZipSaveJob zipJob = (ZipSaveJob)job;
            if (!System.String.IsNullOrEmpty(zipJob.ChunkList.czc)) {
                builder.Append(StringTable.a(54300));
                builder.Append(System.Security.SecurityElement.Escape(zipJob.ChunkList.czc));
                builder.Append(StringTable.a(54368));
            }
            if (!System.String.IsNullOrEmpty(zipJob.OutputFilePath)) {
                builder.Append(StringTable.a(54373));
                builder.Append(System.Security.SecurityElement.Escape(zipJob.OutputFilePath));
                builder.Append(StringTable.a(54377));
            }
            // A zero or negative skip count writes no element.
            if (zipJob.BytesSkipped > (long)0) {
                builder.Append(StringTable.a(54386));
                builder.Append(zipJob.BytesSkipped.ToString());
                builder.Append(StringTable.a(54390));
            }
            // The source name, password and dirty flag are written only when Overwrite or
            // FlattenPaths is set.
            if (zipJob.Overwrite || zipJob.FlattenPaths) {
                builder.Append(StringTable.a(54395));
                builder.Append(System.Security.SecurityElement.Escape(zipJob.SourceFileName));
                builder.Append(StringTable.a(54399));
                builder.Append(StringTable.a(54354));
                builder.Append(System.Security.SecurityElement.Escape(zipJob.Password));
                builder.Append(StringTable.a(54345));
                builder.Append(StringTable.a(54341));
                builder.Append(zipJob.IsDirty.ToString());
                builder.Append(StringTable.a(54336));
            }
        } else if (job is ReferenceItem) {
            builder.Append(StringTable.a(54358));
            builder.Append(StringTable.a(54185));
            builder.Append(System.Security.SecurityElement.Escape(((HttpTransfer)(job as ReferenceItem)).State.e()));
            builder.Append(StringTable.a(54367));
            builder.Append(StringTable.a(54181));
            builder.Append((job as ReferenceItem).ga_);
            builder.Append(StringTable.a(54176));
        } else if (job is ManifestDownload) {
            builder.Append(StringTable.a(54189));
            builder.Append(StringTable.a(54185));
            builder.Append(System.Security.SecurityElement.Escape(((HttpTransfer)(job as ManifestDownload)).State.e()));
            builder.Append(StringTable.a(54367));
            builder.Append(StringTable.a(54181));
            builder.Append((job as ManifestDownload).ga_);
            builder.Append(StringTable.a(54176));
        } else if (job is AccountInfoFetch) {
            builder.Append(StringTable.a(54202));
            builder.Append(StringTable.a(54147));
            builder.Append(System.Security.SecurityElement.Escape((job as AccountInfoFetch).AccountName));
            builder.Append(StringTable.a(54151));
        } else if (job is FileDownload) {
            builder.Append(StringTable.a(54152));
            builder.Append(StringTable.a(54185));
            builder.Append(System.Security.SecurityElement.Escape((job as FileDownload).dp.e()));
            builder.Append(StringTable.a(54367));
        } else {
            // A job of any other type produces no entry and is skipped by the caller.
            return null;
        }
        builder.Append(StringTable.a(54161));
        builder.Append(System.Security.SecurityElement.Escape(job.cj.b));
        builder.Append(StringTable.a(54165));
        builder.Append(StringTable.a(54174));
        builder.Append(System.Security.SecurityElement.Escape(job.cj.a));
        builder.Append(StringTable.a(54242));
        if (job.cj is XmlEntry)
            builder.AppendFormat(StringTable.a(22554), (object)StringTable.a(54247), (job.cj as XmlEntry).Details);
        builder.Append(StringTable.a(54245));
        builder.Append(System.Security.SecurityElement.Escape(job.ck.a()));
        builder.Append(StringTable.a(12133));
        if (job.fw_ != null) {
            builder.Append(StringTable.a(54249));
            builder.Append(job.fx_);
            builder.Append(StringTable.a(54253));
        }
        if (!System.String.IsNullOrEmpty(job.fr_)) {
            builder.Append(StringTable.a(54262));
            builder.Append(System.Security.SecurityElement.Escape(job.fr_));
            builder.Append(StringTable.a(54266));
        }
        builder.Append(StringTable.a(54271));
        return builder.ToString();
    }
}
