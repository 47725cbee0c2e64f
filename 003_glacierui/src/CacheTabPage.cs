/*
 * Shows a two-column property and value list in a tab page, filled from the current application
 * selection: one page record, a set of catalog items, a query result or a usage summary over
 * several pages. Each display path builds a label-to-text dictionary and passes it to update_list,
 * which overwrites rows by name and appends new ones. The single-page path also runs an
 * ItemListFetchTask through a lazily created ActivationClient. Its completion handler returns to
 * the UI thread and fills two rows, but only if the task is still the latest one and the
 * single-page view is still shown.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;

public class CacheTabPage : TabPage
{
	private BufferedListView properties;
	private PageModel archive_item_selected;
	private CatalogItem[] archives_selected;
	private RequestTask pending_fetch;
	private ActivationClient cache;

	/// <summary>
	/// Creates the client on first use with argument 2 and reuses it afterwards; each display path
	/// activates it if it is not already active.
	/// </summary>
	private ActivationClient selection_cache {
		get {
			if (cache == null) {
				cache = new ActivationClient (2);
			}
			return cache;
		}
	}

	/// <summary>
	/// Not callable from outside, so instances come only from the constructor that wires the tab
	/// control's event.
	/// </summary>
	private CacheTabPage ()
	{
	}

	/// <summary>
	/// Subscribes to the owning tab control's SelectedIndexChanged, so every tab switch triggers a
	/// refresh attempt.
	/// </summary>
	public CacheTabPage (TabControl tab_control)
	{
		tab_control.SelectedIndexChanged += new EventHandler (archive_tab_control_SelectedIndexChanged);
		Padding = new Padding (3);
		AutoScroll = true;
		Text = "Archives";
		init_properties ();
	}

	private void init_properties ()
	{
		ColumnHeader prop = null, val = null;
		ContextMenuStrip cms = null;
		ToolStripMenuItem copy_item = null;

		properties = new BufferedListView ();
		properties.SmallImageList = new ImageList ();

		// A 1-pixel-wide, 24-pixel-high image list sets the row height to 24 pixels without
		// showing any icons.
		properties.SmallImageList.ImageSize = new System.Drawing.Size (1, 24);

		properties.View = View.Details;
		prop = new ColumnHeader ();
		prop.Name = "arch_properties_property";
		prop.Text = "Property";

		properties.Dock = DockStyle.Fill;
		properties.FullRowSelect = true;

		copy_item = new ToolStripMenuItem ();
		copy_item.Text = "Copy Selected Value";
		copy_item.Image = glacier_ui.Properties.Resources.Image25;
		copy_item.ShortcutKeys = Keys.Control | Keys.C;
		copy_item.Click += new EventHandler (copy_item_Click);

		cms = new ContextMenuStrip ();
		cms.Items.Add (copy_item);
		// Enables the copy entry only when at least one row is selected at the moment the menu
		// opens.
		cms.Opened += delegate (object sender, EventArgs e) {
			copy_item.Enabled = properties.SelectedItems != null && 0 != properties.SelectedItems.Count;
		};

		properties.UseCompatibleStateImageBehavior = false;
		properties.GridLines = true;
		properties.HideSelection = false;
		prop.Width = 198;

		val = new ColumnHeader ();
		val.Width = 343;
		properties.Columns.AddRange (new ColumnHeader[] { prop, val });


		val.Name = "arch_properties_value";
		val.Text = "Value";
		properties.ShowItemToolTips = true;
		properties.ContextMenuStrip = cms;
		Controls.Add (properties);
	}

	private void copy_selected_prop_val ()
{
	// An empty selection is logged and returns without touching the clipboard.
	if(properties.SelectedItems == null || (properties.SelectedItems != null &&
		properties.SelectedItems.Count == 0))
	{
		Log.ErrorLog.Write ("Nothing is selected");
		return;
	}

	StringBuilder sb = new StringBuilder ();
	foreach (ListViewItem item in properties.SelectedItems)
	{

		if (item.SubItems.Count < 2)
		{
			Log.ErrorLog.Write ("The property selected doesn't have a value");
		}

		// Each selected row becomes "Property = Value" followed by CR/LF, e.g. two rows give "A =
		// 1\r\nB = 2\r\n".
		sb.AppendFormat ("{0} = {1}\r\n", item.SubItems[0].Text, item.SubItems[1].Text);
	}

	// CR and LF characters are trimmed from both ends, so the example above becomes "A = 1\r\nB =
	// 2".
	ClipboardHelper.CopyToClipboard (sb.ToString ().Trim ("\r\n".ToCharArray()));
}

	public void RefreshWhenSelected ()
	{
		// Nothing is shown unless the catalog is ready, this page is the selected tab and a page
		// is selected.
		if (!Catalog3.IsReady)
		{ return; }

		if ((object)this != (object)((TabControl)Parent).SelectedTab)
		{ return; }

		if (AppSelection.SelectedPage == null)
		{ return; }

		// Skips the rebuild when the same page is already shown in single-page mode; the public
		// entry points null archive_item_selected to force a rebuild.
		if (AppSelection.SelectedPage == archive_item_selected && archives_selected == null)
		{ return; }

		archive_item_selected = AppSelection.SelectedPage;
		// A null archives_selected marks the single-page view, which fetch_task_finished checks
		// before writing.
		archives_selected = null;
		if (!selection_cache.IsActive)
		{
			selection_cache.Activate ();
		}
		show_props_for (archive_item_selected);
	}

	public void RefreshServerSelection ()
	{
		if (!Catalog3.IsReady)
		{ return; }

		if ((object)this != (object)((TabControl)Parent).SelectedTab)
		{ return; }

		if (AppSelection.SelectedPage == null)
		{ return; }

		// Without an item selection this falls back to the single-page view.
		if (!AppSelection.HasItemSelection)
		{
			RefreshWhenSelected ();
			return;
		}

		archive_item_selected = AppSelection.SelectedPage;
		// Unlike RefreshWhenSelected there is no same-selection check, so every call rebuilds the
		// list.
		archives_selected = AppSelection.SelectedItems;
		if (!selection_cache.IsActive)
		{
			selection_cache.Activate ();
		}
		show_items_for (archives_selected);
	}

	public void ActivateTab()
	{
		// Resetting both fields defeats the same-page check in RefreshWhenSelected, so the list is
		// always rebuilt here.
		archive_item_selected = null;
		archives_selected = null;
		((TabControl)Parent).SelectedTab = (TabPage)this;
		RefreshWhenSelected();
	}

	public void DeactivateTab()
	{
		// Same reset as ActivateTab, but refreshes through RefreshServerSelection, which shows
		// item details when items are selected.
		archive_item_selected = null;
		archives_selected = null;
		((TabControl)Parent).SelectedTab = (TabPage)this;
		RefreshServerSelection();
	}

	public void ShowQueryDetails (ItemInfo info)
	{
		if (!Catalog3.IsReady) return;

		// With both fields null, any pending fetch completion ignores its result, so the query
		// details stay on screen.
		archive_item_selected = null;
		archives_selected = null;
		((TabControl)Parent).SelectedTab = (TabPage)this;

		// Dictionary.Add throws if two StringTable lookups return the same label.
		var props = new Dictionary<string, string> ();
		props.Add (StringTable.Get (9499), info.Action);
		props.Add (StringTable.Get (477), info.ArchiveId);
		props.Add (StringTable.Get (459), info.ArchiveSize.ToString ());
		props.Add (StringTable.Get (504), info.ArchiveHash);
		props.Add (StringTable.Get (1796), info.Completed.ToString ());
		props.Add (StringTable.Get (177), info.CompletionDate.ToString ());
		props.Add (StringTable.Get (482), info.Revision.ToString ());
		props.Add (StringTable.Get (32376), info.Description);
		props.Add (StringTable.Get (32370), info.RangeText);
		props.Add (StringTable.Get (32359), info.ByteRange);
		props.Add (StringTable.Get (32272), info.TreeHash);
		props.Add (StringTable.Get (32269), info.Topic);
		props.Add (StringTable.Get (381), info.StatusMessage);
		props.Add (StringTable.Get (28379), info.Status.Code);
		props.Add (StringTable.Get (28210), info.Status.Text);

		if (!selection_cache.IsActive)
		{
			selection_cache.Activate ();
		}
		// Clearing first makes update_list append every row fresh rather than overwrite rows from
		// the previous view.
		properties.Items.Clear ();
		update_list (props);
	}

	/// <summary>
	/// Change to the current tab to show the extended info for a subset of archives.
	/// </summary>
	/// <param name="archives">The archives selected.</param>
	public void ShowUsage(string caption, PageModel[] archives)
	{
		((TabControl)Parent).SelectedTab = (TabPage)this;
		BuildUsageSummary (caption, archives);
	}

	/// <summary>
	/// Show extended info on a subset of archives.
	/// </summary>
	/// <param name="archives">Archives selected.</param>
	public void BuildUsageSummary (string caption, PageModel[] archives)
	{
		if (!Catalog3.IsReady) return;

		// Unlike ShowUsage, a direct call does nothing unless this tab is already selected.
		if ((object)this != (object)((TabControl)Parent).SelectedTab) return;

		DateTime data_first_modified, data_last_modified, data_first_uploaded, data_last_uploaded;

		long size = 0, csize = 0;
		archive_item_selected = null;
		archives_selected = null;
		// The bounds start at opposite extremes, so the first page sets them; with an empty array
		// they stay at MaxValue and MinValue and are shown that way.
		data_first_modified = DateTime.MaxValue; data_last_modified = DateTime.MinValue;
		data_first_uploaded = DateTime.MaxValue; data_last_uploaded = DateTime.MinValue;

		foreach (var _ca in archives)
		{
			// size totals each page's Offset and is shown formatted, while csize totals Size and
			// is shown as a raw number.
			size += _ca.Offset;
			csize += _ca.Size;

			if (_ca.LastModified < data_first_modified)
				data_first_modified = _ca.LastModified;

			if (_ca.LastModified > data_last_modified)
				data_last_modified = _ca.LastModified;

			if (_ca.UploadDate < data_first_uploaded)
				data_first_uploaded = _ca.UploadDate;

			if (_ca.UploadDate > data_last_uploaded)
				data_last_uploaded = _ca.UploadDate;
		}

		var props = new Dictionary<string, string> ();

		props.Add (StringTable.Get (28410), Catalog3.Catalog.GetTerm (caption));
		props.Add (StringTable.Get (28506), caption);
		props.Add (StringTable.Get (28406), Catalog3.Catalog.GetRetrievalPricePerGb (caption).ToString ());
		props.Add ("Archives Selected", archives.Length.ToString ());
		props.Add (StringTable.Get (28334), csize.ToString ());
		props.Add ("Archive Total Size", FormatHelper.FormatSize (size, true));
		props.Add (StringTable.Get (28502), data_first_modified.ToString ());
		props.Add (StringTable.Get (28312), data_last_modified.ToString ());
		// Upload dates are shown as one range, from the earliest to the latest upload in the
		// selection.
		props.Add ("Archive Uploaded", String.Format ("{0} to {1}", data_first_uploaded, data_last_uploaded));

		if (!selection_cache.IsActive)
		{
			selection_cache.Activate ();
		}
		properties.Items.Clear ();
		update_list (props);
	}

	private void update_list (Dictionary<string, string> prop_val)
	{
		List<ListViewItem> temp_items = new List<ListViewItem> ();
		// BeginUpdate and EndUpdate suppress repainting while rows change.
		properties.BeginUpdate ();

		foreach (var key in prop_val.Keys)
		{
			// Rows are matched by Name, which is set to the label. A later call with the same
			// labels therefore overwrites values in place, which is how fetch_task_finished
			// replaces placeholders.
			var item_p = properties.Items.Find (key, false);
			if (item_p != null && item_p.Length > 0) {
				item_p[0].SubItems[1].Text = prop_val[key];
			} else {

				var item = new ListViewItem (key);

				item.Name = key;
				item.SubItems.Add (prop_val[key]);
				temp_items.Add (item);
			}
		}
		// New rows are added in one batch after the loop.
		if(temp_items.Count > 0)
			properties.AddItems (temp_items.ToArray());

		properties.EndUpdate ();
	}

	private void show_props_for (PageModel page)
	{
		properties.Items.Clear ();
		var props = new Dictionary<string, string> ();

		props.Add ("Archive ID", page.Id);
		props.Add ("Storage Preference", Catalog3.Catalog.GetTerm (page.SourceId));
		props.Add (StringTable.Get (28514), page.LastModified.ToString ());
		// An UploadDate equal to DateTime.MinValue is treated as unset and shown with a
		// placeholder string.
		props.Add (StringTable.Get (28444), DateTime.MinValue == page.UploadDate ? StringTable.Get (28416) : page.UploadDate.ToString ());
		props.Add (StringTable.Get (28464), page.Size.ToString ());
		props.Add (StringTable.Get (5036), FormatHelper.FormatSize (page.Offset, true));
		props.Add (StringTable.Get (28453), page.Description);
		// Both rows start with a placeholder value; fetch_task_finished overwrites them by label
		// when the fetch ends.
		props.Add (StringTable.Get (28666), StringTable.Get (28620));
		props.Add (StringTable.Get (28627), StringTable.Get (28620));
		update_list (props);

		ItemListFetchTask task = new ItemListFetchTask (page);
		((RequestTask)task).Completed += new RequestTask.ItemEventHandler (fetch_task_finished);
		// Remembering the task lets the completion handler drop results from an earlier fetch,
		// e.g. after a quick switch from page A to page B, A's completion is ignored.
		pending_fetch = task;
		selection_cache.Run (task);
	}

	private void fetch_task_finished (RequestTask task)
	{
		// Completion may arrive on another thread, so the handler re-posts itself to the list's UI
		// thread and returns.
		if (properties.InvokeRequired)
		{
			properties.BeginInvoke (new RequestTask.ItemEventHandler (fetch_task_finished), new object[] { task });
			return;
		}
		// Only the latest fetch may write, and only while the single-record view is shown.
		if (!object.ReferenceEquals (task, pending_fetch) || archive_item_selected == null || archives_selected != null)
		{
			return;
		}

		var props = new Dictionary<string, string> ();

		// Any status other than 7 fills both rows with the same message built from the task's
		// label and target; status 7 fills them with counts.
		if (task.StatusCode != 7)
		{
			string message = string.Concat (StringTable.Get (28663), task.RequestLabel, StringTable.Get (1928), task.RequestTarget);
			props.Add (StringTable.Get (28666), message);
			props.Add (StringTable.Get (28627), message);
		}
		else
		{
			ItemListFetchTask fetch_task = (ItemListFetchTask)task;
			props.Add (StringTable.Get (28666), fetch_task.Items.Length.ToString ());

			// Counts items whose Completed flag is set, e.g. five items with two completed give 5
			// and 2.
			int completed = 0;
			foreach (ItemInfo info in fetch_task.Items)
			{
				if (info.Completed)
					completed++;
			}
			props.Add (StringTable.Get (28627), completed.ToString ());
		}

		update_list (props);
	}

	private void show_items_for (CatalogItem[] items)
	{
		properties.Items.Clear ();
		var props = new Dictionary<string, string> ();

		// More than one item shows only the count and total size; one item shows its details; none
		// shows a single row with an empty value.
		if (items.Length > 1)
		{
			long size = 0;
			foreach (CatalogItem item in items)
			{
				size += item.Size;
			}
			props.Add (StringTable.Get (28654), items.Length.ToString ());
			props.Add (StringTable.Get (28572), FormatHelper.FormatSize (size, true));
		}
		else if (items.Length > 0)
		{
			CatalogItem item = items[0];
			props.Add (StringTable.Get (28584), item.Name);
			props.Add (StringTable.Get (28594), item.Metadata.Description);
			props.Add (StringTable.Get (28553), item.Metadata.Version.ToString ());
			// A timestamp that is not later than DateTime.MinValue in UTC is shown with a
			// placeholder.
			props.Add (StringTable.Get (28514), item.Timestamp.ToUniversalTime () > DateTime.MinValue ? item.Timestamp.ToString () : StringTable.Get (28416));
			props.Add (StringTable.Get (5036), FormatHelper.FormatSize (item.Size, true));
			props.Add (StringTable.Get (28581), string.IsNullOrEmpty (item.Location) ? StringTable.Get (28416) : item.Location);
			props.Add (StringTable.Get (5680), item.Metadata.Options.Compressed ? StringTable.Get (3647) : StringTable.Get (4545));
			props.Add (StringTable.Get (5677), item.Metadata.Options.Encrypted ? StringTable.Get (3647) : StringTable.Get (4545));
			if (item.Metadata.Options.HasSource)
			{
				props.Add (StringTable.Get (27732), item.Metadata.Options.SourcePath);
				long source_size = item.Metadata.Options.SourceSize;
				// A source size of zero shows a separate string instead of a formatted size.
				props.Add (StringTable.Get (27771), 0L == source_size ? StringTable.Get (12933) : FormatHelper.FormatSize (source_size, true));
			}
		}
		else
		{
			props.Add (StringTable.Get (27753), "");
		}

		update_list (props);
	}

	private void archive_tab_control_SelectedIndexChanged (object sender, EventArgs e)
	{
		// Each tab switch goes to item details when items are selected, otherwise to the
		// single-page view; both return early unless this page is the selected tab.
		if (AppSelection.HasItemSelection)
		{
			RefreshServerSelection ();
			return;
		}
		RefreshWhenSelected ();
	}

	private void copy_item_Click (object sender, EventArgs e)
	{
		copy_selected_prop_val ();
	}
}
