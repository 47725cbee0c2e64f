/*
 * Base for the tree-building tasks: it passes a null context to the hasher base and clears
 * isEnabled. HandleError records an exception's type and message and reports it to OnItemFound as
 * a hidden node keyed by both.
 */
using System;

public abstract class StatusTaskBase : ThrottledFileHasher
{
	public RequestTask.TaskEventHandler ProgressCallback;

	public StatusTaskBase.ItemHandler OnItemFound;

	protected long lastReportTick;

	public StatusTaskBase() : base(null)
	{
		this.isEnabled = false;
	}

	protected void HandleError(Exception error, string path)
	{
		this.RequestLabel = error.GetType().ToString();
		this.RequestTarget = error.Message;
		TreeNode2 node = new TreeNode2(path);
		node.IsHidden = true;
		node.Key = this.RequestLabel + StringTable.Get(1082) + this.RequestTarget;

		if (this.OnItemFound != null)
			this.OnItemFound.Invoke(node);
	}

	public delegate void ItemHandler(TreeNode2 item);
}
