using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// Zadanie aktualizowania drzewa
/// </summary>
public abstract class BackgroundTask : CacheBase
{
	/// <summary>
	/// Pojawia się informacja o elemencie
	/// </summary>
	/// <param name="node">element</param>
	public delegate void ErrorCallback(TreeNode2 node);

	/// <summary>
	/// Pojawia się informacja o elemencie
	/// </summary>
	public BackgroundTask.ErrorCallback OnError;

	/// <summary>
	/// Informuje o postępie zadania
	/// </summary>
	public ApiRequest.CompletedHandler ProgressChanged;

	/// <summary>
	/// Ostatni moment zgłoszenia postępu
	/// </summary>
	protected long lastTick;

	/// <summary>
	/// Inicjuje zadanie
	/// </summary>
	public BackgroundTask() : base(null)
	{
		base.Initialized = false;
	}

	/// <summary>
	/// Zgłasza błąd
	/// </summary>
	/// <param name="error">błąd</param>
	/// <param name="name">nazwa elementu</param>
	protected void ReportError(System.Exception error, string name)
	{
		// The task keeps only the most recent error.
		base.ErrorCode = error.GetType().ToString();
		base.ErrorText = error.Message;
		// This node is never added to the tree. It goes only to OnError, and being hidden, it is
		// skipped by CollectCompleteLeaves.
		TreeNode2 node = new TreeNode2(name);
		node.IsHidden = true;
		node.Kind = base.ErrorCode + StringResources.GetString(19383) + base.ErrorText;
		// Copied to a local so an unsubscription between the check and the call cannot leave a
		// null.
		BackgroundTask.ErrorCallback handler = this.OnError;
		if (handler == null)
		{
			return;
		}
		handler(node);
	}
}

/// <summary>
/// Zadanie aktualizowania drzewa
/// </summary>
public class TreeBuildTask : BackgroundTask
{
	/// <summary>
	/// Element główny
	/// </summary>
	private TreeNode2 root;

	/// <summary>
	/// Poszukiwane fizyczne pliki
	/// </summary>
	private CacheStore[] files;

	/// <summary>
	/// Ścieżka początku plików
	/// </summary>
	private string basePath;

	/// <summary>
	/// Nadaje stan zadaniu
	/// </summary>
	protected override void AssignStatus()
	{
		base.Status = StringResources.GetString(19380);
	}

	/// <summary>
	/// Inicjuje zadanie
	/// </summary>
	/// <param name="root">element główny</param>
	/// <param name="files">poszukiwane fizyczne pliki</param>
	/// <param name="basePath">ścieżka początku plików</param>
	public TreeBuildTask(TreeNode2 root, CacheStore[] files, string basePath)
	{
		this.root = root;
		this.files = files;
		this.basePath = basePath;
		this.AssignStatus();
	}

	/// <summary>
	/// Realizuje zadanie
	/// </summary>
	/// <returns>kontynuować zadanie</returns>
	public override bool Do()
	{
		if (!base.Do())
		{
			return false;
		}
		// A stop requested before the start skips the scan and leaves the status unchanged.
		if (this.StopRequested)
		{
			return true;
		}
		this.Scan(this.root, this.files, this.basePath);
		base.Status = StringResources.GetString(19372);
		return true;
	}

	/// <summary>
	/// Przeszukuje podaną ścieżkę pliku
	/// </summary>
	/// <param name="parentNode">element nadrzędny</param>
	/// <param name="entries">poszukiwane fizyczne pliki</param>
	/// <param name="prefix">ścieżka początku plików</param>
	private void Scan(TreeNode2 parentNode, CacheStore[] entries, string prefix)
	{
		// Per level, so each folder is created once even though many entries lie under it.
		System.Collections.Generic.List<string> seen = new System.Collections.Generic.List<string>();
		for (int i = 0; i < entries.Length; i++)
		{
			CacheStore entry = entries[i];
			try
			{
				// Stopping leaves a partial tree. The callers' loops see the flag and return too.
				if (this.StopRequested)
				{
					return;
				}
				base.Status = StringResources.GetString(19336) + entry.cuy.bn_;
				// Progress is reported at most once every 500 ms, while Status changes on every
				// entry.
				if ((long)Environment.TickCount - this.lastTick > 500L)
				{
					ApiRequest.CompletedHandler handler = this.ProgressChanged;
					if (handler != null)
					{
						handler(this);
					}
					this.lastTick = (long)Environment.TickCount;
				}
				string name = entry.cuy.bn_;
				if (!string.IsNullOrEmpty(prefix))
				{
					if (!name.StartsWith(prefix))
					{
						continue;
					}
					name = name.Remove(0, prefix.Length);
					// An entry equal to the prefix itself is the folder being scanned, not a
					// child.
					if (string.IsNullOrEmpty(name))
					{
						continue;
					}
				}
				int separator = name.IndexOf(StringResources.GetString(31623));
				// Only a separator after the first character makes a folder. Example: under prefix
				// "a<sep>", entry "a<sep>b<sep>c" yields folder "b<sep>" and is rescanned with
				// prefix "a<sep>b<sep>". Each level walks the whole entry list again.
				if (separator > 0)
				{
					name = name.Substring(0, separator + 1);
					if (seen.Contains(name))
					{
						continue;
					}
					seen.Add(name);
					TreeNode2 folder = new TreeNode2(name);
					// The folder is added while empty, so the parent's Size never includes nested
					// leaves. ComputeTotals gives the real totals.
					parentNode.AddChild(folder);
					this.Scan(folder, entries, prefix + name);
					continue;
				}
				TreeNode2 node = new TreeNode2(name);
				node.Title = entry.bm_;
				node.Modified = entry.cuy.cve;
				if (entry.cuy.cvf.bo_)
				{
					node.Size = entry.cuy.cvf.f;
					node.Kind = entry.cuy.cvf.e;
					node.Source = NodeSource.b;
				}
				else
				{
					node.Size = entry.e;
					node.Kind = entry.b;
					node.Source = NodeSource.a;
				}
				parentNode.AddChild(node);
			}
			catch (System.Exception error)
			{
				// One bad entry is reported and the scan goes on with the next.
				this.ReportError(error, entry.cuy.bn_);
			}
		}
	}
}
