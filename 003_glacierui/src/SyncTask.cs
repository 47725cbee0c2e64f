/*
 * Polls a remote job until it reports completion, replacing the stored ItemInfo with each fetch
 * result. Between polls it sleeps in one-second steps, so a stop request ends the wait within
 * about a second. Cancel removes the job from TaskCleanup before the base cancellation runs.
 */
using System;
using System.Threading;

public class SyncTask : RequestTask
{
	private ItemInfo state = new ItemInfo();

	public ItemInfo CurrentState => state;

	public SyncTask(TaskContext context, ItemInfo item)
		: base(context)
	{
		state = item;
		UpdateStatus(0.0);
	}

	protected override void AssignStatus()
	{
		UpdateStatus(0.0);
	}

	private void UpdateStatus(double delaySeconds)
	{
		// Only kinds 1 and 0 are handled; any other kind throws.
		switch (CurrentState.Kind)
		{
		case 1:
			Status = string.Format(StringTable.Get(46667), ItemInfo.DescribeKind(CurrentState.Kind), config.Label, config.Key);
			break;
		case 0:
		{
			ByteLimit = CurrentState.HasRange ? CurrentState.PartLength : CurrentState.Size;
			// The range end is inclusive: PartStart 0 with PartLength 1048576 shows 0 to 1048575.
			string text = ((!CurrentState.HasRange) ? ItemInfo.DescribeKind(CurrentState.Kind) : string.Format(StringTable.Get(46708), ItemInfo.DescribeKind(CurrentState.Kind), CurrentState.PartStart, CurrentState.PartStart + CurrentState.PartLength - 1));
			Status = string.Format(StringTable.Get(46622), text, config.Label, CurrentState.Vault.Name, config.Key);
			break;
		}
		default:
			throw new Exception(StringTable.Get(46643));
		}
		// A next-poll time is appended only for a positive delay; the constructor and AssignStatus
		// pass 0.
		if (!(delaySeconds <= 0.0))
		{
			Status = Status + StringTable.Get(46807) + DateTime.Now.AddSeconds(delaySeconds).ToString() + StringTable.Get(46784);
		}
	}

	public override bool Execute()
	{
		if (!base.Execute())
		{
			return false;
		}
		if (isStopping)
		{
			return true;
		}
		// A kind-0 job needs both a vault ID and a name; otherwise it fails with its label and
		// target set.
		if (CurrentState.Kind == 0 && (string.IsNullOrEmpty(CurrentState.Vault.Id) || string.IsNullOrEmpty(CurrentState.Vault.Name)))
		{
			RequestLabel = StringTable.Get(46790);
			RequestTarget = string.Format(StringTable.Get(46827), MessageTexts.edition);
			return false;
		}
		while (true)
		{
			RemoteJsonFetch fetch = new RemoteJsonFetch(config, CurrentState.JobId);
			fetch.Credentials = Credentials;
			if (!ActivationClient.d(fetch))
			{
				RequestLabel = fetch.RequestLabel;
				RequestTarget = fetch.RequestTarget;
				return false;
			}
			state = fetch.Context;
			if (fetch.Context.Completed)
			{
				return true;
			}
			double wait = AppSettings2.AppContext.Options.PollMinutes * 60;
			TimeSpan elapsed = DateTime.Now - state.CreationDate;
			// Within four hours of creation, the wait runs until that mark. A job created one hour
			// ago waits about 10800 s; after that, PollMinutes 15 gives 900 s.
			if (elapsed.TotalHours < 4.0)
			{
				TimeSpan remaining = state.CreationDate.AddHours(4.0) - DateTime.Now;
				wait = remaining.TotalSeconds;
			}
			UpdateStatus(wait);
			// A fractional wait rounds up (10800.4 gives 10801 sleeps), and a wait of zero or less
			// re-polls at once.
			for (int i = 0; i < wait; i++)
			{
				if (isStopping)
				{
					return true;
				}
				Thread.Sleep(1000);
			}
		}
	}

	public override void Cancel()
	{
		TaskCleanup.Remove(CurrentState.JobId);
		base.Cancel();
	}
}
