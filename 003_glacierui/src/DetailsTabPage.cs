/*
 * Shows key/value details in a two-column list view on a tab page, for one of several sources: the
 * record selected in AppState, the selected stores, a PageDescriptor, or a summary over an array
 * of SyncRecords. Each Show method builds a Dictionary from labels to text and passes it to
 * SetInfo, which updates rows whose Name matches a key and appends the rest. The single_table and
 * multiple_table fields record which view is on screen. ShowSource and LoadRecords compare against
 * them, and OnEntriesFetched checks them before it writes. For a single record, a FetchEntriesTask
 * is queued, and its completion is marshalled back to the UI thread to fill in two rows. Selection
 * changes in the TabControl rerun ShowSource or LoadRecords.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using glacier_ui.Properties;

// アイテムやボルトの情報を表示するタブページ。
public class DetailsTabPage : TabPage
{
	/// <summary>
	/// Each row's Name is set to its label key, so SetInfo can find the row again and overwrite its
	/// value.
	/// </summary>
	private CustomListView lv_info;
	/// <summary>
	/// The record last shown. It is null after a report or log summary, so the next ShowSource
	/// always redraws.
	/// </summary>
	private SyncRecord single_table;
	/// <summary>
	/// Non-null only while the store view from LoadRecords is shown. Null together with a non-null
	/// single_table means the single-record view.
	/// </summary>
	private CacheStore[] multiple_table;

	private TaskQueue imgbox_pool;
	/// <summary>
	/// The most recent fetch. OnEntriesFetched ignores completions from any other request, so a
	/// slower earlier fetch cannot overwrite rows for a newer record.
	/// </summary>
	private ApiRequest pending_fetch;

	/// <summary>
	/// Creates the queue on first use, with the argument 2.
	/// </summary>
	private TaskQueue ImgboxPool
	{
		get
		{
			if (null == imgbox_pool)
			{
				imgbox_pool = new TaskQueue(2);
			}
			return imgbox_pool;
		}
	}


	/// <summary>
	/// Outside code must use the TabControl overload, which hooks the selection event.
	/// </summary>
	private DetailsTabPage()
	{
	}

	// コンストラクタ。
	// 
	// [in] tabControl ページを追加するTabControl。
	public DetailsTabPage(TabControl tabControl)
	{
		// The Parent casts in the other methods assume this page is later placed inside a
		// TabControl.
		tabControl.SelectedIndexChanged += new EventHandler(this.tabControl_SelectedIndexChanged);

		this.Padding     = new Padding(3);
		this.AutoScroll  = true;

		// Must run before any Show method, because all of them use lv_info.
		this.AddItemInfo();
		this.Text        = StringResources.GetString(8644);
	}

	private void AddItemInfo()
	{
		lv_info = new CustomListView();
		lv_info.HideSelection      = false;
		lv_info.GridLines          = true;
		lv_info.View               = View.Details;
		lv_info.Dock               = DockStyle.Fill;
		lv_info.FullRowSelect      = true;
		lv_info.ShowItemToolTips   = true;
		lv_info.SmallImageList     = new ImageList();
		// In Details view, the small image height sets the row height, so this 1x24 image list
		// makes rows 24 pixels tall without showing icons.
		lv_info.SmallImageList.ImageSize = new Size(1, 24);
		lv_info.UseCompatibleStateImageBehavior = false;
		this.Controls.Add(lv_info);

		ColumnHeader hKey = new ColumnHeader();
		hKey.Name         = StringResources.GetString(8480);
		hKey.Text         = StringResources.GetString(8479);
		hKey.Width        = 198;
		ColumnHeader hVal = new ColumnHeader();
		hVal.Name         = StringResources.GetString(8649);
		hVal.Text         = StringResources.GetString(8486);
		hVal.Width        = 343;
		lv_info.Columns.AddRange(new ColumnHeader[] {hKey, hVal});

		ContextMenuStrip ctx    = new ContextMenuStrip();
		lv_info.ContextMenuStrip = ctx;

		var ctx_copy            = new ToolStripMenuItem();
		ctx_copy.Image          = Resources.BitmapResource26;
		ctx_copy.ShortcutKeys   = Keys.Control | Keys.C;
		ctx_copy.Text           = StringResources.GetString(8454);
		ctx_copy.Click         += this.ctxCopy_OnClick;
		ctx.Items.Add(ctx_copy);
		// Enables Copy only when at least one row is selected. The check is repeated each time the
		// menu opens.
		ctx.Opened             += (s, e) => ctx_copy.Enabled = this.lv_info.SelectedItems != null && this.lv_info.SelectedItems.Count > 0;
	}

	private void ctxCopy_OnClick(object sender, EventArgs e)
	{
		if (null == lv_info.SelectedItems || lv_info.SelectedItems.Count <= 0)
		{
			Logger.Logger.Show(StringResources.GetString(8564));
			return;
		}

		// Each selected row is formatted with the resource 8957 format, using its label and value.
		StringBuilder sb = new StringBuilder();
		foreach (ListViewItem lvi in lv_info.SelectedItems)
		{
			if (lvi.SubItems.Count < 2)
			{
				Logger.Logger.Show(StringResources.GetString(8894));
			}
			sb.AppendFormat(StringResources.GetString(8957), lvi.SubItems[0].Text, lvi.SubItems[1].Text);
		}
		// Only carriage returns and line feeds at the two ends of the joined text are trimmed. Any
		// between rows stay.
		Clip.Set(sb.ToString().Trim(new char[] {'\r', '\n'}));
	}

	/// <summary>
	/// Clears both fields so the duplicate check in ShowSource cannot skip the redraw. Selecting
	/// the tab may already raise SelectedIndexChanged.
	/// </summary>
	public void ResetPage()
	{
		single_table   = null;
		multiple_table = null;
		((TabControl)this.Parent).SelectedTab = this;
		this.ShowSource();
	}

	public void ShowSource()
	{
		// With maintenance disabled, the list is left as it is.
		if (!Maintenance.Enabled)
		{
			return;
		}
		// 別のタブが選択されていたときに、この関数は更新処理で実行される。
		// ここで this が選択されていないときは return する。
		if (this != ((TabControl)this.Parent).SelectedTab)
		{
			return;
		}
		if (null == AppState.SelectedRecord)
		{
			return;
		}
		// Skips only when the same record is already in the single-record view. If LoadRecords set
		// multiple_table for the same record, the view is redrawn as a single record.
		if (AppState.SelectedRecord == single_table && null == multiple_table)
		{
			return;
		}
		single_table   = AppState.SelectedRecord;
		multiple_table = null;
		// The queue is cleared before a new view is drawn.
		if (!this.ImgboxPool.IsEmpty)
		{
			this.ImgboxPool.Clear();
		}
		this.ShowRecordInfo(single_table);
	}

	public void ShowRecords()
	{
		single_table   = null;
		multiple_table = null;
		((TabControl)this.Parent).SelectedTab = this;
		this.LoadRecords();
	}

	public void LoadRecords()
	{
		if (!Maintenance.Enabled)
		{
			return;
		}
		// 別のタブが選択されていたときに、この関数は更新処理で実行される。
		// ここで this が選択されていないときは return する。
		if (this != ((TabControl)this.Parent).SelectedTab)
		{
			return;
		}
		if (null == AppState.SelectedRecord)
		{
			return;
		}
		// Outside records mode, this falls back to the single-record view.
		if (!AppState.ShowingRecords)
		{
			this.ShowSource();
			return;
		}
		// Unlike ShowSource, this has no duplicate check and always redraws the store view.
		single_table   = AppState.SelectedRecord;
		multiple_table = AppState.SelectedStores;
		if (!this.ImgboxPool.IsEmpty)
		{
			this.ImgboxPool.Clear();
		}
		this.ShowStoreInfo(multiple_table);
	}

	/// <summary>
	/// Needs no selected-tab check because it selects this tab itself. Dictionary.Add throws if two
	/// label resources produce the same string.
	/// </summary>
	public void ShowReport(PageDescriptor i)
	{
		if (!Maintenance.Enabled)
		{
			return;
		}
		single_table   = null;
		multiple_table = null;
		((TabControl)this.Parent).SelectedTab = this;

		var dic = new System.Collections.Generic.Dictionary<string, string>();

		dic.Add(StringResources.GetString(28580), i.KindName);
		dic.Add(StringResources.GetString(12436), i.Title);
		dic.Add(StringResources.GetString(12442), i.Length.ToString());
		dic.Add(StringResources.GetString(12535), i.Author);
		dic.Add(StringResources.GetString(12513), i.IsActive.ToString());
		dic.Add(StringResources.GetString(20272), i.Timestamp.ToString());
		dic.Add(StringResources.GetString(12503), i.Version.ToString());
		dic.Add(StringResources.GetString(12413), i.Description);
		dic.Add(StringResources.GetString(12391), i.Range);
		dic.Add(StringResources.GetString(12372), i.Category);
		dic.Add(StringResources.GetString(12357), i.Label);
		dic.Add(StringResources.GetString(12362), i.Note);
		dic.Add(StringResources.GetString(20340), i.Source);
		dic.Add(StringResources.GetString(8923),  i.Meta.Id);
		dic.Add(StringResources.GetString(8930),  i.Meta.Name);

		if (!this.ImgboxPool.IsEmpty)
		{
			this.ImgboxPool.Clear();
		}
		lv_info.Items.Clear();
		this.SetInfo(dic);
	}

	public void ShowLog(string keyword, SyncRecord[] resinfo)
	{
		((TabControl)this.Parent).SelectedTab = this;
		this.BuildLogSummary(keyword, resinfo);
	}

	public void BuildLogSummary(string keyword, SyncRecord[] resinfo)
	{
		if (!Maintenance.Enabled)
		{
			return;
		}
		// 別のタブが選択されていたときに、この関数は更新処理で実行される。
		// ここで this が選択されていないときは return する。
		if (this != ((TabControl)this.Parent).SelectedTab)
		{
			return;
		}
		single_table   = null;
		multiple_table = null;

		// The loop keeps the earliest and latest Created in start and sdate, and the earliest and
		// latest Modified in end and edate. For records created at t1 < t2, start is t1 and sdate
		// is t2. With an empty array, start and end stay DateTime.MaxValue and sdate and edate
		// stay DateTime.MinValue, and those values are displayed.
		long size       = 0;
		long sale_count = 0;
		var start       = DateTime.MaxValue;
		var end         = DateTime.MaxValue;
		var sdate       = DateTime.MinValue;
		var edate       = DateTime.MinValue;
		for (var i = 0; i < resinfo.Length; ++i)
		{
			var cur = resinfo[i];
			if (cur.Created < start)    start = cur.Created;
			if (cur.Created > sdate)    sdate = cur.Created;
			if (cur.Modified < end)     end = cur.Modified;
			if (cur.Modified > edate)   edate = cur.Modified;
			// Revision values are summed into size and Size values into sale_count. These totals
			// feed the two rows formatted below.
			size       += cur.Revision;
			sale_count += cur.Size;
		}
		var dic = new System.Collections.Generic.Dictionary<string, string>();

		dic.Add(StringResources.GetString(8814), Maintenance.PathHelper.GetRegionNameByCode(keyword));
		dic.Add(StringResources.GetString(8786), keyword);
		// One row lists the rates for Standard, Expedited and Bulk, in that order, through format
		// 9133.
		dic.Add(StringResources.GetString(9139), string.Format(StringResources.GetString(9133),
		                            Maintenance.PathHelper.GetRegionRate(Availability.Standard, keyword).ToString(),
		                            Maintenance.PathHelper.GetRegionRate(Availability.Expedited, keyword).ToString(),
		                            Maintenance.PathHelper.GetRegionRate(Availability.Bulk, keyword).ToString()));
		dic.Add(StringResources.GetString(8757), resinfo.Length.ToString());
		dic.Add(StringResources.GetString(8826), sale_count.ToString());
		dic.Add(StringResources.GetString(8821), SizeFormatter.Format(size, true));
		dic.Add(StringResources.GetString(8729), start.ToString());
		dic.Add(StringResources.GetString(8774), sdate.ToString());
		// The earliest and latest Modified share one row through format 8723.
		dic.Add(StringResources.GetString(8760), string.Format(StringResources.GetString(8723), end, edate));

		if (!this.ImgboxPool.IsEmpty)
		{
			this.ImgboxPool.Clear();
		}
		lv_info.Items.Clear();
		this.SetInfo(dic);
	}

	/// <summary>
	/// Rows are matched by Name. A matching row gets its value replaced in place, and new rows are
	/// added in one AddItems call. This lets OnEntriesFetched change two rows without clearing the
	/// rest.
	/// </summary>
	private void SetInfo(System.Collections.Generic.Dictionary<string, string> dic)
	{
		var lvitems = new System.Collections.Generic.List<ListViewItem>();

		lv_info.BeginUpdate();
		try
		{
			foreach (var key in dic.Keys)
			{
				var ss  = lv_info.Items.Find(key, false);

				if (null != ss && 0 != ss.Length)
				{
					// Keys within one dictionary are unique, so only the first match is used.
					ss[0].SubItems[1].Text = dic[key];
					continue;
				}
				var lvi = new ListViewItem(key);

				lvi.Name     = key;
				lvi.SubItems.Add(dic[key]);
				lvitems.Add(lvi);
			}
			if (lvitems.Count > 0)
			{
				lv_info.AddItems(lvitems.ToArray());
			}
		}
		finally
		{
			// Runs in finally, so painting resumes even if a lookup or add throws.
			lv_info.EndUpdate();
		}
	}

	private void ShowRecordInfo(SyncRecord record)
	{
		lv_info.Items.Clear();

		var dic = new System.Collections.Generic.Dictionary<string, string>();

		dic.Add(StringResources.GetString(9201),  record.Name);
		dic.Add(StringResources.GetString(26055), Maintenance.PathHelper.GetRegionNameByCode(record.RegionCode));
		dic.Add(StringResources.GetString(9190),  record.Created.ToString());
		dic.Add(StringResources.GetString(9192),  (DateTime.MinValue == record.Modified ? StringResources.GetString(9156) : record.Modified.ToString()));
		dic.Add(StringResources.GetString(8966),  record.Size.ToString());
		dic.Add(StringResources.GetString(16763), SizeFormatter.Format(record.Revision, true));
		dic.Add(StringResources.GetString(9007),  record.Location);
		// Rows 9012 and 8981 start with resource 9017. OnEntriesFetched later overwrites them
		// through the same keys.
		dic.Add(StringResources.GetString(9012),  StringResources.GetString(9017));
		dic.Add(StringResources.GetString(8981),  StringResources.GetString(9017));
		this.SetInfo(dic);

		var fetch = new FetchEntriesTask(record);
		((ApiRequest)fetch).Entries += new ApiRequest.CompletedHandler(this.OnEntriesFetched);
		pending_fetch = (ApiRequest)fetch;
		this.ImgboxPool.Enqueue(fetch);
	}

	private void OnEntriesFetched(ApiRequest request)
	{
		// Completion may arrive on another thread. BeginInvoke reposts the same call to the UI
		// thread, and that second call does the work.
		if (lv_info.InvokeRequired)
		{
			lv_info.BeginInvoke(new ApiRequest.CompletedHandler(this.OnEntriesFetched), new object[] { request });
			return;
		}
		// Only the latest fetch may write, and only while the single-record view is shown.
		if (!object.ReferenceEquals(request, pending_fetch) || null == single_table || null != multiple_table)
		{
			return;
		}
		var dic = new System.Collections.Generic.Dictionary<string, string>();

		if (ItemKind.Succeeded != request.Kind)
		{
			// On failure, both pending rows show the error code and text, joined by resource
			// strings.
			var msg = string.Concat(StringResources.GetString(9075), request.ErrorCode, StringResources.GetString(20477), request.ErrorText);

			dic.Add(StringResources.GetString(9012), msg);
			dic.Add(StringResources.GetString(8981), msg);
			this.SetInfo(dic);
			return;
		}
		// This cast holds because pending_fetch is only ever set to a FetchEntriesTask and was
		// matched by reference above.
		var fetch = (FetchEntriesTask)request;

		dic.Add(StringResources.GetString(9012), fetch.Entries.Length.ToString());

		// Counts active entries. For entries with IsActive true, false, true, row 9012 shows 3 and
		// row 8981 shows 2.
		int active  = 0;
		var entries = fetch.Entries;
		for (var i = 0; i < entries.Length; ++i)
		{
			if (entries[i].IsActive)
			{
				++active;
			}
		}
		dic.Add(StringResources.GetString(8981), active.ToString());
		this.SetInfo(dic);
	}

	private void ShowStoreInfo(CacheStore[] stores)
	{
		lv_info.Items.Clear();

		var dic = new System.Collections.Generic.Dictionary<string, string>();

		// Several stores get a summary, where sizes 100 and 250 give a formatted total of 350. No
		// stores gives a single row with an empty value. Exactly one store gets full details.
		if (stores.Length > 1)
		{
			long total = 0;
			foreach (CacheStore cur in stores)
			{
				total += cur.Size;
			}
			dic.Add(StringResources.GetString(9082), stores.Length.ToString());
			dic.Add(StringResources.GetString(9064), SizeFormatter.Format(total, true));
			this.SetInfo(dic);
			return;
		}
		if (0 == stores.Length)
		{
			dic.Add(StringResources.GetString(9469), "");
			this.SetInfo(dic);
			return;
		}
		var s = stores[0];

		dic.Add(StringResources.GetString(9404),  s.Name);
		dic.Add(StringResources.GetString(9398),  s.Vault.Name);
		dic.Add(StringResources.GetString(9053),  s.Vault.Region.ToString());
		// A timestamp that is not later than DateTime.MinValue after UTC conversion shows resource
		// 9156 instead.
		dic.Add(StringResources.GetString(9190),  (s.Updated.ToUniversalTime() > DateTime.MinValue ? s.Updated.ToString() : StringResources.GetString(9156)));
		dic.Add(StringResources.GetString(16763), SizeFormatter.Format(s.Size, true));
		dic.Add(StringResources.GetString(9377),  (string.IsNullOrEmpty(s.Comment) ? StringResources.GetString(9156) : s.Comment));
		// Each flag is shown as resource 25609 when true and 25612 when false.
		dic.Add(StringResources.GetString(23493), (s.Vault.Options.IsEncrypted ? StringResources.GetString(25609) : StringResources.GetString(25612)));
		dic.Add(StringResources.GetString(23318), (s.Vault.Options.IsCompressed ? StringResources.GetString(25609) : StringResources.GetString(25612)));
		if (s.Vault.Options.HasPolicy)
		{
			dic.Add(StringResources.GetString(9360), s.Vault.Options.PolicyName);

			long limit = s.Vault.Options.PolicyLimit;
			// A limit of 0 shows resource 32695 instead of a formatted size.
			dic.Add(StringResources.GetString(9359), (0 == limit ? StringResources.GetString(32695) : SizeFormatter.Format(limit, true)));
		}
		this.SetInfo(dic);
	}

	private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Both branches return early unless this tab is the selected one, so selecting other tabs
		// leaves the list untouched.
		if (AppState.ShowingRecords)
		{
			this.LoadRecords();
			return;
		}
		this.ShowSource();
	}

}
