using System;

public class WaitingJob : DownloadJob
{
	public DataRecord CurrentEntry
	{
		get { return this.entry; }
	}
	protected override void AssignStatus()
	{
		this.UpdateStatus(0);
	}
	private DataRecord entry = new DataRecord();
	public WaitingJob(TextPair target, DataRecord record):base(target)
	{
		this.entry = record;
		this.UpdateStatus(0);
	}
	/// <summary>
	/// delay is in seconds, and a positive value appends the time the next poll is due. Any
	/// category other than Active or Queued throws.
	/// </summary>
	private void UpdateStatus(double delay)
	{
		if (CurrentEntry.Category == TransferState.Active)
		{
			Status = String.Format(StringTable.a(49564), DataRecord.CategoryToText(CurrentEntry.Category), cj.SecondValue, cj.FirstValue);
		}
		else if (CurrentEntry.Category == TransferState.Queued)
		{
			if (CurrentEntry.HasRange)
			{
				gc_ = CurrentEntry.RangeLength;
			}
			else
			{
				gc_ = CurrentEntry.TotalCount;
			}
			// The range is shown inclusive, so start 100 with length 50 prints 100 to 149.
			Status = String.Format(StringTable.a(49617), new object[]{(CurrentEntry.HasRange ? String.Format(StringTable.a(49663), DataRecord.CategoryToText(CurrentEntry.Category), CurrentEntry.RangeStart, (CurrentEntry.RangeStart + CurrentEntry.RangeLength) - 1) : DataRecord.CategoryToText(CurrentEntry.Category)), cj.SecondValue, CurrentEntry.Payload.d, cj.FirstValue, FormatNames.ToName(CurrentEntry.Status).ToLower()});
		}
		else
		{
			throw new System.Exception(StringTable.a(49464));
		}
		if (delay > 0)
		{
			Status += StringTable.a(49506) + DateTime.Now.AddSeconds(delay).ToString() + StringTable.a(49517);
		}
	}
	public override bool Do()
	{
		if (!base.Do())
		{
			return false;
		}
		if (this.cv)
		{
			return true;
		}
		if (CurrentEntry.Category == TransferState.Queued)
		{
			if (String.IsNullOrEmpty(CurrentEntry.Payload.cp_) || String.IsNullOrEmpty(CurrentEntry.Payload.d))
			{
				fy_ = StringTable.a(49523);
				fz_ = String.Format(StringTable.a(49478), global::UiText.ProductName);
				return false;
			}
		}
		while (true)
		{
			// The entry is reloaded on each pass with fw_ carried over. A failed load passes its
			// fy_ and fz_ up.
			var loader = new EntryLoader(this.cj, CurrentEntry.Host){fw_ = fw_};
			if (!WorkerPool.ProcessJob(loader))
			{
				fy_ = loader.fy_;
				fz_ = loader.fz_;
				return false;
			}
			this.entry = loader.Entry;
			if (loader.Entry.IsActive)
			{
				return true;
			}
			double wait = AppConfig.DefaultEntry.af.fj_ * 60;
			int minimumDelay;
			System.TimeSpan elapsed, remaining;
			elapsed = (DateTime.Now - this.entry.Timestamp);
			if (CurrentEntry.Category == TransferState.Queued)
			{
				switch (CurrentEntry.Status)
				{
					case ResultCode.Success:
						wait = 60;
						minimumDelay = 0;
						break;
					case ResultCode.Warning:
						minimumDelay = 10800;
						break;
					case ResultCode.Failure:
						minimumDelay = 18000;
						break;
					case ResultCode.Cancelled:
					default:
						Logger.Instance.Warning(StringTable.a(49317));
						minimumDelay = 0;
						break;
				}
			}
			else if (TransferState.Active == CurrentEntry.Category)
			{
				minimumDelay = 10800;
			}
			else
			{
				throw new System.Exception(StringTable.a(49292));
			}
			// While the entry is younger than minimumDelay, the time left replaces the default
			// wait, even when it is shorter. For example, a Warning entry stamped one hour ago
			// waits 10800 - 3600 = 7200 s.
			if (elapsed.Duration().TotalSeconds < minimumDelay)
			{
				remaining = (this.entry.Timestamp.AddSeconds(minimumDelay) - DateTime.Now);
				wait = remaining.TotalSeconds;
			}
			this.UpdateStatus(wait);
			// The one-second steps let cv be seen within a second. A fractional wait rounds up, so
			// 7200.4 gives 7201 sleeps.
			for (var second = 0; second < wait; second++)
			{
				if (this.cv)
				{
					return true;
				}
				System.Threading.Thread.Sleep(1000);
			}
		}
	}
	public override void Cancel()
	{
		IgnoreList.Add(CurrentEntry.Host);
		base.Cancel();
	}
}
