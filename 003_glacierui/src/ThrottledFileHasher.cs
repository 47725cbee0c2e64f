/*
 * Provides hashing and stream copying for transfer tasks, updating progress figures while data
 * moves. MD5, SHA-256 and tree-hash computation each take the static SyncRoot lock, so only one of
 * them runs at a time across all instances. Each reads the stream in 1 MiB chunks, closes it when
 * done and returns an empty array when the task is stopping. A one-second timer, started and
 * stopped around each operation, turns TransferredBytes into an average rate in TotalBytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Timers;

public abstract class ThrottledFileHasher : RequestTask
{
	protected long sampleCount = 1;

	public CatalogItem CurrentState {
		get { return stateInfo; }
	}

	/// <summary>
	/// Throughput limit in bytes per second from the settings, for example 512 KB/s gives 524288;
	/// it is 0 when throttling is disabled.
	/// </summary>
	protected int BufferSize {
		get {
			if ( AppSettings2.AppContext.Throttling.Enabled ) {
				return ( AppSettings2.AppContext.Limits.KilobytesPerSecond * 1024 );
			}
			return 0;
		}
	}

	protected CatalogItem stateInfo = new CatalogItem(null, new SerializedDocument(null));

	private static int chunkSize = 1048576;

	protected static object SyncRoot = new object();

	private Timer ticker;

	/// <summary>
	/// Created on first use; while enabled it calls UpdateRate every second.
	/// </summary>
	protected Timer Ticker {
		get {
			if ( ticker == null ) {
				ticker = new Timer(1000);
				
				ticker.Elapsed += new ElapsedEventHandler(this.OnTickerElapsed);
			}

			return ticker;
		}
	}

	protected ThrottledFileHasher(TaskContext context) : base(context) {
	}

	private void OnTickerElapsed(object sender, ElapsedEventArgs e) {
		this.UpdateRate();
	}

	/// <summary>
	/// sampleCount counts ticks since the last reset, so TotalBytes holds the average per tick: 6
	/// MiB transferred by the third tick gives 2 MiB.
	/// </summary>
	private void UpdateRate() {
		this.TotalBytes = this.TransferredBytes / sampleCount++;
	}

	protected void ResetProgress() {
		sampleCount = 1;
		TransferredBytes = 0L;
		TotalBytes = 0L;
	}

	/// <summary>
	/// Copies in 32768-byte reads until the source is exhausted, ByteLimit is reached or the task
	/// stops. Every two seconds the current BufferSize is pushed to either stream that is a
	/// ClockUtil.
	/// </summary>
	protected void CopyStream(Stream source, Stream target, bool resetCounter) {
		if (resetCounter) {
			TransferredBytes = 0L;
		}
		if (isStopping) {
			return;
		}
		Ticker.Enabled = true;
		byte[] buffer = new byte[32769];
		int lastTick = Environment.TickCount;
		do {
			// While paused, each pass waits two seconds before reading again.
			if (isPaused) {
				System.Threading.Thread.Sleep(2000);
			}
			if (Environment.TickCount - lastTick > 2000) {
				if (source is ClockUtil) {
					((ClockUtil)source).BytesPerSecond = this.BufferSize;
				}
				if (target is ClockUtil) {
					((ClockUtil)target).BytesPerSecond = this.BufferSize;
				}
				lastTick = Environment.TickCount;
			}
			int read = source.Read(buffer, 0, 32768);
			if (read <= 0) {
				break;
			}
			target.Write(buffer, 0, read);
			TransferredBytes += read;
		}
		while (TransferredBytes < ByteLimit && !isStopping);
		// Counters are cleared when the copy ends, so TransferredBytes does not carry into the
		// next call.
		this.ResetProgress();
		Ticker.Enabled = false;
	}

	/// <summary>
	/// The chunk that brings the total to length goes through TransformFinalBlock and earlier ones
	/// through TransformBlock; for 2.5 MiB, reads of 1, 1 and 0.5 MiB end on the third. After more
	/// than 100 empty reads it throws, so a stream shorter than length fails rather than looping
	/// forever.
	/// </summary>
	protected byte[] ComputeMd5(FileStream stream, long length) {
		object syncObject;
		System.Threading.Monitor.Enter(syncObject = ThrottledFileHasher.SyncRoot);
		try {
			this.ResetProgress();
			Ticker.Enabled = true;
			int emptyReads = 0;
			byte[] result;
			try {
				byte[] buffer = new byte[ThrottledFileHasher.chunkSize];
				MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
				int read = 0;
				long total = 0;
				while (total < length) {
					if (isStopping) {
						return new byte[0];
					}
					read = stream.Read(buffer, 0, ThrottledFileHasher.chunkSize);
					if (read < 1) {
						emptyReads++;
					}
					if (emptyReads > 100) {
						throw new Exception(StringTable.Get(1967));
					}
					total += read;
					this.TransferredBytes += read;
					if (total >= length) {
						md5.TransformFinalBlock(buffer, 0, read);
						break;
					}
					md5.TransformBlock(buffer, 0, read, buffer, 0);
				}
				// An empty file never reaches the final block in the loop.
				if (length < 1) {
					md5.TransformFinalBlock(buffer, 0, 0);
				}
				result = md5.Hash;
			} finally {
				this.ResetProgress();
				Ticker.Enabled = false;
				if (stream != null) {
					stream.Close();
				}
			}
			return result;
		}
		finally {
			System.Threading.Monitor.Exit(syncObject);
		}
	}

	/// <summary>
	/// Same chunked procedure as ComputeMd5, using SHA-256 and also disposing the stream.
	/// </summary>
	protected byte[] ComputeSha256(FileStream stream, long length) {
		object syncObject;
		System.Threading.Monitor.Enter(syncObject = ThrottledFileHasher.SyncRoot);
		byte[] result;
		try {
			this.ResetProgress();
			Ticker.Enabled = true;
			try {
				byte[] buffer = new byte[ThrottledFileHasher.chunkSize];
				int read = 0;
				int emptyReads = 0;
				SHA256Managed sha256 = new SHA256Managed();
				long total = 0L;
				while (total < length) {
					if (isStopping) {
						return new byte[0];
					}
					read = stream.Read(buffer, 0, ThrottledFileHasher.chunkSize);
					if (read < 1) {
						emptyReads++;
					}
					if (emptyReads > 100) {
						throw new Exception(StringTable.Get(1150));
					}
					total += read;
					this.TransferredBytes += read;
					if (total >= length) {
						sha256.TransformFinalBlock(buffer, 0, read);
						break;
					}
					sha256.TransformBlock(buffer, 0, read, buffer, 0);
				}
				// An empty file never reaches the final block in the loop.
				if (length < 1) {
					sha256.TransformFinalBlock(buffer, 0, 0);
				}
				result = sha256.Hash;
			} finally {
				this.ResetProgress();
				Ticker.Enabled = false;
				if (stream != null) {
					try {
						stream.Close();
						stream.Dispose();
					}
					catch (IOException) {
						throw;
					}
				}
			}
		}
		finally {
			System.Threading.Monitor.Exit(syncObject);
		}
		return result;
	}

	/// <summary>
	/// Hashes each 1 MiB chunk with SHA-256, then combines the results pairwise into one root hash,
	/// holding the lock for both phases.
	/// </summary>
	protected byte[] ComputeTreeHash(FileStream stream, long length) {
		byte[] result;
		object syncObject;
		System.Threading.Monitor.Enter(syncObject = ThrottledFileHasher.SyncRoot);
		try {
			byte[][] chunkHashes = this.ReadChunkHashes(stream, length);
			if (isStopping) {
				result = new byte[0];
			}
			else {
				result = this.CombineHashes(chunkHashes);
			}
		} finally {
			System.Threading.Monitor.Exit(syncObject);
		}
		return result;
	}

	private byte[][] ReadChunkHashes(FileStream stream, long length) {
		// Ceiling division: 2.5 MiB gives three chunks, and a zero length yields a single hash of
		// empty input.
		long chunkCount = length / (long)ThrottledFileHasher.chunkSize;
		if (length % ThrottledFileHasher.chunkSize > 0L) {
			chunkCount++;
		}
		if (0L == chunkCount) {
			return new byte[1][]
				{
					this.HashBlock(new byte[0], 0)
				};
		}
		byte[][] hashes = new byte[(int)chunkCount][];
		this.ResetProgress();
		Ticker.Enabled = true;
		try {
			byte[] buffer = new byte[ThrottledFileHasher.chunkSize];
			int index = 0;
			long total = 0L;
			int read;
			// Ends at length or at end of stream; the finally closes the stream either way.
			while (total < length && (read = stream.Read(buffer, 0, ThrottledFileHasher.chunkSize)) > 0) {
				if ( isStopping ) {
					return new byte[0][];
				}
				hashes[index++] = this.HashBlock(buffer, read);
				total += read;
				this.TransferredBytes += read;
			}
			return hashes;
		} finally {
			this.ResetProgress();
			Ticker.Enabled = false;
			if (stream != null) {
				try {
					stream.Close();
					stream.Dispose();
				}
				catch (IOException) {
					throw;
				}
			}
		}
	}

	private byte[] CombineHashes(byte[][] hashes) {
		while ( hashes.GetLength(0) > 1 ) {
			if ( isStopping ) {
				return new byte[0];
			}
			// Each level halves the list, rounding up: five hashes become three, then two, then
			// one.
			int count = hashes.GetLength(0) / 2;
			if ( hashes.GetLength(0) % 2 != 0 ) {
				count++;
			}
			byte[][] combined = new byte[count][];
			int target = 0;
			for (int source = 0; source < hashes.GetLength(0); source += 2) {
				if ( isStopping ) {
					return new byte[0];
				}
				if ( hashes.GetLength(0) - source > 1 ) {
					byte[] left = hashes[source];
					byte[] right = hashes[source + 1];
					byte[] joined = new byte[left.Length + right.Length];
					Buffer.BlockCopy(left, 0, joined, 0, left.Length);
					Buffer.BlockCopy(right, 0, joined, left.Length, right.Length);
					combined[target] = this.HashBlock(joined, joined.Length);
				}
				else {
					// An odd last hash moves up to the next level unchanged.
					combined[target] = hashes[source];
				}
				target++;
			}
			hashes = combined;
		}
		return hashes[0];
	}

	private byte[] HashBlock(byte[] data, int count) {
		return SHA256.Create().ComputeHash(data, 0, count);
	}

	public override void Finally() {
		base.Finally();
		// Stops the rate timer even if an operation ended early.
		Ticker.Enabled = false;
	}
	protected class HashAbortedException : Exception
	{
		public HashAbortedException()
		{
		}
	}
}
