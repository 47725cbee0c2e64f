/*
 * Shows a detail tab that renders key/value rows for whatever is chosen elsewhere: one record, a
 * set of catalog entries, a report or a vault summary. Public Show/Refresh entry points read the
 * current choice from PathHelper and ProxyStore, stop any running background work, and build a
 * dictionary of label to value. UpdateRows then turns that dictionary into list rows. For a single
 * record, ShowRecord first fills placeholder rows and queues an EntryFetcher. OnJobFinished later
 * overwrites those rows in place, but only if currentRecord, currentEntries and currentFetcher
 * still point at that record's fetch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using glacier_ui.Properties;

public class ItemDetailsPage : TabPage
{
	private DoubleBufferedListView listView;

	/// <summary>
	/// Record whose details are on screen; null when entries, a report or a summary are shown
	/// instead.
	/// </summary>
	private EntryRecord currentRecord;

	/// <summary>
	/// Non-null only while a multi-selection is displayed; a single-record fetch result is ignored
	/// whenever this is set.
	/// </summary>
	private CatalogEntry[] currentEntries;

	/// <summary>
	/// Latest fetch queued by ShowRecord; completions from any earlier fetcher fail the identity
	/// check in OnJobFinished and are dropped.
	/// </summary>
	private EntryFetcher currentFetcher;

	private WorkerPool workerPool;

	/// <summary>
	/// Created on first access and reused afterwards, so every display path stops and enqueues on
	/// the same pool.
	/// </summary>
	private WorkerPool Workers
	{
		get
		{
			bool missing = this.workerPool == null;
			if (missing)
			{
				this.workerPool = new WorkerPool(2);
			}
			return this.workerPool;
		}
	}

	private ItemDetailsPage()
	{
	}

	public ItemDetailsPage(TabControl tabControl)
	{
		// Subscribing to the owning control lets the page refresh itself when the user switches to
		// it.
		tabControl.SelectedIndexChanged += new EventHandler(this.OnSelectedTabChanged);
		this.Text = StringTable.Get(2445);
		this.Padding = new Padding(3);
		this.AutoScroll = true;
		this.BuildLayout();
	}

	private void BuildLayout()
	{
		ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
		this.listView = new DoubleBufferedListView();
		this.Controls.Add(this.listView);
		ColumnHeader columnHeader = new ColumnHeader();
		ColumnHeader columnHeader2 = new ColumnHeader();
		ToolStripMenuItem copyMenuItem = new ToolStripMenuItem();
		copyMenuItem.Image = Resources.Image026;
		this.listView.GridLines = true;
		this.listView.HideSelection = false;
		columnHeader2.Name = StringTable.Get(11271);
		columnHeader2.Text = StringTable.Get(11290);
		this.listView.ShowItemToolTips = true;
		// An ImageList with 1x24 images is only used to force taller rows in Details view.
		this.listView.SmallImageList = new System.Windows.Forms.ImageList();
		this.listView.SmallImageList.ImageSize = new Size(1, 24);
		this.listView.Dock = DockStyle.Fill;
		this.listView.FullRowSelect = true;
		columnHeader2.Width = 343;
		this.listView.Columns.AddRange(new ColumnHeader[]
		{
			columnHeader,
			columnHeader2
		});
		columnHeader.Name = StringTable.Get(11378);
		columnHeader.Text = StringTable.Get(11331);
		copyMenuItem.ShortcutKeys = (Keys.Control | Keys.C);
		copyMenuItem.Text = StringTable.Get(11292);
		this.listView.View = System.Windows.Forms.View.Details;
		this.listView.UseCompatibleStateImageBehavior = false;
		columnHeader.Width = 198;
		this.listView.ContextMenuStrip = contextMenuStrip;
		contextMenuStrip.Items.Add(copyMenuItem);
		// Copy is enabled only while at least one row is selected, re-checked each time the menu
		// opens.
		contextMenuStrip.Opened += new EventHandler(delegate(object ignored1, EventArgs ignored2)
		{
			copyMenuItem.Enabled = (this.listView.SelectedItems != null && this.listView.SelectedItems.Count != 0);
		});
		copyMenuItem.Click += new EventHandler(this.OnCopyClick);
	}

	private void CopySelection()
	{
		bool nothingSelected = this.listView.SelectedItems == null || this.listView.SelectedItems.Count == 0;
		if (nothingSelected)
		{
			Logger.Instance.Warning(StringTable.Get(11336));
		}
		else
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (ListViewItem listViewItem in this.listView.SelectedItems)
			{
				bool incomplete = listViewItem.SubItems.Count < 2;
				if (incomplete)
				{
					Logger.Instance.Warning(StringTable.Get(11154));
				}
				// Each selected row becomes one formatted line of label and value; Trim then
				// removes leading and trailing CR/LF so the clipboard text doesn't end with a
				// blank line.
				stringBuilder.AppendFormat(StringTable.Get(20169), listViewItem.SubItems[0].Text, listViewItem.SubItems[1].Text);
			}
			ClipboardHelper.CopyToClipboard(stringBuilder.ToString().Trim(new char[]
			{
				'\r',
				'\n'
			}));
		}
	}

	public new void Show()
	{
		// Clearing the cached record makes the "unchanged" check in RefreshSelected fail, so the
		// record is always reloaded.
		this.currentRecord = null;
		this.currentEntries = null;
		(this.Parent as TabControl).SelectedTab = this;
		this.RefreshSelected();
	}

	public void RefreshSelected()
	{
		bool hasSelected = ProxyStore.HasSelected;
		if (hasSelected)
		{
			bool hidden = this != (this.Parent as TabControl).SelectedTab;
			if (!hidden)
			{
				bool noRoot = PathHelper.Root == null;
				if (noRoot)
				{
					return;
				}
				// Same root with no entries means this record is already shown or being fetched,
				// so nothing is redone.
				bool unchanged = PathHelper.Root == this.currentRecord && this.currentEntries == null;
				if (unchanged)
				{
					return;
				}
				this.currentRecord = PathHelper.Root;
				this.currentEntries = null;
				// Stopping the pool before ShowRecord keeps an older fetch from competing with the
				// new one.
				bool busy = !this.Workers.Idle;
				if (busy)
				{
					this.Workers.Stop();
				}
				this.ShowRecord(this.currentRecord);
			}
		}
	}

	public void ShowAll()
	{
		this.currentRecord = null;
		this.currentEntries = null;
		(this.Parent as TabControl).SelectedTab = this;
		this.RefreshAll();
	}

	public void RefreshAll()
	{
		bool hasSelected = ProxyStore.HasSelected;
		if (hasSelected)
		{
			bool hidden = this != (this.Parent as TabControl).SelectedTab;
			if (!hidden)
			{
				bool noRoot = PathHelper.Root == null;
				if (noRoot)
				{
					return;
				}
				bool hasSelection = PathHelper.HasSelection;
				// Without a multi-selection, the page falls back to single-record details.
				if (!hasSelection)
				{
					this.RefreshSelected();
					return;
				}
				this.currentRecord = PathHelper.Root;
				// Setting currentEntries marks any pending record fetch as stale for
				// OnJobFinished.
				this.currentEntries = PathHelper.SelectedItemsArray;
				bool busy = !this.Workers.Idle;
				if (busy)
				{
					this.Workers.Stop();
				}
				this.ShowEntries(this.currentEntries);
			}
		}
	}

	/// <summary>
	/// Unlike the other display paths, this one does not check whether the tab is visible, because
	/// it selects the tab itself.
	/// </summary>
	public void ShowReport(DataRecord report)
	{
		bool hasSelected = ProxyStore.HasSelected;
		if (hasSelected)
		{
			this.currentRecord = null;
			this.currentEntries = null;
			(this.Parent as TabControl).SelectedTab = this;
			// Dictionary.Add throws on a duplicate key, so every label string here must be
			// distinct.
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add(StringTable.Get(5277), report.TypeName);
			dictionary.Add(StringTable.Get(8873), report.Title);
			dictionary.Add(StringTable.Get(8887), report.TotalCount.ToString());
			dictionary.Add(StringTable.Get(8842), report.Code);
			dictionary.Add(StringTable.Get(8860), report.IsActive.ToString());
			dictionary.Add(StringTable.Get(9165), report.Timestamp.ToString());
			dictionary.Add(StringTable.Get(8938), report.Revision.ToString());
			dictionary.Add(StringTable.Get(8720), report.Host);
			dictionary.Add(StringTable.Get(8730), report.RangeHeader);
			dictionary.Add(StringTable.Get(8809), report.Url);
			dictionary.Add(StringTable.Get(8824), report.Etag);
			dictionary.Add(StringTable.Get(8775), report.Mime);
			dictionary.Add(StringTable.Get(8969), report.Checksum);
			dictionary.Add(StringTable.Get(11050), report.Payload.Name);
			dictionary.Add(StringTable.Get(11219), report.Payload.Description);
			bool busy = !this.Workers.Idle;
			if (busy)
			{
				this.Workers.Stop();
			}
			// Clearing first means UpdateRows adds every row fresh instead of updating rows left
			// from an earlier view.
			this.listView.Items.Clear();
			this.UpdateRows(dictionary);
		}
	}

	public void ShowItems(string vault, EntryRecord[] records)
	{
		(this.Parent as TabControl).SelectedTab = this;
		// Selecting the tab first lets DisplaySummary pass its visibility check.
		this.DisplaySummary(vault, records);
	}

	public void DisplaySummary(string vault, EntryRecord[] records)
	{
		bool hasSelected = ProxyStore.HasSelected;
		if (hasSelected)
		{
			bool hidden = this != (this.Parent as TabControl).SelectedTab;
			if (!hidden)
			{
				this.currentRecord = null;
				this.currentEntries = null;
				System.DateTime latestCreated;
				System.DateTime earliestCreated;
				System.DateTime latestModified;
				System.DateTime earliestModified;
				// Starting bounds are inverted so the first record sets both minimum and maximum;
				// with no records they stay at MaxValue/MinValue and are shown as such.
				latestCreated = System.DateTime.MinValue;
				earliestCreated = System.DateTime.MaxValue;
				latestModified = System.DateTime.MinValue;
				earliestModified = System.DateTime.MaxValue;
				long totalOffset = 0L;
				long totalSize = 0L;
				EntryRecord[] array = records;
				int index = 0;
				// Example: records created at 10:00 and 09:00 give earliest 09:00 and latest
				// 10:00; Size values are summed as a plain count and Offset values as bytes.
				while (index < array.Length)
				{
					EntryRecord record = array[index];
					bool earlierCreated = record.CreatedAt < earliestCreated;
					if (earlierCreated)
					{
						earliestCreated = record.CreatedAt;
					}
					bool laterCreated = record.CreatedAt > latestCreated;
					if (laterCreated)
					{
						latestCreated = record.CreatedAt;
					}
					bool earlierModified = record.ModifiedAt < earliestModified;
					if (earlierModified)
					{
						earliestModified = record.ModifiedAt;
					}
					bool laterModified = record.ModifiedAt > latestModified;
					if (laterModified)
					{
						latestModified = record.ModifiedAt;
					}
					totalSize += record.Size;
					totalOffset += record.Offset;
					index++;
				}
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				dictionary.Add(StringTable.Get(11068), ProxyStore.Selected.DescribeVault(vault));
				dictionary.Add(StringTable.Get(10906), vault);
				// The three ratios for success, warning and failure results of this vault are
				// placed into a single formatted value.
				dictionary.Add(StringTable.Get(11036), string.Format(StringTable.Get(11126), ProxyStore.Selected.GetRatio(ResultCode.Success, vault).ToString(), ProxyStore.Selected.GetRatio(ResultCode.Warning, vault).ToString(), ProxyStore.Selected.GetRatio(ResultCode.Failure, vault).ToString()));
				dictionary.Add(StringTable.Get(10941), records.Length.ToString());
				dictionary.Add(StringTable.Get(10894), totalSize.ToString());
				// Only the offset total is passed through ByteSizeFormatter; the size total at 285
				// is shown as a raw number.
				dictionary.Add(StringTable.Get(10997), ByteSizeFormatter.Format(totalOffset, true));
				dictionary.Add(StringTable.Get(11016), earliestCreated.ToString());
				dictionary.Add(StringTable.Get(10982), latestCreated.ToString());
				dictionary.Add(StringTable.Get(10914), string.Format(StringTable.Get(10935), earliestModified, latestModified));
				bool busy = !this.Workers.Idle;
				if (busy)
				{
					this.Workers.Stop();
				}
				this.listView.Items.Clear();
				this.UpdateRows(dictionary);
			}
		}
	}

	/// <summary>
	/// Rows are keyed by their Name, which is set to the label text. Existing rows have their value
	/// column replaced, and new ones are collected and added in one batch. BeginUpdate/EndUpdate
	/// suppress redrawing while the list changes.
	/// </summary>
	private void UpdateRows(Dictionary<string, string> rows)
	{
		List<ListViewItem> list = new List<ListViewItem>();
		this.listView.BeginUpdate();
		foreach (string current in rows.Keys)
		{
			// Find with false matches item Name keys only, which is how later updates locate the
			// placeholder rows.
			ListViewItem[] array = this.listView.Items.Find(current, false);
			bool found = array != null && array.Length != 0;
			if (found)
			{
				array[0].SubItems[1].Text = rows[current];
			}
			else
			{
				ListViewItem listViewItem = new ListViewItem(current);
				listViewItem.Name = current;
				listViewItem.SubItems.Add(rows[current]);
				list.Add(listViewItem);
			}
		}
		bool hasNew = list.Count > 0;
		if (hasNew)
		{
			this.listView.AddItems(list.ToArray());
		}
		this.listView.EndUpdate();
	}

	private void ShowRecord(EntryRecord record)
	{
		this.listView.Items.Clear();
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(StringTable.Get(10944), record.SecondValue);
		dictionary.Add(StringTable.Get(28615), ProxyStore.Selected.DescribeVault(record.FirstValue));
		dictionary.Add(StringTable.Get(10959), record.CreatedAt.ToString());
		// A ModifiedAt of MinValue is treated as unset and shown as a fixed string instead of a
		// date.
		dictionary.Add(StringTable.Get(10969), (DateTime.MinValue == record.ModifiedAt) ? StringTable.Get(10797) : record.ModifiedAt.ToString());
		dictionary.Add(StringTable.Get(10848), record.Size.ToString());
		dictionary.Add(StringTable.Get(1093), ByteSizeFormatter.Format(record.Offset, true));
		dictionary.Add(StringTable.Get(10813), record.Tag);
		// These two rows start as placeholders under the same keys OnJobFinished fills, so the
		// fetch result replaces them in place.
		dictionary.Add(StringTable.Get(10871), StringTable.Get(10778));
		dictionary.Add(StringTable.Get(10763), StringTable.Get(10778));
		this.UpdateRows(dictionary);
		EntryFetcher fetcher = new EntryFetcher(record);
		this.currentFetcher = fetcher;
		// The handler is attached before enqueueing, so the completion event can't fire before
		// anything is listening.
		fetcher.Finished += new DownloadJob.CompletionCallback(this.OnJobFinished);
		this.Workers.Enqueue(fetcher);
	}

	private void OnJobFinished(DownloadJob job)
	{
		bool invokeRequired = this.listView.InvokeRequired;
		if (invokeRequired)
		{
			// Completion can arrive on a worker thread; the call is re-posted to the UI thread and
			// handled there.
			this.listView.BeginInvoke(new DownloadJob.CompletionCallback(this.OnJobFinished), new object[]
			{
				job
			});
		}
		else
		{
			// Jobs whose record is no longer the one on screen leave the list untouched.
			bool stale = job != this.currentFetcher || this.currentRecord == null || this.currentEntries != null;
			if (stale)
			{
				return;
			}
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			switch (job.Stage)
			{
			// On the Aborted stage the fetcher's entries are read; both rows get counts: all
			// entries and those with IsActive set.
			case UploadStage.Aborted:
			{
				EntryFetcher fetcher = (EntryFetcher)job;
				dictionary.Add(StringTable.Get(10871), fetcher.Entries.Length.ToString());
				int activeCount = 0;
				DataRecord[] entries = fetcher.Entries;
				for (int i = 0; i < entries.Length; i++)
				{
					DataRecord entry = entries[i];
					bool active = entry.IsActive;
					if (active)
					{
						activeCount++;
					}
				}
				dictionary.Add(StringTable.Get(10763), activeCount.ToString());
				break;
			}
			default:
			{
				// Any other stage shows the same progress text, progress then total, in both
				// placeholder rows.
				string text = StringTable.Get(10818) + job.Progress + StringTable.Get(22486) + job.Total;
				dictionary.Add(StringTable.Get(10871), text);
				dictionary.Add(StringTable.Get(10763), text);
				break;
			}
			}
			this.UpdateRows(dictionary);
		}
	}

	private void ShowEntries(CatalogEntry[] entries)
	{
		this.listView.Items.Clear();
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// Zero entries yields a single row with an empty value; one entry gives full details; two
		// or more give only count and summed size.
		switch (entries.Length)
		{
		case 0:
			dictionary.Add(StringTable.Get(10692), "");
			break;
		case 1:
		{
			CatalogEntry entry = entries[0];
			dictionary.Add(StringTable.Get(10629), entry.Name);
			dictionary.Add(StringTable.Get(10687), entry.Info.Location);
			dictionary.Add(StringTable.Get(10660), entry.Info.Kind.ToString());
			// Modified is converted to UTC before comparing with MinValue, so only a date later
			// than that is printed.
			dictionary.Add(StringTable.Get(10959), (System.DateTime.Compare(entry.Modified.ToUniversalTime(), System.DateTime.MinValue) > 0) ? entry.Modified.ToString() : StringTable.Get(10797));
			dictionary.Add(StringTable.Get(1093), ByteSizeFormatter.Format(entry.Size, true));
			dictionary.Add(StringTable.Get(10640), (!string.IsNullOrEmpty(entry.Tag)) ? entry.Tag : StringTable.Get(10797));
			dictionary.Add(StringTable.Get(3258), (!entry.Info.Options.Enabled) ? StringTable.Get(24636) : StringTable.Get(24579));
			dictionary.Add(StringTable.Get(3244), (!entry.Info.Options.Shared) ? StringTable.Get(24636) : StringTable.Get(24579));
			bool hasQuota = entry.Info.Options.HasQuota;
			if (hasQuota)
			{
				dictionary.Add(StringTable.Get(10721), entry.Info.Options.QuotaName);
				long quota = entry.Info.Options.QuotaBytes;
				// A quota of zero bytes is shown with a fixed string rather than a formatted size.
				dictionary.Add(StringTable.Get(10742), (quota != 0L) ? ByteSizeFormatter.Format(quota, true) : StringTable.Get(22425));
			}
			break;
		}
		default:
		{
			long totalSize = 0L;
			foreach (CatalogEntry current in entries)
			{
				totalSize += current.Size;
			}
			dictionary.Add(StringTable.Get(10827), entries.Length.ToString());
			dictionary.Add(StringTable.Get(10841), ByteSizeFormatter.Format(totalSize, true));
			break;
		}
		}
		this.UpdateRows(dictionary);
	}

	private void OnSelectedTabChanged(object sender, EventArgs e)
	{
		// Both refresh paths return early unless this page is the selected tab, so switching to
		// another tab does nothing visible here.
		bool hasSelection = PathHelper.HasSelection;
		if (hasSelection)
		{
			this.RefreshAll();
		}
		else
		{
			this.RefreshSelected();
		}
	}

	private void OnCopyClick(object sender, EventArgs e)
	{
		this.CopySelection();
	}
}
