/*
 * Downloads a manifest over HTTP into a temporary file, moves it to its cache path and parses it
 * into the Catalog exposed by Manifest. The record passed in becomes the transfer state, and gc_
 * is set from its revision. Do stops with false when the base step fails and returns true at once
 * when cv is set.
 */
using System.Net;
using System.Threading;
using System.IO;

public class ManifestDownload : HttpTransfer
{
    Catalog manifest = new Catalog();

    public Catalog Manifest {
        get { return manifest; }
    }

    public ManifestDownload(TextPair pair, DataRecord record)
        : base(pair)
    {
        StateData = record;
        gc_ = StateData.Revision;
        AssignStatus();
    }

    protected override void AssignStatus()
    {
        Status = string.Format(StringTable.a(53146), cj.SecondValue, cj.FirstValue);
    }

    public override bool Do()
    {
        if (!base.Do())
        {
            return false;
        }
        if (cv)
        {
            return true;
        }
        x();
        HttpWebRequest request = GetRequest(StringTable.a(23508), StringTable.a(49375) + StateData.Host + StringTable.a(53188));
        // -1 is Timeout.Infinite, so a slow download is never cut off.
        request.Timeout = -1;
        if (ga_ > 0)
        {
            HttpTransfer.AddRangeHeader(request, ga_);
        }
        using (WebResponse response = request.GetResponse())
        {
            string filePath = FileCache.GetFilePath(fx_, cj);
            string tempPath = filePath + StringTable.a(53196);
            using (ThrottledStream input = new ThrottledStream(response.GetResponseStream(), BufferSize))
            {
                using (FileStream output = FileSystemHelper.OpenWrite(tempPath))
                {
                    // The file is sized first, then writing starts at ga_, the same offset sent in
                    // the range header, so bytes land at their position.
                    output.SetLength(gc_);
                    output.Seek(ga_, SeekOrigin.Begin);
                    CopyStream(input, output, false);
                    output.Close();
                }
                input.Close();
            }
            // Only the finished file is moved to the cache path, and it is parsed from there.
            FileSystemHelper.MoveFile(tempPath, filePath);
            using (FileStream fileStream = FileSystemHelper.OpenRead(filePath))
            {
                using (StreamReader reader = new StreamReader(fileStream))
                {
                    manifest = Catalog.Load(reader);
                    reader.Close();
                }
                fileStream.Close();
            }
            response.Close();
        }
        if (!cv)
            y(string.Format(StringTable.a(53201), manifest.Created.ToString(), cj.SecondValue, ProxyStore.Selected.e(cj.FirstValue)));
        return true;
    }
}
