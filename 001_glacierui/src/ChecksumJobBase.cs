/*
 * Computes MD5, SHA-256 and chunked SHA-256 tree hashes of a file stream and copies streams, while
 * feeding byte progress into ga_ and a speed figure into gb_. Each hashing or copy run resets the
 * counters, turns on a one-second timer whose tick recomputes gb_, and resets and stops it again
 * when done. Every loop checks cv and returns early, with an empty result, once it is set. All
 * three hash paths lock one static object, so hashes run one at a time across all jobs.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Timers;

abstract public class ChecksumJobBase : DownloadJob
{
    /// <summary>
    /// One MiB: the read size for MD5 and SHA-256, and the size of each leaf in the tree hash.
    /// </summary>
    private static int ChunkSize = 1024 * 1024;
    /// <summary>
    /// Static, so every instance of every subclass shares this one lock.
    /// </summary>
    readonly protected static object SyncRoot = new object();
    private System.Timers.Timer progressTimer;
    /// <summary>
    /// Built from nulls so EntryRecord is never null before a subclass sets a real entry.
    /// </summary>
    protected CatalogEntry CurrentEntry = new CatalogEntry((string)null, new StoredValue((string)null));
    /// <summary>
    /// Starts at 1 so the first tick divides by one.
    /// </summary>
    protected long UpdateCount = 1;

    #region Names the other parts call these by
    /// <summary>
    /// Each member in this region only forwards to the member named in its body; none keeps state
    /// of its own.
    /// </summary>
    protected CatalogEntry UploadMetadata { get { return this.CurrentEntry; } }
    protected System.Timers.Timer Ticker { get { return this.ProgressTimer; } }
    protected void ResetProgress() { this.ResetState(); }
    public CatalogEntry CurrentState { get { return this.EntryRecord; } }
    protected byte[] ComputeMd5(FileStream stream, long length) { return this.ComputeFileHash(stream, length); }
    protected byte[] ComputeTreeHash(FileStream stream, long length) { return this.ComputeChunkedHash(stream, length); }
    public int bm_ { get { return this.BufferSize; } }
    protected void c(Stream source, Stream destination, bool resetProgress) { this.CopyStream(source, destination, resetProgress); }
    protected byte[] e(FileStream stream, long length) { return this.ComputeSha256(stream, length); }
    public byte[] f(FileStream stream, long length) { return this.ComputeChunkedHash(stream, length); }
    #endregion

    /// <summary>
    /// Becomes the MaxBytesPerSecond of any ThrottledStream that CopyStream touches: 0 when djm.fl_
    /// is false, otherwise fj_ kilobytes, e.g. fj_ = 512 gives 524288.
    /// </summary>
    protected int BufferSize
    {
        get
        {
            if (!AppConfig.DefaultEntry.djm.fl_)
                return 0;
            return AppConfig.DefaultEntry.djn.fj_ * 1024;
        }
    }

    public CatalogEntry EntryRecord
    {
        get
        {
            return this.CurrentEntry;
        }
    }

    protected ChecksumJobBase(TextPair brs) : base(brs)
    {
    }

    protected System.Timers.Timer ProgressTimer
    {
        get
        {
            // Created on first use, so the Elapsed handler is attached only once.
            if (this.progressTimer == null)
            {
                this.progressTimer = new System.Timers.Timer(1000);
                this.progressTimer.Elapsed += new ElapsedEventHandler(this.OnTimerElapsed);
            }
            return this.progressTimer;
        }
    }

    //每秒速度加1,用于真实获取速度
    private void UpdateSpeed()
    {
        // Gives the average bytes per tick since the last reset: with ga_ at 2,000,000 on the
        // first tick gb_ is 2,000,000; at 5,000,000 on the second it is 2,500,000.
        gb_ = ga_ / UpdateCount++;
    }

    protected void ResetState()
    {
        UpdateCount = 1;
        ga_ = 0;
        gb_ = 0;
    }

    protected void CopyStream(Stream source, Stream destination, bool resetProgress)
    {
        if (resetProgress)
            ga_ = 0;

        // Returns before the timer is enabled, so nothing needs undoing.
        if (cv)
            return;

        ProgressTimer.Enabled = true;
        int read = 0;
        // One byte larger than each read asks for; only the first 32 KiB are ever filled.
        byte[] buffer = new byte[32 * 1024 + 1];
        do
        {
            // 如果是限速流，且限速值与设置不一致，就重新设置
            if (source is ThrottledStream && ((ThrottledStream)source).MaxBytesPerSecond != BufferSize)
                ((ThrottledStream)source).MaxBytesPerSecond = BufferSize;
            // 同上
            if (destination is ThrottledStream && ((ThrottledStream)destination).MaxBytesPerSecond != BufferSize)
                ((ThrottledStream)destination).MaxBytesPerSecond = BufferSize;

            // 读取指定大小的流信息到缓冲区
            read = source.Read(buffer, 0, 32 * 1024);
            // 写入
            destination.Write(buffer, 0, read);
            // The loop also ends once ga_ reaches gc_, even if the source has more; with
            // resetProgress false, ga_ keeps counting from an earlier copy.
            ga_ += read;
        }
        while (read > 0 && ga_ < gc_ && !cv);

        // Clears ga_, gb_ and the tick count, so the next run starts its progress and speed from
        // zero.
        ResetState();
        ProgressTimer.Enabled = false;
    }

    protected byte[] ComputeFileHash(FileStream stream, long length)
    {
        // Held for the whole run, so a second hash on any job waits here.
        lock (SyncRoot)
        {
            ResetState();
            ProgressTimer.Enabled = true;
            int failedReads = 0;
            try
            {
                byte[] buffer = new byte[ChunkSize];
                int read = 0;
                long total = 0;
                MD5CryptoServiceProvider hasher = new MD5CryptoServiceProvider();

                while (total < length)
                {
                    if (cv)
                        return new byte[0];

                    read = stream.Read(buffer, 0, ChunkSize);
                    // Counts every empty read over the whole run, not only consecutive ones.
                    if (read < 1)
                        ++failedReads;
                    if (failedReads > 100)
                        throw new Exception(StringTable.a(51425));

                    total += read;
                    ga_ += read;

                    // The read that reaches length closes the hash: for 2,621,440 bytes, two 1 MiB
                    // reads go through TransformBlock and the third, 524,288 bytes, through
                    // TransformFinalBlock.
                    if (total >= length)
                        hasher.TransformFinalBlock(buffer, 0, read);
                    else
                        hasher.TransformBlock(buffer, 0, read, buffer, 0);
                }

                // An empty file never reaches the final block in the loop.
                if (length < 1)
                    hasher.TransformFinalBlock(buffer, 0, 0);

                // Only valid after TransformFinalBlock; the cancel path returns earlier, before
                // reaching this.
                return hasher.Hash;
            }
            finally
            {
                ResetState();
                ProgressTimer.Enabled = false;
            }
        }
    }

    /// <summary>
    /// Same loop as ComputeFileHash, but with SHA-256 and its own message for too many empty reads.
    /// </summary>
    protected byte[] ComputeSha256(FileStream stream, long length)
    {
        lock (SyncRoot)
        {
            ResetState();
            ProgressTimer.Enabled = true;
            try
            {
                byte[] buffer = new byte[ChunkSize];
                int read = 0;
                long total = 0;
                int failedReads = 0;
                // 获取加密SHA256的对象
                SHA256CryptoServiceProvider hasher = new SHA256CryptoServiceProvider();

                while (total < length)
                {
                    if (cv)
                        return new byte[0];

                    read = stream.Read(buffer, 0, ChunkSize);
                    if (read < 1)
                        ++failedReads;
                    if (failedReads > 100)
                        throw new Exception(StringTable.a(51414));

                    total += read;
                    ga_ += read;

                    if (total >= length)
                        hasher.TransformFinalBlock(buffer, 0, read);
                    else
                        hasher.TransformBlock(buffer, 0, read, buffer, 0);
                }

                // An empty file never reaches the final block in the loop.
                if (length < 1)
                    hasher.TransformFinalBlock(buffer, 0, 0);

                return hasher.Hash;
            }
            finally
            {
                ResetState();
                ProgressTimer.Enabled = false;
            }
        }
    }

    protected byte[] ComputeChunkedHash(FileStream stream, long length)
    {
        lock (SyncRoot)
        {
            // Leaf hashing runs under the same lock as the tree step, so the pair is never
            // interleaved with another hash.
            byte[][] chunkHashes = this.ComputeChunkHashes(stream, length);
            if (this.cv)
                return new Byte[0];

            return this.ComputeTreeHash(chunkHashes);
        }
    }

    /// <summary>
    /// compute sha256
    /// </summary>
    private byte[][] ComputeChunkHashes(FileStream stream, long length)
    {
        // Rounds up: 2,500,000 bytes gives 2 full chunks plus a remainder, so 3.
        long chunkCount = length / ChunkSize;
        if (length % ChunkSize > 0)
            chunkCount++;

        if (chunkCount == 0)
        {
            // A zero-length input still yields one leaf, the hash of no bytes, so the tree step
            // has something to return.
            return new byte[][] { this.HashBytes(new byte[0], 0) };
        }

        byte[][] hashes = new byte[(int)chunkCount][];

        this.ResetState();
        ProgressTimer.Enabled = true;

        try
        {
            byte[] buffer = new byte[ChunkSize];
            long total = 0;
            int index = 0;
            int read;

            // Stops early if the stream returns no bytes before length is reached.
            while (total < length && (read = stream.Read(buffer, 0, ChunkSize)) > 0)
            {
                // The caller checks cv again right after this returns, so this empty result is
                // never passed to the tree step.
                if (this.cv)
                    return new byte[0][];

                hashes[index++] = this.HashBytes(buffer, read);
                total += read;
                ga_ += read;
            }

            return hashes;
        }
        finally
        {
            this.ResetState();
            ProgressTimer.Enabled = false;
        }
    }

    /// <summary>
    /// compute tree
    /// </summary>
    protected byte[] ComputeTreeHash(byte[][] level)
    {
        // Pairs leaves level by level until one is left: 5 leaves become 3, then 2, then 1.
        while (level.GetLength(0) > 1)
        {
            if (this.cv)
                return new Byte[0];

            // Half rounded up: 5 gives 2 + 1 = 3.
            int nextCount = level.GetLength(0) / 2 + level.GetLength(0) % 2;
            byte[][] next = new byte[nextCount][];

            int current;
            for (int target = current = 0; current < level.GetLength(0); target++)
            {
                if (this.cv)
                    return new Byte[0];

                if ((level.GetLength(0) - current) > 1)
                {
                    byte[] left = level[current];

                    byte[] right = level[current + 1];
                    byte[] joined = new byte[left.Length + right.Length];

                    Buffer.BlockCopy(left, 0, joined, 0, left.Length);
                    Buffer.BlockCopy(right, 0, joined, left.Length, right.Length);

                    next[target] = this.HashBytes(joined, joined.Length);
                }
                else
                {
                    // An odd last hash moves up unchanged, without being hashed again.
                    next[target] = level[current];
                }

                current += 2;
            }

            level = next;
        }
        return level[0];
    }

    /// <summary>
    /// 计算sha256
    /// </summary>
    private byte[] HashBytes(byte[] data, int length)
    {
        // The length argument lets the reused 1 MiB buffer hash only the bytes of a short last
        // chunk.
        return SHA256.Create().ComputeHash(data, 0, length);
    }

    public override void Finally()
    {
        base.Finally();
        // Stops the timer after the base cleanup, in case a run ended without reaching its own
        // finally.
        ProgressTimer.Enabled = false;
    }

    private void OnTimerElapsed(Object source, ElapsedEventArgs e)
    {
        // System.Timers.Timer raises Elapsed on a thread-pool thread, so this runs beside the copy
        // or hash loop.
        UpdateSpeed();
    }

    protected class CancelledException : Exception
    {
        public CancelledException()
        {
        }
    }
}
