/*
 * Mirrors a directory tree on disk into nodes, starting at rootPath. Load lists one directory,
 * recurses into subdirectories and adds file nodes with their size and last write time. It reports
 * progress at most about every 500 ms and returns when the task is stopping. A directory that
 * cannot be listed, or any entry that throws, is passed to HandleError and skipped.
 */
using System;

public class FileLoadTask : StatusTaskBase
{
	private TreeNode2 root;

	private string rootPath;

	protected override void AssignStatus()
	{
		this.Status = StringTable.Get(1271);
	}

	public FileLoadTask(TreeNode2 root, string rootPath)
	{
		this.root = root;
		this.rootPath = rootPath;
		this.AssignStatus();
	}

	public override bool Execute()
	{
		if ( !base.Execute() ) {
			return false;
		}
		if ( isStopping ) {
			return true;
		}
		this.Load(root, rootPath);
		this.Status = StringTable.Get(1176);
		return true;
	}

	private void Load(TreeNode2 parent, string path)
	{
		string[] entries = null;
		try {
			entries = FileSystemHelper.GetEntries(path);
		}
		catch (Exception error) {
			this.HandleError(error, path);
			return;
		}

		for (int i = 0; i < entries.Length; i++) {
			string entry = entries[i];
			try {
				if ( isStopping ) {
					return;
				}
				this.Status = StringTable.Get(1275) + entry;
				if (Environment.TickCount - this.lastReportTick > 500L) {
					if (base.ProgressCallback != null) {
						base.ProgressCallback.Invoke(this);
					}
					this.lastReportTick = Environment.TickCount;
				}
				if (FileSystemHelper.IsDirectoryPath(entry)) {
					TreeNode2 folder = new TreeNode2(FileSystemHelper.GetFileName(entry));
					this.Load(folder, entry);
					// A folder is attached only after its recursion and only if it got children,
					// so empty or unreadable folders are dropped.
					if ( folder.HasChildren ) {
						parent.AddChild(folder);
					}
				}
				else {
					long length = FileSystemHelper.GetFileSize(entry);
					if ( 0L == length ) {
						continue;
					}
					TreeNode2 file = new TreeNode2(FileSystemHelper.GetFileName(entry));
					file.Size = length;
					file.Timestamp = FileSystemHelper.GetLastWriteTime(entry);
					parent.AddChild(file);
				}
			}
			catch (Exception error) {
				this.HandleError(error, entry);
			}
		}
	}
}
