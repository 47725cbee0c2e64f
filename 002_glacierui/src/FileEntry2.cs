using System;
using System.Linq;
using Ionic.Zip;

/// <summary>
/// A byte range of a file together with its hash.
/// </summary>
public partial class FileEntry2
{
    /// <summary>
    /// Start value for the file we are uploading
    /// </summary>
    public long Start;
    /// <summary>
    /// Number of bytes in the range
    /// </summary>
    public long Length;
    /// <summary>
    /// Hash of the range
    /// </summary>
    public string Hash;


    private FileEntry2()
    {
    }

    public FileEntry2(long localStart, long localNumBytes, string localSha)
    {
        this.Start = localStart;
        this.Length = localNumBytes;
        this.Hash = localSha;
    }

    /// <summary>
    /// Builds a range from a JSON object holding a "start-end" range and a hash.
    /// </summary>
    public static FileEntry2 FromJson(Jayrock.Json.JsonObject obj)
    {
        FileEntry2 entry = new FileEntry2();
        object bytesValue = obj[RangeKey];
        if (bytesValue != null)
        {
            string bytes = obj[RangeKey].ToString();

            int finish = -1;

            // The range is inclusive and split at the first hyphen. When the range key is absent,
            // Start and Length stay 0.
            if ((finish = bytes.IndexOf('-')) != -1)
            {
                // calculate start and length

                entry.Start = long.Parse(bytes.Substring(0, finish));
                // For example "100-199" gives Start 100 and Length 199 - 100 + 1 = 100.
                entry.Length = long.Parse(bytes.Substring(finish + 1)) - entry.Start + 1;
                // length = finish - start + 1
            }
            else
            {
                // A range without a hyphen throws instead of returning a zero-length entry.
                throw new Exception("Poorly formatted range" + bytes);
            }
        }


        if (obj[HashKey] != null)
            entry.Hash = obj[HashKey].ToString();
        return entry;
    }

}
