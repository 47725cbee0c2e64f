using System.IO;

/// <summary>
/// Looks through the files and folders given for an upload. For every folder it raises Prepared
/// and for every file FileFound, one at a time, each time with TargetName (the name in the vault:
/// the vault folder followed by the path below the given item's parent) and SourcePath (the local
/// path). Files the upload filters refuse are passed over.
/// </summary>
public class PrepareUploadTask : RequestTask
{
	private readonly string folder;

	private readonly string[] paths;

	public string TargetName;

	public string SourcePath;

	public event RequestTask.ItemEventHandler FileFound;

	public event RequestTask.ItemEventHandler Prepared;

	public PrepareUploadTask(TaskContext context, string folder, string[] paths) : base(context)
	{
		this.folder = AppSelection.NormalizePath(folder);
		this.paths = paths;
		AssignStatus();
	}

	protected override void AssignStatus()
	{
		Status = this.folder;
	}

	public override bool Execute()
	{
		if (!base.Execute())
		{
			return false;
		}
		foreach (string path in this.paths)
		{
			string item = path.TrimEnd(Path.DirectorySeparatorChar);
			string root = Path.GetDirectoryName(item) ?? string.Empty;
			Walk(item, root);
			if (isStopping)
			{
				return true;
			}
		}
		return true;
	}

	private void Walk(string path, string root)
	{
		if (isStopping)
		{
			return;
		}
		if (Directory.Exists(path))
		{
			Raise(this.Prepared, path, root);
			foreach (string entry in Directory.GetFileSystemEntries(path))
			{
				Walk(entry, root);
			}
			return;
		}
		if (PathValidator.Default.IsValid(path))
		{
			Raise(this.FileFound, path, root);
		}
	}

	/// <summary>
	/// The name is made the way AppController.ResolvePaths makes it.
	/// </summary>
	private void Raise(RequestTask.ItemEventHandler handler, string path, string root)
	{
		if (handler == null)
		{
			return;
		}
		lock (this)
		{
			this.SourcePath = path;
			this.TargetName = this.folder + path.Remove(0, root.Length).Trim(new char[] { StringTable.Get(14164)[0] }).Replace(StringTable.Get(14164), StringTable.Get(14154));
			handler(this);
		}
	}
}
