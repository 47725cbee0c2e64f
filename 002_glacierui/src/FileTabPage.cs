/*
 * Shows details for the current selection as name/value rows in a two-column list view on an
 * "Inventory" tab. The selection can be a folder-level result, one or more file entries, an item
 * record, or a summary over several results. Public entry points select this tab and then refresh.
 * Folder and file refreshes stop early unless an account is selected, this tab is the selected one
 * and a current folder exists. Rows are built as dictionaries and merged into the list by key, so
 * later updates overwrite values in place. Showing a single result also queues an ItemEvent whose
 * completion fills in two placeholder rows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

public class FileTabPage : TabPage
{
	private BaseListView _itemsListView;
	/// <summary>
	/// Result last shown in the single-result or file-entry view. It is null after a reset or a
	/// record/summary view, which forces the next RefreshSelection to redraw.
	/// </summary>
	private Result _currentInventory;
	/// <summary>
	/// A non-null value marks the file-entry view. OnItemEventCompleted then discards late results.
	/// </summary>
	private FileEntry[] _currentArchives;
	/// <summary>
	/// The most recently queued fetch. Completions from any other event are ignored by reference
	/// comparison.
	/// </summary>
	private AppInfo _pendingItemEvent;
	private Display _toolbox;

	/// <summary>
	/// Created on first use, so no Display exists until a view needs to cancel or queue work.
	/// </summary>
	private Display Toolbox
	{
		get
		{
			if (_toolbox == null)
			{
				_toolbox = new Display(2);
			}
			return _toolbox;
		}
	}

	private FileTabPage()
	{
	}

	public FileTabPage(TabControl parent)
	{
		// Every tab switch on the parent triggers a refresh. The refresh methods return early when
		// another tab is selected.
		parent.SelectedIndexChanged += new EventHandler(this.OnTabControlSelectedIndexChanged);

		// 
		// FileTabPage
		// 
		this.Text = "Inventory";
		this.InitializeListView();
		this.AutoScroll = true;
		this.Padding = new System.Windows.Forms.Padding(3);
	}

	private void InitializeListView()
	{
		// 
		// _itemsListView
		// 
		this._itemsListView = new BaseListView();
		this._itemsListView.Dock = DockStyle.Fill;
		this._itemsListView.FullRowSelect = true;
		this._itemsListView.GridLines = true;
		this._itemsListView.HideSelection = false;
		this._itemsListView.ShowItemToolTips = true;
		this._itemsListView.SmallImageList = new ImageList();
		// An imageless 1×24 image list is a common WinForms way to make details rows 24 pixels
		// tall.
		this._itemsListView.SmallImageList.ImageSize = new System.Drawing.Size(1, 24);
		this._itemsListView.UseCompatibleStateImageBehavior = false;
		this._itemsListView.View = View.Details;

		this.Controls.Add(this._itemsListView);

		// ColumnHeaders
		var nameColumHeader = new ColumnHeader();
		nameColumHeader.Name = "_columnHeaderName";
		nameColumHeader.Text = "Name";
		nameColumHeader.Width = 198;
		var statsColumnHeader = new ColumnHeader();
		statsColumnHeader.Name = "_columnHeaderStats";
		statsColumnHeader.Text = "Stats";
		statsColumnHeader.Width = 343;
		this._itemsListView.Columns.AddRange(new ColumnHeader[] { nameColumHeader, statsColumnHeader });

		// ContextMenuStrip
		var contextMenuStrip = new ContextMenuStrip();
		var copyMenuItem = new ToolStripMenuItem();
		copyMenuItem.Image = glacier_ui.Properties.Resources.ImageAa;
		copyMenuItem.ShortcutKeys = Keys.Control | Keys.C;
		copyMenuItem.Text = "&Copy";
		copyMenuItem.Click += this.OnCopyMenuItemClick;
		contextMenuStrip.Items.Add(copyMenuItem);
		contextMenuStrip.Opened += (object sender, EventArgs _) =>
		{
			// Recomputed on each opening, so Copy is enabled only while at least one row is
			// selected.
			copyMenuItem.Enabled = (this._itemsListView.SelectedItems != null && !(0 == this._itemsListView.SelectedItems.Count));
		};
		this._itemsListView.ContextMenuStrip = contextMenuStrip;
	}

	private void CopySelectedItems()
	{
		if (_itemsListView.SelectedItems == null || _itemsListView.SelectedItems.Count <= 0)
		{
			Diagnostics2.Instance.Error("No item is selected");
			return;
		}

		var sb = new StringBuilder();
		foreach (ListViewItem li in _itemsListView.SelectedItems)
		{
			if (2 > li.SubItems.Count)
			{
				Diagnostics2.Instance.Error("li.SubItems.Count is less than 2");
			}
			// Each row becomes "name<TAB>value" followed by CRLF.
			sb.AppendFormat("{0}\t{1}\r\n", li.SubItems[0].Text, li.SubItems[1].Text);
		}

		var copiedListItems = sb.ToString();
		// Surrounding CR/LF is trimmed. For example, "Name\tA\r\nSize\tB\r\n" is copied as
		// "Name\tA\r\nSize\tB".
		ClipboardHelper.CopyText(copiedListItems.Trim(new char[] { '\r', '\n' }));
	}

	public void ActivateTab()
	{
		// Clearing both fields defeats the unchanged-folder check in RefreshSelection, so the view
		// is redrawn even for the same folder.
		this._currentInventory = null;
		this._currentArchives = null;

		((TabControl)this.Parent).SelectedTab = this;
		this.RefreshSelection();
	}

	public void RefreshSelection()
	{
		if (!NameFormatter.HasSelectedAccount)
			return;

		if (this != ((TabControl)this.Parent).SelectedTab)
			return;

		if (null == FileWriter.CurrentFolder)
			return;

		// Skips the redraw when the same folder is already shown in single-result view. A null
		// _currentArchives distinguishes that view from the file-entry view of the same folder.
		if (FileWriter.CurrentFolder == this._currentInventory && this._currentArchives == null)
			return;

		this._currentInventory = FileWriter.CurrentFolder;
		this._currentArchives = null;

		// When Toolbox is not accepting, its queued work is cancelled before the new view is
		// drawn.
		if (!this.Toolbox.IsAccepting)
		{
			this.Toolbox.CancelAll();
		}

		this.ShowResult(this._currentInventory);
	}

	public void ResetAndSelect()
	{
		this._currentInventory = null;
		this._currentArchives = null;

		((TabControl)this.Parent).SelectedTab = this;
		this.RefreshFromSource();
	}

	public void RefreshFromSource()
	{
		if (!NameFormatter.HasSelectedAccount)
			return;

		if (this != ((TabControl)this.Parent).SelectedTab)
			return;

		if (null == FileWriter.CurrentFolder)
			return;

		// With no file selection, this falls back to the folder view.
		if (!FileWriter.HasSelection)
		{
			this.RefreshSelection();
			return;
		}

		this._currentInventory = FileWriter.CurrentFolder;
		// Storing the array, even an empty one, marks the file-entry view.
		this._currentArchives = FileWriter.SelectedItemsArray;

		if (!this.Toolbox.IsAccepting)
		{
			this.Toolbox.CancelAll();
		}

		this.ShowFileEntries(this._currentArchives);
	}

	public void PopulateFromRecord(ItemRecord item)
	{
		if (!NameFormatter.HasSelectedAccount)
			return;

		// Nulling both makes any fetch still running for an earlier result write nothing, and
		// makes the next RefreshSelection redraw. The tab check is unnecessary here because this
		// method selects the tab itself.
		this._currentInventory = null;
		this._currentArchives = null;
		((TabControl)this.Parent).SelectedTab = this;

		// The key set is fixed, so Add never meets a duplicate. Values come from the record and
		// its k member as they stand.
		var kvs = new Dictionary<string, string>();
		kvs.Add("_Job[JobId]", item.l);
		kvs.Add("_Job[ArchiveId]", item.m);
		kvs.Add("_Job[Action]", item.n.ToString());
		kvs.Add("_Job[InventorySizeInBytes]", item.o);
		kvs.Add("_Job[Request[KillThisInventory]]", item.p.ToString());
		kvs.Add("_Job[CreationDate]", item.q.ToString());
		kvs.Add("_Job[InventoryRetrievalParameters]", item.r.ToString());
		kvs.Add("_Job[StatusCode]", item.s);
		kvs.Add("_Job[StatusMessage]", item.t);
		kvs.Add("_Job[Type]", item.u);
		kvs.Add("_Job[Parameters]", item.v);
		kvs.Add("_Job[Budget]", item.w);
		kvs.Add("_Job[CompletedDate]", item.x);
		kvs.Add("_Job[Description]", item.k.dk_);
		kvs.Add("_Job[VaultDesignator]", item.k.i);

		if (!this.Toolbox.IsAccepting)
		{
			this.Toolbox.CancelAll();
		}

		_itemsListView.Items.Clear();
		this.UpdateKvsToListView(kvs);
	}

	public void ShowEntries(string title, Result[] archives)
	{
		((TabControl)this.Parent).SelectedTab = this;

		// The tab is selected first because ShowAggregateSummary returns early unless this tab is
		// selected.
		this.ShowAggregateSummary(title, archives);
	}

	public void ShowAggregateSummary(string title, Result[] archives)
	{
		if (!NameFormatter.HasSelectedAccount)
			return;

		if (this != ((TabControl)this.Parent).SelectedTab)
			return;

		this._currentInventory = null;
		this._currentArchives = null;

		long totalSize = 0L;
		long fileCount = 0L;
		// The min/max seeds are never replaced when archives is empty. The first times then print
		// as DateTime.MaxValue and the last times as DateTime.MinValue, with counts of 0.
		DateTime firstCreationTime = DateTime.MaxValue;
		DateTime lastCreationTime = DateTime.MinValue;
		DateTime firstModifiedTime = DateTime.MaxValue;
		DateTime lastModifiedTime = DateTime.MinValue;

		foreach (Result archive in archives)
		{
			fileCount += archive.c;
			totalSize += archive.d;
			if (archive.amg < firstCreationTime)
			{
				firstCreationTime = archive.amg;
			}
			if (archive.amg > lastCreationTime)
			{
				lastCreationTime = archive.amg;
			}
			if (archive.b < firstModifiedTime)
			{
				firstModifiedTime = archive.b;
			}
			if (archive.b > lastModifiedTime)
			{
				lastModifiedTime = archive.b;
			}
		}

		Dictionary<string, string> kvs = new Dictionary<string, string>();
		kvs.Add("Vault ARN", NameFormatter.SelectedAccount.e(title));
		kvs.Add("Name", title);
		kvs.Add("$/GB/month", NameFormatter.SelectedAccount.GetRetrievalPricePerGb(title).ToString());
		kvs.Add("Archives", archives.Length.ToString());
		kvs.Add("Files", fileCount.ToString());
		kvs.Add("Total size", ByteSizeFormatter.FormatSize(totalSize, true));
		kvs.Add("First creation time", firstCreationTime.ToString());
		kvs.Add("Last creation time", lastCreationTime.ToString());
		// The modified times appear as one "first - last" row.
		kvs.Add("Last modified time", string.Format("{0} - {1}", firstModifiedTime, lastModifiedTime));

		if (!this.Toolbox.IsAccepting)
		{
			this.Toolbox.CancelAll();
		}

		_itemsListView.Items.Clear();
		UpdateKvsToListView(kvs);
	}

	/// <summary>
	/// Merges rows by key. An existing row with the same Name gets its value column replaced, and
	/// new keys are appended in one AddItems call. BeginUpdate/EndUpdate keeps the list to a single
	/// redraw. Rows absent from kvs stay untouched, which is why callers clear the list before
	/// showing a new view.
	/// </summary>
	void UpdateKvsToListView(Dictionary<string, string> kvs)
	{
		var items = new List<ListViewItem>();

		var saved = _itemsListView;
		saved.BeginUpdate();
		foreach (var name in kvs.Keys)
		{
			// Searches only top-level items by Name, which is set to the key when the row is
			// created.
			var li = _itemsListView.Items.Find(name, false);
			if (null != li && li.Length > 0)
			{
				li[0].SubItems[1].Text = kvs[name];
			}
			else
			{
				var newLi = new ListViewItem(name);
				newLi.SubItems.Add(kvs[name]);
				newLi.Name = name;
				items.Add(newLi);
			}
		}
		if (items.Count > 0)
		{
			_itemsListView.AddItems(items.ToArray());
		}
		_itemsListView.EndUpdate();
	}

	private void ShowResult(Result result)
	{
		// Clears the list so rows from the previous view don't survive the merge.
		_itemsListView.Items.Clear();

		var kvs = new Dictionary<string, string>();
		kvs.Add("Name", ((TaskContext)result).b);
		kvs.Add("Vault ARN", NameFormatter.SelectedAccount.e(((TaskContext)result).a));
		kvs.Add("Time", result.amg.ToString());
		// DateTime.MinValue stands for "no upload" and is shown as "-".
		kvs.Add("Last upload time", DateTime.MinValue == result.b ? "-" : result.b.ToString());
		kvs.Add("Files", result.c.ToString());
		kvs.Add("Size", ByteSizeFormatter.FormatSize(result.d, true));
		kvs.Add("Status", result.e);
		// These "..." placeholders are overwritten when the queued ItemEvent finishes.
		kvs.Add("Items", "...");
		kvs.Add("Archived items", "...");

		this.UpdateKvsToListView(kvs);

		var itemEvent = new ItemEvent(result);
		((AppInfo)itemEvent).Finished += new AppInfo.ItemEventHandler(this.OnItemEventCompleted);
		// The event is recorded before Enqueue, so a completion raised during or soon after
		// queuing already matches it.
		_pendingItemEvent = itemEvent;
		this.Toolbox.Enqueue(itemEvent);
	}

	private void OnItemEventCompleted(AppInfo task)
	{
		// The handler may be raised off the UI thread. In that case it re-posts itself to the UI
		// thread and returns.
		if (_itemsListView.InvokeRequired)
		{
			_itemsListView.BeginInvoke(new AppInfo.ItemEventHandler(this.OnItemEventCompleted), new object[] { task });
			return;
		}
		// Only the latest fetch may write, and only while the single-record view is shown.
		if (!object.ReferenceEquals(task, _pendingItemEvent) || null == _currentInventory || null != _currentArchives)
		{
			return;
		}

		var kvs = new Dictionary<string, string>();
		// Only a task whose ConfigFilePath equals 7 is read as an ItemEvent with results. Any
		// other value writes the error text into both rows.
		if (7 == task.ConfigFilePath)
		{
			var itemEvent = (ItemEvent)task;
			kvs.Add("Items", itemEvent.a.Length.ToString());

			int archivedCount = 0;
			// Counts the records whose p flag is set. For example, 5 records with 2 flagged give
			// Items "5" and Archived items "2".
			foreach (ItemRecord record in itemEvent.a)
			{
				if (record.p)
				{
					archivedCount++;
				}
			}
			kvs.Add("Archived items", archivedCount.ToString());
		}
		else
		{
			string error = "Error: " + task.Label + " - " + task.Message;
			kvs.Add("Items", error);
			kvs.Add("Archived items", error);
		}

		this.UpdateKvsToListView(kvs);
	}

	private void ShowFileEntries(FileEntry[] pathEntries)
	{
		_itemsListView.Items.Clear();

		Dictionary<string, string> kvs = new Dictionary<string, string>();
		// More than one entry produces a count and a summed size. Exactly one entry produces
		// detail rows, and none produces a single empty Name row.
		if (pathEntries.Length > 1)
		{
			long totalSize = 0L;
			foreach (FileEntry entry in pathEntries)
			{
				totalSize += entry.Size;
			}
			kvs.Add("Files", pathEntries.Length.ToString());
			kvs.Add("Total size", ByteSizeFormatter.FormatSize(totalSize, true));
		}
		else if (pathEntries.Length > 0)
		{
			FileEntry pathEntry = pathEntries[0];
			kvs.Add("Name", pathEntry.Name);
			kvs.Add("Path", pathEntry.Payload.dh_);
			kvs.Add("Type", pathEntry.Payload.ana.ToString());
			// The UTC conversion is used only for the comparison. A timestamp at DateTime.MinValue
			// shows "-", and any other is printed unconverted.
			kvs.Add("Time", pathEntry.Timestamp.ToUniversalTime() > DateTime.MinValue ? pathEntry.Timestamp.ToString() : "-");
			kvs.Add("Size", ByteSizeFormatter.FormatSize(pathEntry.Size, true));
			kvs.Add("Description", string.IsNullOrEmpty(pathEntry.Text) ? "-" : pathEntry.Text);
			kvs.Add("Archived", pathEntry.Payload.anb.anf ? "Yes" : "No");
			kvs.Add("Uploaded", pathEntry.Payload.anb.ang ? "Yes" : "No");
			// Archive ID and size rows appear only when the di_ flag is set.
			if (pathEntry.Payload.anb.di_)
			{
				kvs.Add("Archive ID", pathEntry.Payload.anb.e);
				long archiveSize = pathEntry.Payload.anb.f;
				// A zero archive size is shown as "0" rather than formatted.
				kvs.Add("Archive size", 0L == archiveSize ? "0" : ByteSizeFormatter.FormatSize(archiveSize, true));
			}
		}
		else
		{
			kvs.Add("Name", "");
		}

		this.UpdateKvsToListView(kvs);
	}

	private void OnTabControlSelectedIndexChanged(object sender, EventArgs e)
	{
		// A file selection picks the file-entry view; otherwise the folder view is shown.
		if (FileWriter.HasSelection)
		{
			this.RefreshFromSource();
			return;
		}
		this.RefreshSelection();
	}

	private void OnCopyMenuItemClick(object sender, EventArgs e)
	{
		this.CopySelectedItems();
	}
}
