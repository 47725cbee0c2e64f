/*
 * Builds a node tree from a flat array of catalog items whose texts are separator-delimited paths.
 * Execute checks the base result and the stop flag, then calls Scan, which groups items by their
 * first segment after the current prefix. Each distinct segment becomes one folder node, filled by
 * a recursive Scan with the longer prefix, and text with no later separator becomes a leaf node. A
 * failing item is reported through HandleError and the loop moves on.
 */
using System;
using System.Collections.Generic;

public class EntryScanTask : StatusTaskBase
{
	private TreeNode2 root;

	private CatalogItem[] entries;

	private string prefix;

	protected override void AssignStatus()
	{
		this.Status = StringTable.Get(1087);
	}

	public EntryScanTask(TreeNode2 root, CatalogItem[] entries, string prefix)
	{
		this.root = root;
		this.entries = entries;
		this.prefix = prefix;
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
		this.Scan(root, this.entries, this.prefix);
		this.Status = StringTable.Get(1063);
		return true;
	}

	/// <summary>
	/// Every recursion rescans all items, and folders keeps a segment shared by several items from
	/// producing duplicate folder nodes.
	/// </summary>
	private void Scan(TreeNode2 parent, CatalogItem[] items, string currentPrefix)
	{
		TreeNode2 node = null;
		List<string> folders = new List<string>();
		for (int i = 0; i < items.Length; i++) {
			CatalogItem item = items[i];
			try {
				if ( isStopping ) {
					return;
				}
				this.Status = StringTable.Get(1275) + item.Metadata.Text;
				if (Environment.TickCount - this.lastReportTick > 500L) {
					if (base.ProgressCallback != null) {
						base.ProgressCallback.Invoke(this);
					}
					this.lastReportTick = (long)Environment.TickCount;
				}
				string text = item.Metadata.Text;
				if (!string.IsNullOrEmpty(currentPrefix)) {
					if (!text.StartsWith(currentPrefix)) {
						continue;
					}
					text = text.Remove(0, currentPrefix.Length);
					if (string.IsNullOrEmpty(text)) {
						continue;
					}
				}
				int separator = text.IndexOf(StringTable.Get(14154));
				if (separator > 0) {
					// The kept segment includes its trailing separator, so currentPrefix plus text
					// matches the full texts of the items beneath it.
					text = text.Substring(0, separator + 1);
					if (folders.Contains(text)) {
						continue;
					}
					folders.Add(text);
					node = new TreeNode2(text);
					parent.AddChild(node);
					this.Scan(node, items, currentPrefix + text);
				}
				else {
					node = new TreeNode2(text);
					node.Title = item.Name;
					node.Timestamp = item.Metadata.ExpiresAt;
					if (item.Metadata.Options.IsOverridden) {
						node.Size = item.Metadata.Options.Size;
						node.Key = item.Metadata.Options.Location;
						node.Rank = 1;
					}
					else {
						node.Size = item.Size;
						node.Key = item.Location;
						node.Rank = 0;
					}
					parent.AddChild(node);
				}
			}
			catch (Exception error) {
				this.HandleError(error, item.Metadata.Text);
			}
		}
	}
}
