/*
 * Copies streams and hashes files while tracking throughput. Each copy or hash loop adds the bytes
 * it handles to StartTicks. A one-second FlushTimer, enabled only while a loop runs, sets EndTicks
 * from those bytes. Every loop checks StopRequested and exits early; the hashing methods then
 * return an empty array. The hashing methods share the static SyncRoot lock, so only one hashes at
 * a time across all instances.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Timers;

public abstract class CacheBase : ApiRequest
{
	private Timer flushTimer;

	public CacheStore Store
	{
		get
		{
			return this.StoreInstance;
		}
	}

	/// <summary>
	/// Throughput cap handed to ThrottledStream ends in CopyStream: 0 unless the flag checked is
	/// on, otherwise the configured value times 1024, so 64 gives 65536.
	/// </summary>
	protected int BufferSize
	{
		get
		{
			if (!AppContext3.ey_.dgt.ex_)
			{
				return 0;
			}
			return AppContext3.ey_.dgu.ev_ * 1024;
		}
	}

	protected CacheStore StoreInstance = new CacheStore((string)null, new AppContext2((string)null));

	/// <summary>
	/// Divisor for UpdateRate; starting at 1, and going back to 1 on Reset, keeps the first tick
	/// from dividing by zero.
	/// </summary>
	protected long CallCount = 1L;

	protected CacheBase(AppContext context) : base(context)
	{
	}

	protected Timer FlushTimer
	{
		get
		{
			// Built once with a 1000 ms interval; callers only toggle Enabled, so the handler is
			// attached a single time.
			if (this.flushTimer == null)
			{
				this.flushTimer = new Timer(1000.0);
				this.flushTimer.Elapsed += this.OnFlushTimerElapsed;
			}
			return this.flushTimer;
		}
	}

	/// <summary>
	/// On each tick EndTicks becomes bytes per second averaged since Reset: 3,000,000 bytes on the
	/// third tick gives 1,000,000, and CallCount then moves to 4.
	/// </summary>
	private void UpdateRate()
	{
		long total = StartTicks;
		long count = this.CallCount;
		this.CallCount = count + 1L;
		EndTicks = total / count;
	}

	protected void Reset()
	{
		this.CallCount = 1L;
		StartTicks = 0L;
		EndTicks = 0L;
	}

	/// <summary>
	/// Copies in 32768-byte reads until the source ends, StartTicks reaches TimeoutTicks, or a stop
	/// is requested, then zeros the counters and disables the timer; if already stopped it returns
	/// without touching the streams.
	/// </summary>
	protected void CopyStream(Stream source, Stream destination, bool resetCounter)
	{
		if (resetCounter)
		{
			StartTicks = 0L;
		}
		if (this.StopRequested)
		{
			return;
		}
		FlushTimer.Enabled = true;
		int read = 0;
		byte[] buffer = new byte[32769];
		do
		{
			// Rechecked every pass so a changed BufferSize applies mid-copy to either end that is
			// a ThrottledStream.
			ThrottledStream throttledSource = source as ThrottledStream;
			if (throttledSource != null && throttledSource.MaxBytesPerSecond != BufferSize)
			{
				throttledSource.MaxBytesPerSecond = BufferSize;
			}
			ThrottledStream throttledDestination = destination as ThrottledStream;
			if (throttledDestination != null && throttledDestination.MaxBytesPerSecond != BufferSize)
			{
				throttledDestination.MaxBytesPerSecond = BufferSize;
			}
			read = source.Read(buffer, 0, 32768);
			if (read <= 0)
			{
				break;
			}
			destination.Write(buffer, 0, read);
			StartTicks += (long)read;
			// The last write can pass TimeoutTicks by up to one buffer before this stops the loop.
			if (StartTicks >= TimeoutTicks)
			{
				break;
			}
		}
		while (!this.StopRequested);
		this.Reset();
		FlushTimer.Enabled = false;
	}

	/// <summary>
	/// Hashes exactly length bytes in 1 MiB reads, sending the read that brings the total to length
	/// through TransformFinalBlock. Empty reads are counted, and the 101st throws, as happens when
	/// the file is shorter than length. The finally block resets the counters even on stop or
	/// throw.
	/// </summary>
	protected byte[] ComputeChecksum(FileStream file, long length)
	{
		byte[] result;
		lock (CacheBase.SyncRoot)
		{
			this.Reset();
			FlushTimer.Enabled = true;
			int failedReads = 0;
			try
			{
				byte[] buffer = new byte[CacheBase.BlockSize];
				int read = 0;
				long total = 0L;
				HashComputer hasher = new HashComputer();
				while (total < length)
				{
					if (this.StopRequested)
					{
						return new byte[0];
					}
					read = file.Read(buffer, 0, CacheBase.BlockSize);
					if (read < 1)
					{
						failedReads++;
					}
					if (failedReads > 100)
					{
						throw new Exception(StringResources.GetString(57370));
					}
					total += (long)read;
					StartTicks += (long)read;
					if (total >= length)
					{
						hasher.TransformFinalBlock(buffer, 0, read);
					}
					else
					{
						hasher.TransformBlock(buffer, 0, read, buffer, 0);
					}
				}
				// An empty file never reaches the final block in the loop.
				if (length < 1)
				{
					hasher.TransformFinalBlock(buffer, 0, 0);
				}
				result = hasher.Hash;
			}
			finally
			{
				this.Reset();
				FlushTimer.Enabled = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Same loop and empty-read limit as ComputeChecksum, but the result is a 32-byte SHA-256.
	/// </summary>
	protected byte[] ComputeSha256(FileStream file, long length)
	{
		byte[] result;
		lock (CacheBase.SyncRoot)
		{
			this.Reset();
			FlushTimer.Enabled = true;
			try
			{
				byte[] buffer = new byte[CacheBase.BlockSize];
				int read = 0;
				long total = 0L;
				int failedReads = 0;
				SHA256CryptoServiceProvider hasher = new SHA256CryptoServiceProvider();
				while (total < length)
				{
					if (this.StopRequested)
					{
						return new byte[0];
					}
					read = file.Read(buffer, 0, CacheBase.BlockSize);
					if (read < 1)
					{
						failedReads++;
					}
					if (failedReads > 100)
					{
						throw new Exception(StringResources.GetString(57449));
					}
					total += (long)read;
					StartTicks += (long)read;
					if (total >= length)
					{
						hasher.TransformFinalBlock(buffer, 0, read);
					}
					else
					{
						hasher.TransformBlock(buffer, 0, read, buffer, 0);
					}
				}
				// An empty file never reaches the final block in the loop.
				if (length < 1)
				{
					hasher.TransformFinalBlock(buffer, 0, 0);
				}
				result = hasher.Hash;
			}
			finally
			{
				this.Reset();
				FlushTimer.Enabled = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Tree hash: SHA-256 of each 1 MiB block, then pairwise hashes up to one root. The stop check
	/// between the steps matters because a stopped read yields an empty array, which CombineHashes
	/// would index past.
	/// </summary>
	protected byte[] ComputeBlockHashes(FileStream file, long length)
	{
		lock (CacheBase.SyncRoot)
		{
			byte[][] blockHashes = this.ReadBlockHashes(file, length);
			if (this.StopRequested)
			{
				return new byte[0];
			}
			return this.CombineHashes(blockHashes);
		}
	}

	private byte[][] ReadBlockHashes(FileStream file, long length)
	{
		// Length rounded up to whole blocks: 2.5 MiB gives 2 plus 1 for the remainder, so 3; an
		// empty file still gets one leaf, the hash of no bytes.
		long blockCount = length / CacheBase.BlockSize;
		long remainder = length % CacheBase.BlockSize;
		if (remainder > 0L)
		{
			blockCount++;
		}
		if (blockCount == 0L)
		{
			return new byte[][] { this.HashBlock(new byte[0], 0) };
		}
		byte[][] hashes = new byte[(int)blockCount][];
		this.Reset();
		FlushTimer.Enabled = true;
		byte[][] result;
		try
		{
			byte[] buffer = new byte[CacheBase.BlockSize];
			long total = 0L;
			int index = 0;
			int read;
			while (total < length && (read = file.Read(buffer, 0, CacheBase.BlockSize)) > 0)
			{
				if (this.StopRequested)
				{
					return new byte[0][];
				}
				hashes[index++] = this.HashBlock(buffer, read);
				total += (long)read;
				StartTicks += (long)read;
			}
			result = hashes;
		}
		finally
		{
			this.Reset();
			FlushTimer.Enabled = false;
		}
		return result;
	}

	/// <summary>
	/// Each pass hashes every left and right pair joined; an odd last item moves up unchanged, so
	/// five leaves go 5, 3, 2, 1.
	/// </summary>
	private byte[] CombineHashes(byte[][] hashes)
	{
		byte[][] level = hashes;
		while (level.GetLength(0) > 1)
		{
			if (this.StopRequested)
			{
				return new byte[0];
			}
			int count = level.GetLength(0) / 2;
			if (level.GetLength(0) % 2 != 0)
			{
				count++;
			}
			byte[][] nextLevel = new byte[count][];
			int target = 0;
			for (int index = 0; index < level.GetLength(0); index += 2)
			{
				if (this.StopRequested)
				{
					return new byte[0];
				}
				if (level.GetLength(0) - index > 1)
				{
					byte[] left = level[index];
					byte[] right = level[index + 1];
					byte[] combined = new byte[left.Length + right.Length];
					Buffer.BlockCopy(left, 0, combined, 0, left.Length);
					Buffer.BlockCopy(right, 0, combined, left.Length, right.Length);
					nextLevel[target] = this.HashBlock(combined, combined.Length);
				}
				else
				{
					nextLevel[target] = level[index];
				}
				target++;
			}
			level = nextLevel;
		}
		return level[0];
	}

	/// <summary>
	/// A fresh SHA256 per call hashes only the first count bytes, so a short last block covers just
	/// its data.
	/// </summary>
	private byte[] HashBlock(byte[] data, int count)
	{
		return SHA256.Create().ComputeHash(data, 0, count);
	}

	public override void Finally()
	{
		base.Finally();
		FlushTimer.Enabled = false;
	}

	private static int BlockSize = 1048576;

	protected static object SyncRoot = new object();

	private void OnFlushTimerElapsed(object sender, ElapsedEventArgs e)
	{
		this.UpdateRate();
	}

	protected class StoreException : Exception
	{
		public StoreException()
		{
		}
	}
}
