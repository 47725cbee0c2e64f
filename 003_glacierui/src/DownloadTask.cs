/*
 * Downloads a listing over HTTP into a temporary file, resuming at StartTicks when a previous
 * attempt got that far. The finished file is moved to its final path and then parsed into the
 * DataStore that Entries exposes.
 */
using System.IO;
using System.Net;

public class DownloadTask : HeaderedTask
{
    public DataStore Entries
    {
        get { return this.entries; }
    }
    protected override void AssignStatus()
    {
        Status = string.Format(StringResources.GetString(63791), this.Config.b, this.Config.a);
    }

    private DataStore entries = new DataStore();

    public DownloadTask(AppContext context, PageDescriptor descriptor) : base(context)
    {
        this.az = descriptor;
        // TimeoutTicks holds the descriptor version here; Do uses it as the full length of the
        // output file.
        TimeoutTicks = this.az.Version;
        AssignStatus();
    }

    public override bool Do()
    {
        // A failed base step aborts the download, while a stop request ends it early but still
        // reports success.
        if (!base.Do())
        {
            return false;
        }
        if (this.StopRequested)
        {
            return true;
        }
        this.LogStatus();
        var request = GetRequest(StringResources.GetString(29953), StringResources.GetString(63594) + this.az.Description + StringResources.GetString(63857));
        // A timeout of -1 means the request waits with no limit.
        request.Timeout = -1;
        // The resume header is added only for a positive offset, so a fresh download asks for the
        // whole body.
        if (this.StartTicks > 0L)
        {
            AddHeaderUnchecked(request, this.StartTicks);
        }
        using (WebResponse response = request.GetResponse())
        {
            var path = ParameterFactory.a(this.CredentialsId, this.Config);
            var tempPath = path + StringResources.GetString(63865);
            using (Stream input = new ThrottledStream(response.GetResponseStream(), this.BufferSize))
            {
                using (FileStream output = FileSystemUtil.OpenWriteStream(tempPath))
                {
                    // The file is presized to the expected total and writing starts at the resume
                    // offset, so earlier bytes are kept.
                    output.SetLength(this.TimeoutTicks);
                    output.Seek(this.StartTicks, SeekOrigin.Begin);
                    this.CopyStream(input, output, false);
                    output.Close();
                }
                input.Close();
            }
            // The move happens only after the output stream is closed, so the final path receives
            // the finished temporary file.
            FileSystemUtil.MoveFile(tempPath, path);
            using (var stream = FileSystemUtil.OpenReadStream(path))
            {
                using (var reader = new StreamReader(stream))
                {
                    this.entries = DataStore.a(reader);
                    reader.Dispose();
                }
                stream.Close();
            }
            response.Close();
        }
        // The summary with the entry count is set only when no stop was requested during the
        // transfer.
        if (!this.StopRequested)
        {
            this.SetStatusInfo(string.Format(StringResources.GetString(63844), this.entries.cuv.ToString(), this.Config.b, Maintenance.PathHelper.e(this.Config.a)));
        }
        return true;
    }
}
