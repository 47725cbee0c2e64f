/*
 * Wraps another stream and slows Read and Write to an average of BytesPerSecond by sleeping before
 * each call is passed on; zero turns throttling off. All other members pass straight to the
 * wrapped stream.
 */
using System;
using System.IO;
using System.Threading;

public class LimitedStream : Stream {
	public long BytesPerSecond {
		get {
			return this.bytesPerSecond;
		}

		set {
			if(value != this.bytesPerSecond) {
				this.bytesPerSecond = value;
				this.ResetWindow ();
			}
		}
	}

	/// <summary>
	/// Milliseconds from Environment.TickCount, widened to long.
	/// </summary>
	protected static long CurrentTicks {
		get {
			return Environment.TickCount;
		}
	}

	public override bool CanRead {
		get {
			return this.baseStream.CanRead;
		}
	}

	public override bool CanSeek {
		get {
			return this.baseStream.CanSeek;
		}
	}

	public override bool CanWrite {
		get {
			return this.baseStream.CanWrite;
		}
	}

	public override long Length {
		get {
			return this.baseStream.Length;
		}
	}

	public override long Position { 
		get {
			return this.baseStream.Position;
		}

		set {
			this.baseStream.Position = value;
		}
	} 

	public LimitedStream(Stream baseStream) : this(baseStream, 0) {

	}

	public LimitedStream(Stream baseStream, long bytesPerSecond) {
		if(null == baseStream) {
			throw new ArgumentNullException (StringTable2.a(54446));
		}

		// Zero is allowed and means unlimited; only negative rates are rejected.
		if(bytesPerSecond < 0) {
			throw new ArgumentOutOfRangeException (StringTable2.a (54489), bytesPerSecond, StringTable2.a(54479));
		}

		this.baseStream = baseStream;
		this.bytesPerSecond = bytesPerSecond;
		this.byteCount = 0;
		this.windowStart = CurrentTicks;
	}

	public override void Flush() {
		this.baseStream.Flush ();
	}

	public override int Read(byte[] buffer, int offset, int count) {
		// The requested count is charged, not the number of bytes the read returns.
		this.Throttle (count);
		return this.baseStream.Read (buffer, offset, count);
	}

	public override long Seek(long offset, SeekOrigin origin) {
		return this.baseStream.Seek (offset, origin);
	}

	public override void SetLength(long value) {
		this.baseStream.SetLength (value);
	}

	public override void Write(byte[] buffer, int offset, int count) {
		this.Throttle (count);
		this.baseStream.Write (buffer, offset, count);
	}

	public override string ToString() {
		return this.baseStream.ToString();
	}

	protected void Throttle(int count) {
		// The loop runs at most once; every path ends in a break.
		while(this.bytesPerSecond > 0) {
			if(count <= 0) {
				break;
			}

			this.byteCount += count;

			long elapsed = CurrentTicks - this.windowStart;
			
			if(elapsed > 0) {
				// Example: limit 1000 B/s and 3000 bytes over 1000 ms give rate 3000 and expected
				// 3000 ms, so it sleeps 2000 ms; waits of 1 ms or less are skipped.
				long rate = this.byteCount * 1000 / elapsed;
				
				if(rate > this.bytesPerSecond) {
					long expected = this.byteCount * 1000 / this.bytesPerSecond;
					int wait = (int) (expected - elapsed);
					
					if (wait > 1) {
						try {
							Thread.Sleep (wait);
						} catch(System.Threading.ThreadAbortException) {
						}

						// After a sleep the window restarts only if it is older than one second;
						// otherwise counting continues in the same window.
						this.ResetWindow ();
					}
				}
			}

			break;
		}
		
	}

	protected void ResetWindow() {
		long elapsed = CurrentTicks - this.windowStart;

		if(elapsed > 1000) {
			this.byteCount = 0;
			this.windowStart = CurrentTicks;
		}
	}

	private Stream baseStream;
	private long bytesPerSecond;
	private long byteCount;
	private long windowStart;
}
