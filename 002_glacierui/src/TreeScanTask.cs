/// <summary>
/// Builds a tree of nodes from a flat array of file entries as a cancellable scan task. Do runs the
/// base step, stops if cancelled, then calls BuildTree; it strips the directory prefix from each
/// entry path and turns each first path segment into a folder node, recursing with a longer prefix,
/// or else into a leaf node.
/// </summary>
public class TreeScanTask : ScanTask
{
	private TreeNode2 rootNode;
	private FileEntry[] entries;
	private string directory;

	protected override void AssignStatus()
	{
		Status = StringTable2.a(31107);
	}

	public TreeScanTask(TreeNode2 node, FileEntry[] setups, string directory)
	{
		rootNode = node;
		entries = setups;
		this.directory = directory;
		AssignStatus();
	}

	public override bool Do()
	{
		bool result = base.Do();
		if (!result)
		{
			return false;
		}
		if (uc)
		{
			return true;
		}
		BuildTree(rootNode, entries, directory);
		Status = StringTable2.a(31147);
		return true;
	}

	private void BuildTree(TreeNode2 node, FileEntry[] setups, string prefix)
	{
		TreeNode2 parent = null;
		var strs = new System.Collections.Generic.List<string>();
		FileEntry[] array = setups;
		for (int i = 0; i < array.Length; i++)
		{
			FileEntry entry = array[i];
			try
			{
				if (uc)
				{
					break;
				}
				Status = StringTable2.a(31183) + entry.amu.dh_;
				// Progress is reported at most about every 500 milliseconds.
				if (System.Environment.TickCount - us > 500)
				{
					if (base.b != null)
					{
						base.b(this);
					}
					us = System.Environment.TickCount;
				}
				string text = entry.amu.dh_;
				if (!string.IsNullOrEmpty(prefix))
				{
					if (!text.StartsWith(prefix))
					{
						continue;
					}
					text = text.Remove(0, prefix.Length);
					if (string.IsNullOrEmpty(text))
					{
						continue;
					}
				}
				int num = text.IndexOf(StringTable2.a(22957));
				// A marker at index zero is ignored; the kept text includes the marker, and strs
				// stops a folder being added twice.
				if (num > 0)
				{
					text = text.Substring(0, num + 1);
					if (!strs.Contains(text))
					{
						strs.Add(text);
					}
					else
					{
						continue;
					}
					parent = new TreeNode2(text);
					node.b(parent);
					// Each recursion rescans the whole array.
					BuildTree(parent, setups, prefix + text);
					continue;
				}
				TreeNode2 file = new TreeNode2(text);
				file.tf = entry.amu.ana;
				file.tc = entry.dg_;
				// te records which source filled ar_ and td: 1 for anb, 0 for the entry.
				if (entry.amu.anb.di_)
				{
					file.ar_ = entry.amu.anb.f;
					file.td = entry.amu.anb.e;
					file.te = 1;
				}
				else
				{
					file.ar_ = entry.e;
					file.td = entry.b;
					file.te = 0;
				}
				node.b(file);
			}
			catch (System.Exception ex)
			{
				// A failure on one entry is reported and the loop goes on.
				ReportError(ex, entry.amu.dh_);
			}
		}
	}
}
