/// <summary>
/// Hands on the results of the vault jobs: a retrieval job that was started is waited for and its
/// output fetched; a fetched inventory becomes the vault's stored catalog; every stored catalog is
/// announced, so that a window showing that vault can reload it.
/// </summary>
public static class CacheWriter
{
	public delegate void CatalogHandler(TaskContext vault, Catalog catalog);

	public static event CatalogHandler CatalogWritten;

	public static void WriteCatalog(TaskContext vault, Catalog catalog)
	{
		CatalogHandler handler = CatalogWritten;
		if (handler != null)
		{
			handler(vault, catalog);
		}
	}

	public static void a(TaskContext vault, Catalog catalog)
	{
		WriteCatalog(vault, catalog);
	}

	/// <summary>
	/// A job was started for the vault: a task waits until the service has the job's output, and
	/// the output is then fetched.
	/// </summary>
	public static void WriteContext(TaskContext vault, ItemInfo job)
	{
		SyncTask wait = new SyncTask(vault, job);
		wait.Credentials = Catalog3.Catalog;
		wait.Finished += new RequestTask.ItemEventHandler(OnJobReady);
		ChannelHub.Instance.ReserveChannel.Add(wait);
	}

	private static void OnJobReady(RequestTask task)
	{
		if (TaskState.Completed != task.Items)
		{
			return;
		}
		ItemInfo job = ((SyncTask)task).CurrentState;
		RequestTask fetch;
		if (job.Kind == 1)
		{
			fetch = new FetchTask(task.config, job);
		}
		else if (job.cg_)
		{
			fetch = new ChunkedFileTask(task.config, job);
		}
		else
		{
			fetch = new ReferenceItem(task.config, job);
		}
		fetch.Credentials = task.Credentials;
		fetch.Finished += new RequestTask.ItemEventHandler(g);
		ChannelHub.Instance.TertiaryChannel.Add(fetch);
	}

	/// <summary>
	/// The end of a job's download: a fetched inventory is stored as the vault's catalog.
	/// </summary>
	public static void g(RequestTask task)
	{
		FetchTask fetch = task as FetchTask;
		if (fetch == null || TaskState.Completed != task.Items || fetch.Document == null)
		{
			return;
		}
		FileCache.Save(task.CredentialsLabel, task.config, fetch.Document);
		WriteCatalog(task.config, fetch.Document);
	}
}
