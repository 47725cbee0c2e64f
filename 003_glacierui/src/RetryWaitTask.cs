using System;
using System.Web.Script.Serialization;

/// <summary>
/// Polls a job until it is active and sleeps between polls. The delay is chosen from the job kind
/// and retrieval speed. A stop request ends the task with success.
/// </summary>
public class RetryWaitTask : ApiRequest
{
	public PageDescriptor Target
	{
		get
		{
			return this.record;
		}
	}

	protected override void AssignStatus()
	{
		this.UpdateStatus(0);
	}

	private PageDescriptor record = new PageDescriptor();

	public RetryWaitTask(AppContext context, PageDescriptor target) : base(context)
	{
		this.record = target;
		this.UpdateStatus(0);
	}

	/// <summary>
	/// A positive delaySeconds appends the next check time to the status. Archive jobs also set
	/// TimeoutTicks from the range count, or from the full length when no range is set.
	/// </summary>
	private void UpdateStatus(double delaySeconds)
	{
		switch (Target.Kind)
		{
		case ContentKind.Inventory:
			this.Status = string.Format(StringResources.GetString(63273), PageDescriptor.KindToString(this.Target.Kind), Config.b, Config.a);
			break;
		case ContentKind.Archive:
			long size;
			if (Target.HasRange)
				size = this.Target.Count;
			else
				size = this.Target.Length;
			this.TimeoutTicks = size;

			string label;
			// The range end is inclusive: start 100 with count 50 shows 100 to 149.
			if (this.Target.HasRange)
				label = string.Format(StringResources.GetString(63242), PageDescriptor.KindToString(this.Target.Kind), this.Target.Start, this.Target.Start + this.Target.Count - 1L);
			else
				label = PageDescriptor.KindToString(this.Target.Kind);

			this.Status = string.Format(StringResources.GetString(63332), new object[] { label, Config.b, this.Target.Meta.d, Config.a, KindNames.ToText(this.Target.Status).ToLower() });
			break;
		default:
			throw new Exception(StringResources.GetString(63309));
		}
		if (delaySeconds > 0)
			this.Status += StringResources.GetString(63639) + DateTime.Now.AddSeconds(delaySeconds) + StringResources.GetString(63640);
	}

	public override bool Do()
	{
		if (!base.Do()) return false;
		if (this.StopRequested) return true;

		if (this.Target.Kind == ContentKind.Archive)
		{
			// Archive jobs need both meta values. Without them the task fails before any request
			// is made.
			if (String.IsNullOrEmpty(Target.Meta.bq_) == true || String.IsNullOrEmpty(Target.Meta.d) == true)
			{
				this.ErrorCode = StringResources.GetString(63622);
				this.ErrorText = string.Format(StringResources.GetString(63731), ReportTexts.CompanyName);
				return false;
			}
		}

		while (true)
		{
			FetchEntryTask describe = new FetchEntryTask(this.Config, this.Target.Description)
			{
				Credentials = this.Credentials
			};
			if (!TaskQueue.d(describe))
			{
				this.ErrorCode = describe.ErrorCode;
				this.ErrorText = describe.ErrorText;
				return false;
			}
			// Target returns this record, so from here on the kind and status come from the latest
			// lookup.
			this.record = describe.Record;

			if (describe.Record.IsActive) return true;

			// The default wait is the configured value times 60, e.g. 5 gives 300 seconds.
			double waitSeconds = (AppContext3.ey_.af.ev_ * 60);
			TimeSpan elapsed = DateTime.Now - this.record.Timestamp;
			int expectedSeconds = 0;

			if (this.Target.Kind == ContentKind.Archive)
			{
				switch (this.Target.Status)
				{
				// Expedited jobs are checked every minute from the start.
				case Availability.Expedited:
					waitSeconds = 60;
					expectedSeconds = 0;
					break;
				case Availability.Standard:
					expectedSeconds = 3 * 60 * 60;
					break;
				case Availability.Bulk:
					expectedSeconds = 5 * 60 * 60;
					break;
				default:
					Logger.Logger.j(StringResources.GetString(63696));
					expectedSeconds = 0;
					break;
				}
			}
			else if (this.Target.Kind == ContentKind.Inventory)
			{
				expectedSeconds = 3 * 60 * 60;
			}
			else
			{
				throw new Exception(StringResources.GetString(63545));
			}

			// Within the expected time, the task waits until that time ends. A standard job
			// created 1 hour ago waits 7200 seconds. Duration() makes a timestamp in the future
			// count as elapsed time too.
			if (elapsed.Duration().TotalSeconds < expectedSeconds)
			{
				TimeSpan remaining = this.record.Timestamp.AddSeconds(expectedSeconds) - DateTime.Now;
				waitSeconds = remaining.TotalSeconds;
			}
			this.UpdateStatus(waitSeconds);

			// Sleeping one second at a time lets a stop be seen within about a second. A
			// fractional wait rounds up: 2.5 runs three iterations.
			for (int second = 0; second < waitSeconds; second++)
			{
				if (this.StopRequested) return true;
				System.Threading.Thread.Sleep(1000);
			}
		}
	}

	/// <summary>
	/// Uses the Description of the latest record fetched by polling.
	/// </summary>
	public override void Cancel()
	{
		StartupTasks.c(this.Target.Description);
		base.Cancel();
	}
}
