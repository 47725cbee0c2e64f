/*
 * Wraps another stream and limits how fast bytes pass through it. Every member forwards to the
 * wrapped stream, but Read and Write first call Throttle with the requested count. Throttle keeps
 * a running byte tally since a window start and sleeps when the average rate over that window
 * exceeds the limit. ResetWindow then restarts the window, but only once it is more than a second
 * old. A limit of zero or less turns throttling off.
 */
using System;
using System.IO;

public class ThrottledStream : Stream {
    private Stream baseStream;
    private long maxBytesPerSecond;
    private long byteCount;
    private long windowStart;
    /// <summary>
    /// Millisecond clock taken from Environment.TickCount. Because that value is an int that wraps,
    /// a difference can come out negative, and Throttle treats that the same as no elapsed time.
    /// </summary>
    protected static long TickMillis {
        get {
            return System.Environment.TickCount;
        }
    }
    public long MaxBytesPerSecond {
        get {
            return maxBytesPerSecond;
        }
        set {
            // A changed limit only clears the tally if the current window is already older than
            // one second; a newer window keeps counting against the new limit.
            if (MaxBytesPerSecond != value) {
                maxBytesPerSecond = value;
                this.ResetWindow();
            }
        }
    }
    public override bool CanRead {
        get {
            return baseStream.CanRead;
        }
    }
    public override bool CanSeek {
        get {
            return baseStream.CanSeek;
        }
    }
    public override bool CanWrite {
        get {
            return baseStream.CanWrite;
        }
    }
    public override long Length {
        get {
            return baseStream.Length;
        }
    }
    public override long Position {
        get {
            return baseStream.Position;
        }
        set {
            baseStream.Position = value;
        }
    }
    public ThrottledStream(Stream stream) : this(stream, 0L) {
    }
    /// <summary>
    /// Zero is accepted and means unlimited; only negative rates are rejected.
    /// </summary>
    public ThrottledStream(Stream stream, long bytesPerSecond) {
        if (stream == null) {
            throw new System.ArgumentNullException(StringResources.GetString(54269));
        }
        if (bytesPerSecond < 0L) {
            throw new System.ArgumentOutOfRangeException(StringResources.GetString(54242), bytesPerSecond, StringResources.GetString(54236));
        }
        baseStream = stream;
        maxBytesPerSecond = bytesPerSecond;
        this.windowStart = TickMillis;
        this.byteCount = 0L;
    }
    public override void Flush() {
        baseStream.Flush();
    }
    public override int Read(byte[] buffer, int offset, int count) {
        // The tally is charged with the requested count before the call, not with the number of
        // bytes the wrapped stream actually returns.
        this.Throttle(count);
        return baseStream.Read(buffer, offset, count);
    }
    public override long Seek(long offset, SeekOrigin origin) {
        return baseStream.Seek(offset, origin);
    }
    public override void SetLength(long value) {
        baseStream.SetLength(value);
    }
    public override void Write(byte[] buffer, int offset, int count) {
        this.Throttle(count);
        baseStream.Write(buffer, offset, count);
    }
    public override string ToString() {
        return baseStream.ToString();
    }
    /// <summary>
    /// Example at a 1000 B/s limit: a tally of 3000 bytes after 1000 ms gives a rate of 3000. It
    /// then sleeps 3000*1000/1000 - 1000 = 2000 ms, after which the window, now about 3 s old, is
    /// reset.
    /// </summary>
    protected void Throttle(int count) {
        if (maxBytesPerSecond <= 0L) {
            return;
        }
        if (count <= 0) {
            return;
        }
        this.byteCount += count;
        long elapsed = TickMillis - this.windowStart;
        if (elapsed <= 0L) {
            return;
        }
        if (this.byteCount * 1000L / elapsed <= maxBytesPerSecond) {
            return;
        }
        int sleepMillis = (int)(this.byteCount * 1000L / maxBytesPerSecond - elapsed);
        // A computed wait of one millisecond or less is skipped, and the window is left as it is.
        if (sleepMillis > 1) {
            try {
                System.Threading.Thread.Sleep(sleepMillis);
            } catch (System.Threading.ThreadAbortException) {
            }
            this.ResetWindow();
        }
    }
    protected void ResetWindow() {
        long elapsed = TickMillis - this.windowStart;
        if (elapsed > 1000L) {
            this.byteCount = 0L;
            this.windowStart = TickMillis;
        }
    }
}
