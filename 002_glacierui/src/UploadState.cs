/*
 * Shared machinery for long-running transfer and hashing work. It copies between streams with
 * optional throttling and computes MD5, SHA-256, or a SHA-256 tree hash over 1 MiB chunks,
 * counting bytes into Progress as it goes. A lazily created one-second timer samples Progress into
 * Total while an operation runs, and ResetProgress clears both afterwards. The three hash entry
 * points lock one static SyncRoot, so only one hash runs at a time across all instances.
 * Cancellation makes the hash methods return an empty array rather than throw.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Timers;

public abstract class UploadState : AppInfo
{
    private Timer progressTimer;

    public FileEntry Progress2
    {
        get
        {
            return Tracker;
        }
    }

    /// <summary>
    /// Converts the setting from KiB to bytes, so 64 becomes 65536; without the debug flag it
    /// yields 0. CopyStream applies this value as BytesPerSecond on any LimitedStream end.
    /// </summary>
    protected int BufferSize
    {
        get
        {
            if (!AppSettings.Instance.EnableDebug.Value)
                return 0;
            else
                return AppSettings.Instance.BufferSize.Value * 1024;
        }
    }

    /// <summary>
    /// Entry built from a null name and record, exposed read-only as Progress2.
    /// </summary>
    protected FileEntry Tracker = new FileEntry((string)null, new FileRecord((string)null));

    protected long SampleCount = 1L;

    protected UploadState(TaskContext context) : base(context)
    {
    }

    /// <summary>
    /// Created on first use and never replaced. Its Elapsed handler runs on a thread-pool thread
    /// and calls UpdateAverage once a second while Enabled.
    /// </summary>
    protected Timer ProgressTimer
    {
        get
        {
            if (progressTimer == null)
            {
                progressTimer = new Timer(1000);
                progressTimer.Elapsed += this.OnTimerElapsed;
            }

            return progressTimer;
        }
    }

    /// <summary>
    /// Average bytes per tick since the last reset. SampleCount starts at 1, so if Progress is
    /// 3,000,000 on the third tick, Total becomes 1,000,000 and SampleCount moves to 4.
    /// </summary>
    private void UpdateAverage()
    {
        Total = Progress / SampleCount++;
    }

    protected void ResetProgress()
    {
        SampleCount = 1;
        Total = 0;
        Progress = 0;
    }

    /// <summary>
    /// Copies in reads of up to 32 KiB until the source returns nothing, Progress reaches Offset,
    /// or cancellation is requested. resetProgress only zeroes Progress beforehand; after the loop
    /// the whole progress state is cleared either way.
    /// </summary>
    protected void CopyStream(Stream source, Stream destination, bool resetProgress)
    {
        if (resetProgress)
            Progress = 0;

        if (isCancelRequested)
            return;

        ProgressTimer.Enabled = true;

        byte[] buffer = new byte[32769];

        int read = 0;
        int lastTick = System.Environment.TickCount;

        do
        {
            // While suspended, each pass waits two seconds but still reads one block before
            // checking again.
            if (suspended)
                System.Threading.Thread.Sleep(1000 * 2);

            // Every two seconds the rate is re-read from BufferSize, so a settings change reaches
            // a copy that is already running.
            if ((System.Environment.TickCount - lastTick) > (1000 * 2))
            {
                if (source is LimitedStream)
                    ((LimitedStream)source).BytesPerSecond = BufferSize;

                if (destination is LimitedStream)
                    ((LimitedStream)destination).BytesPerSecond = BufferSize;

                lastTick = System.Environment.TickCount;
            }

            read = source.Read(buffer, 0, 1024 * 32);

            if (read < 1)
                break;

            destination.Write(buffer, 0, read);

            Progress += read;

            if (Progress >= Offset)
                break;
        } while (!isCancelRequested);

        this.ResetProgress();

        ProgressTimer.Enabled = false;
    }

    /// <summary>
    /// Hashes exactly length bytes, read in ChunkSize pieces, and passes the piece that reaches
    /// length to TransformFinalBlock. The stream is closed in finally, so callers cannot reuse it.
    /// </summary>
    protected byte[] ComputeMd5(FileStream stream, long length)
    {
        lock (SyncRoot)
        {
            this.ResetProgress();
            ProgressTimer.Enabled = true;

            int failures = 0;

            try
            {
                byte[] buffer = new byte[ChunkSize];
                int read = 0;
                MD5 md5 = new MD5CryptoServiceProvider();
                long total = 0;

                while (total < length)
                {
                    if (isCancelRequested)
                        return new byte[0];

                    read = stream.Read(buffer, 0, ChunkSize);

                    // A zero-byte read adds no data. After 101 such reads the loop throws instead
                    // of spinning forever.
                    if (read < 1)
                        failures++;

                    if (failures > 100)
                        throw new Exception(StringTable2.Get(31027));

                    total += read;
                    Progress += read;

                    if (total >= length)
                        md5.TransformFinalBlock(buffer, 0, read);
                    else
                        md5.TransformBlock(buffer, 0, read, buffer, 0);
                }

                // For length 0 the loop never runs, so the hash is finalized on empty input to
                // give the digest of no data.
                if (length < 1)
                    md5.TransformFinalBlock(buffer, 0, 0);

                return md5.Hash;
            }
            finally
            {
                this.ResetProgress();
                ProgressTimer.Enabled = false;
                if (stream != null)
                    stream.Close();
            }
        }
    }

    /// <summary>
    /// Uses the same read loop, failure limit and empty-input handling as ComputeMd5, but with
    /// SHA-256. It also disposes the stream, and an IOException from closing is rethrown unchanged.
    /// </summary>
    protected byte[] ComputeSha256(FileStream stream, long length)
    {
        lock (SyncRoot)
        {
            this.ResetProgress();
            ProgressTimer.Enabled = true;

            try
            {
                byte[] buffer = new byte[ChunkSize];
                SHA256 sha = new SHA256Managed();
                int read = 0;
                int failures = 0;
                long total = 0L;

                while (total < length)
                {
                    if (isCancelRequested)
                        return new byte[0];

                    read = stream.Read(buffer, 0, ChunkSize);

                    if (read < 1)
                        failures++;

                    if (failures > 100)
                        throw new Exception(StringTable2.Get(31044));

                    total += read;
                    Progress += read;

                    if (total >= length)
                        sha.TransformFinalBlock(buffer, 0, read);
                    else
                        sha.TransformBlock(buffer, 0, read, buffer, 0);
                }

                if (length < 1)
                    sha.TransformFinalBlock(buffer, 0, 0);

                return sha.Hash;
            }
            finally
            {
                this.ResetProgress();
                ProgressTimer.Enabled = false;

                if (stream != null)
                    try
                    {
                        stream.Close();
                        stream.Dispose();
                    }
                    catch (IOException)
                    {
                        throw;
                    }
            }
        }
    }

    /// <summary>
    /// Hashes each 1 MiB chunk with SHA-256, then folds the hashes pairwise into one root. The lock
    /// is held across both phases.
    /// </summary>
    protected byte[] ComputeChunkedHash(FileStream stream, long length)
    {
        lock (SyncRoot)
        {
            var hashes = this.ReadChunkHashes(stream, length);

            if (isCancelRequested)
                return new byte[0];

            return this.BuildTreeHash(hashes);
        }
    }

    private byte[][] ReadChunkHashes(FileStream stream, long length)
    {
        // Rounds up: 2.5 MiB gives 2 full chunks plus a remainder, so 3 hashes, while exactly 2
        // MiB gives 2.
        long chunkCount = length / ChunkSize;
        long lastChunkSize = length % ChunkSize;

        if (lastChunkSize > 0)
            chunkCount = chunkCount + 1; // segments plus last segment

        // An empty file still yields one leaf, the SHA-256 of no bytes, so BuildTreeHash has a
        // root to return.
        if (chunkCount == 0)
        {
            var noBytes = new byte[1][];

            noBytes[0] = this.HashBlock(new byte[0], 0);

            return noBytes;
        }

        byte[][] hashes = new byte[(int)chunkCount][];

        this.ResetProgress();

        ProgressTimer.Enabled = true;

        try
        {
            var segmentBuilderBytes = new byte[ChunkSize];

            long segmentsSize = 0;
            int index = 0;
            int read;

            // Stops at length bytes or at end of stream, whichever comes first. Each leaf covers
            // the bytes of one read.
            while (segmentsSize < length && (read = stream.Read(segmentBuilderBytes, 0, ChunkSize)) > 0)
            {
                if (isCancelRequested)
                    return new byte[0][];

                hashes[index++] = this.HashBlock(segmentBuilderBytes, read);
                segmentsSize += read;
                Progress += read;
            }

            return hashes;
        }
        finally
        {
            this.ResetProgress();
            ProgressTimer.Enabled = false;
            if (stream != null)
                try
                {
                    stream.Close();
                    stream.Dispose();
                }
                catch (IOException)
                {
                    throw;
                }
        }
    }

    /// <summary>
    /// Each pass halves the list: adjacent pairs are concatenated and hashed, and an odd last hash
    /// is carried up unchanged. With three leaves, pass one gives H(h0+h1) and h2, and pass two
    /// gives H(H(h0+h1)+h2).
    /// </summary>
    private byte[] BuildTreeHash(byte[][] hashes)
    {
        byte[][] level = hashes;

        while (level.Length > 1)
        {
            if (isCancelRequested)
                return new byte[0];

            // Rounds half up, so 5 hashes become 3.
            int count = level.Length / 2;

            if (level.Length % 2 != 0)
                count++;

            byte[][] nextLevel = new byte[count][];

            int source = 0;
            int target = 0;

            while (source < level.Length)
            {
                if (isCancelRequested)
                    return new byte[0];

                if (level.Length - source > 1)
                {
                    byte[] left = level[source];
                    byte[] right = level[source + 1];

                    byte[] combined = new byte[left.Length + right.Length];

                    Buffer.BlockCopy(left, 0, combined, 0, left.Length);
                    Buffer.BlockCopy(right, 0, combined, left.Length, right.Length);

                    nextLevel[target] = this.HashBlock(combined, combined.Length);
                }
                else
                {
                    nextLevel[target] = level[source];
                }

                source += 2;
                target++;
            }

            level = nextLevel;
        }

        return level[0];
    }

    private byte[] HashBlock(byte[] data, int count)
    {
        SHA256 sha = SHA256.Create();
        byte[] hash = sha.ComputeHash(data, 0, count);

        return hash;
    }

    /// <summary>
    /// Stops the sampling timer after the base cleanup, in case an operation left it running.
    /// </summary>
    public override void Finally()
    {
        base.Finally();

        ProgressTimer.Enabled = false;
    }

    private void OnTimerElapsed(object sender, ElapsedEventArgs e)
    {
        this.UpdateAverage();
    }

    /// <summary>
    /// One MiB, used both as the read size for hashing and as the tree hash leaf size.
    /// </summary>
    private static int ChunkSize = 1024 * 1024;

    protected static object SyncRoot = new object();

    protected class HashException : Exception
    {
        public HashException()
        {

        }
    }
}
