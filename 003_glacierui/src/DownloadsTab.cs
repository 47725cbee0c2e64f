/*
 * Shows the download list as a tab page: a detail list view that fills the page and a tool strip
 * docked below it. Both are built in the constructor, and the list is then handed to the static
 * TransferListController, which fills it and owns the shared counters and byte totals. The
 * controller raises refresh and progress-reset events, possibly off the UI thread, and the
 * handlers re-queue themselves onto the UI thread before relabelling the filter buttons, tab title
 * and status label. Filter button clicks go through ChangeView, which checks the matching button,
 * may ask for confirmation on very large views, and then passes the filter to the controller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using glacier_ui.Properties;

public class DownloadsTab : TabPage
{
	/// <summary>
	/// Created in CgDl_Create and bound to the controller in Load, so it is null until the
	/// constructor has run.
	/// </summary>
	private CustomListView ogDownloadList;

	/// <summary>
	/// Set-only; it writes the controller's static autoRefresh flag and nothing on this tab, so
	/// every DownloadsTab shares the same setting.
	/// </summary>
	public bool Verbose {
		set {
			TransferListController.autoRefresh = value;
		}
	}

	private ToolStrip ogToolStrip = new ToolStrip ();
	private ToolStripButton ogTsButtonAll = new ToolStripButton ();
	private ToolStripButton ogTsButtonDownloading = new ToolStripButton ();
	private ToolStripButton ogTsButtonStopped = new ToolStripButton ();
	private ToolStripButton ogTsButtonFailed = new ToolStripButton ();
	private ToolStripButton ogTsButtonCompleted = new ToolStripButton ();
	private ToolStripButton ogTsButtonReset = new ToolStripButton ();
	private ToolStripButton ogTsButtonStopAll = new ToolStripButton ();
	private ToolStripButton ogTsButtonReload = new ToolStripButton ();
	private ToolStripLabel ogTsLabelTotalDownloadSpeed = new ToolStripLabel ();

	public DownloadsTab ()
	{
		this.Text = "Downloads";
		this.Padding = new System.Windows.Forms.Padding (3);
		this.AutoScroll = true;
		// Builds the controls before anything can raise a controller event, because both handlers
		// read the buttons and label.
		this.Load ();
	}

	private void Load ()
	{
		// The list is added to Controls before the tool strip. WinForms docks in reverse order of
		// the control collection, so the Fill list only takes the space the bottom strip leaves.
		this.CgDl_Create ();
		this.CgTs_Create ();
		TransferListController.BindListView (this.ogDownloadList);
		// Both subscriptions are to static events, so the controller keeps a reference to this tab
		// for as long as they stay attached.
		TransferListController.ListRefreshRequested += new TransferListController.ListActionHandler (CgHandler_CgDownloadListRefresh);
		TransferListController.ProgressResetRequested += new TransferListController.ListActionHandler (CgHandler_ProgressResetRequest);
	}

	/// <summary>
	/// Rebuilds the button captions, tab title, status line and failed-button colour from the
	/// controller's shared counters. The controller calls it whenever its list changes.
	/// </summary>
	private void CgHandler_CgDownloadListRefresh ()
	{
		// The event may be raised on a worker thread. BeginInvoke queues the same handler on the
		// UI thread and returns at once, so the body below only ever runs on the UI thread.
		if (this.InvokeRequired) {
			this.BeginInvoke (new TransferListController.ListActionHandler (CgHandler_CgDownloadListRefresh));
			return;
		}
		// Each caption is reset to its base text first and then gets a "[n]" suffix only when its
		// counter is above zero. With a count of 3 the caption ends in "[3]", and with 0 it is the
		// base text alone, so stale counts never remain.
		this.ogTsButtonAll.Text = StatusText.GetStatusText (FilterMode.All);
		if (TransferListController.completedCount > 0) {
			this.ogTsButtonAll.Text += string.Format ("[{0}]", TransferListController.completedCount);
		}
		this.ogTsButtonDownloading.Text = StatusText.GetStatusText (FilterMode.Downloading);
		if (TransferListController.pausedCount > 0) {
			this.ogTsButtonDownloading.Text += string.Format ("[{0}]", TransferListController.pausedCount);
		}
		this.ogTsButtonStopped.Text = StatusText.GetStatusText (FilterMode.Stopped);
		if (TransferListController.queuedCount > 0) {
			this.ogTsButtonStopped.Text += string.Format ("[{0}]", TransferListController.queuedCount);
		}
		this.ogTsButtonFailed.Text = StatusText.GetStatusText (FilterMode.Failed);
		if (TransferListController.failedCount > 0) {
			this.ogTsButtonFailed.Text += string.Format ("[{0}]", TransferListController.failedCount);
		}
		this.ogTsButtonCompleted.Text = StatusText.GetStatusText (FilterMode.Completed);
		if (TransferListController.totalCount > 0) {
			this.ogTsButtonCompleted.Text += string.Format ("[{0}]", TransferListController.totalCount);
		}
		string tabName = "Downloads";
		if (TransferListController.totalCount > 0) {
			tabName += string.Format ("[{0}]", TransferListController.totalCount);
		}
		// Assigns the title only when it differs, which avoids resetting the tab header text on
		// every refresh.
		if (this.Text != tabName) {
			this.Text = tabName;
		}
		// The transfer summary appears only when there are entries and some bytes are done;
		// otherwise the label is cleared.
		if (TransferListController.totalCount > 0 && TransferListController.bytesDone > 0) {
			long bytesLeft = TransferListController.bytesDone - TransferListController.bytesTotal;
			// The summary has the form "a/b (c)". The third part divides two longs, so the number
			// of seconds is truncated to a whole number before TimeSpan formats it. When
			// bytesPending is 0 it shows "-" instead, which keeps the division from running on
			// zero.
			string text = string.Format ("{0}/{1} ({2})", new object[] {
				SizeFormatter.CgHandler_ByteSizeString (bytesLeft, false),
				SizeFormatter.CgHandler_ByteSizeString (TransferListController.bytesPending, false),
				(TransferListController.bytesPending > 0) ? TimeSpan.FromSeconds (bytesLeft / TransferListController.bytesPending).ToString () : "-"
			});
			this.CgTs_MakeStatusLabel (text);
		} else {
			this.CgTs_MakeStatusLabel (null);
		}

		// Tints the Failed button only while failures exist and that filter is not the one being
		// shown; in every other case the colour returns to the system default.
		if (TransferListController.failedCount > 0 && !this.ogTsButtonFailed.Checked) {
			this.ogTsButtonFailed.BackColor = Color.FromArgb (255, 196, 196);
		} else {
			this.ogTsButtonFailed.BackColor = SystemColors.Control;
		}
	}

	/// <summary>
	/// Clears the status label when the controller asks for it. It uses the same UI-thread hop as
	/// the refresh handler, and ChangeView also calls it directly after a declined confirmation.
	/// </summary>
	private void CgHandler_ProgressResetRequest ()
	{
		if (this.InvokeRequired) {
			this.BeginInvoke (new TransferListController.ListActionHandler (CgHandler_ProgressResetRequest));
			return;
		}
		this.CgTs_MakeStatusLabel (null);
	}

	/// <summary>
	/// Creates the list view that the controller fills.
	/// </summary>
	private void CgDl_Create ()
	{
		this.ogDownloadList = new CustomListView ();

		this.ogDownloadList.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ogDownloadList.FullRowSelect = true;
		this.ogDownloadList.GridLines = true;
		this.ogDownloadList.HideSelection = false;
		this.ogDownloadList.ShowItemToolTips = true;
		// Images get indexes in the order they are added, starting at 0. Reordering or inserting
		// lines here changes which icon an item with a given image index shows.
		this.ogDownloadList.SmallImageList = new System.Windows.Forms.ImageList ();
		this.ogDownloadList.SmallImageList.TransparentColor = System.Drawing.Color.Transparent;
		this.ogDownloadList.SmallImageList.Images.Add (Resources.BitmapResource36);
		this.ogDownloadList.SmallImageList.Images.Add (Resources.BitmapResource37);
		this.ogDownloadList.SmallImageList.Images.Add (Resources.BitmapResource106);
		this.ogDownloadList.SmallImageList.Images.Add (Resources.BitmapResource107);
		this.ogDownloadList.SmallImageList.Images.Add (Resources.BitmapResource55);
		this.ogDownloadList.SmallImageList.Images.Add (Resources.BitmapResource58);
		this.ogDownloadList.SmallImageList.Images.Add (Resources.BitmapResource32);
		this.ogDownloadList.SmallImageList.Images.Add (Resources.BitmapResource90);
		this.ogDownloadList.SmallImageList.Images.Add (Resources.BitmapResource91);
		this.ogDownloadList.SmallImageList.Images.Add (Resources.BitmapResource75);
		this.ogDownloadList.SmallImageList.Images.Add (Resources.BitmapResource76);
		this.ogDownloadList.UseCompatibleStateImageBehavior = false;
		this.ogDownloadList.View = System.Windows.Forms.View.Details;
		this.ogDownloadList.AutoArrange = false;
		// Sorting stays off until a header is clicked; after that, CgHandler_ClickListHeader uses
		// a custom comparer.
		this.ogDownloadList.Sorting = System.Windows.Forms.SortOrder.None;

		ColumnHeader columnHeader1 = new ColumnHeader ();
		columnHeader1.Name = "Name";
		columnHeader1.Text = "Name";
		columnHeader1.Width = 456;
		ColumnHeader columnHeader2 = new ColumnHeader ();
		columnHeader2.Name = "Size";
		columnHeader2.Text = "Size";
		columnHeader2.Width = 86;
		ColumnHeader columnHeader3 = new ColumnHeader ();
		columnHeader3.Name = "Speed";
		columnHeader3.Text = "Speed";
		columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		columnHeader3.Width = 51;
		ColumnHeader columnHeader4 = new ColumnHeader ();
		columnHeader4.Name = "State";
		columnHeader4.Text = "State";
		columnHeader4.Width = 116;
		ColumnHeader columnHeader5 = new ColumnHeader ();
		columnHeader5.Name = "Progress";
		columnHeader5.Text = "Progress";
		columnHeader5.Width = 117;
		ColumnHeader columnHeader6 = new ColumnHeader ();
		columnHeader6.Name = "Added";
		columnHeader6.Text = "Added";
		columnHeader6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		columnHeader6.Width = 53;
		// AddRange fixes the column indexes 0 to 5 in this order. These are the indexes that
		// ColumnClickEventArgs.Column reports to the sort handler.
		this.ogDownloadList.Columns.AddRange (new System.Windows.Forms.ColumnHeader[] {
			columnHeader1,
			columnHeader2,
			columnHeader3,
			columnHeader4,
			columnHeader5,
			columnHeader6
		});

		this.ogDownloadList.ColumnClick += new ColumnClickEventHandler (this.CgHandler_ClickListHeader);
		this.Controls.Add (this.ogDownloadList);
	}

	/// <summary>
	/// Builds the bottom tool strip. Five filter buttons are followed by a separator, the status
	/// label, and three right-aligned action buttons that call the controller directly.
	/// </summary>
	private void CgTs_Create ()
	{
		this.ogToolStrip.Font = new System.Drawing.Font ("Segoe UI", 9.75f);
		this.ogToolStrip.Padding = new Padding (0, 2, 0, 0);
		this.ogToolStrip.ImageScalingSize = new System.Drawing.Size (32, 32);
		this.ogToolStrip.Dock = DockStyle.Bottom;
		this.ogToolStrip.GripStyle = ToolStripGripStyle.Hidden;
		this.Controls.Add (this.ogToolStrip);
		this.ogTsButtonAll.Text = StatusText.GetStatusText (FilterMode.All);
		// "All" starts checked, matching the filter the list shows before any button is clicked.
		// Checked states change only through ChangeView, not by clicking.
		this.ogTsButtonAll.Checked = true;
		this.ogTsButtonAll.Image = Resources.BitmapResource75;
		this.ogTsButtonAll.ImageScaling = ToolStripItemImageScaling.None;
		this.ogTsButtonAll.Padding = new Padding (4);
		this.ogTsButtonAll.Margin = new Padding (0, 1, 3, 1);
		this.ogTsButtonAll.Click += new System.EventHandler (this.CgHandler_ClickTsButtonAll);
		this.ogToolStrip.Items.Add (this.ogTsButtonAll);
		this.ogTsButtonDownloading.Text = StatusText.GetStatusText (FilterMode.Downloading);
		this.ogTsButtonDownloading.Image = Resources.BitmapResource112;
		this.ogTsButtonDownloading.ImageScaling = ToolStripItemImageScaling.None;
		this.ogTsButtonDownloading.Padding = new Padding (4);
		this.ogTsButtonDownloading.Margin = new Padding (1, 1, 3, 1);
		this.ogTsButtonDownloading.Click += new System.EventHandler (this.CgHandler_ClickTsButtonDownloading);
		this.ogToolStrip.Items.Add (this.ogTsButtonDownloading);
		this.ogTsButtonStopped.Text = StatusText.GetStatusText (FilterMode.Stopped);
		this.ogTsButtonStopped.Image = Resources.BitmapResource88;
		this.ogTsButtonStopped.ImageScaling = ToolStripItemImageScaling.None;
		this.ogTsButtonStopped.Padding = new Padding (4);
		this.ogTsButtonStopped.Margin = new Padding (1, 1, 3, 1);
		this.ogTsButtonStopped.Click += new System.EventHandler (this.CgHandler_ClickTsButtonStopped);
		this.ogToolStrip.Items.Add (this.ogTsButtonStopped);
		this.ogTsButtonFailed.Text = StatusText.GetStatusText (FilterMode.Failed);
		this.ogTsButtonFailed.Image = Resources.BitmapResource76;
		this.ogTsButtonFailed.ImageScaling = ToolStripItemImageScaling.None;
		this.ogTsButtonFailed.Padding = new Padding (4);
		this.ogTsButtonFailed.Margin = new Padding (1, 1, 3, 1);
		this.ogTsButtonFailed.Click += new System.EventHandler (this.CgHandler_ClickTsButtonFailed);
		this.ogToolStrip.Items.Add (this.ogTsButtonFailed);
		this.ogTsButtonCompleted.Text = StatusText.GetStatusText (FilterMode.Completed);
		this.ogTsButtonCompleted.Image = Resources.BitmapResource93;
		this.ogTsButtonCompleted.ImageScaling = ToolStripItemImageScaling.None;
		this.ogTsButtonCompleted.Padding = new Padding (4);
		this.ogTsButtonCompleted.Margin = new Padding (1, 1, 3, 1);
		this.ogTsButtonCompleted.Click += new System.EventHandler (this.CgHandler_ClickTsButtonCompleted);
		this.ogToolStrip.Items.Add (this.ogTsButtonCompleted);
		this.ogToolStrip.Items.Add (new ToolStripSeparator ());
		// Used both for the transfer summary and for the temporary text ChangeView shows while a
		// filter is applied.
		this.ogTsLabelTotalDownloadSpeed.Font = new System.Drawing.Font ("Segoe UI", 8.25f);
		this.ogTsLabelTotalDownloadSpeed.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.ogTsLabelTotalDownloadSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.ogToolStrip.Items.Add (this.ogTsLabelTotalDownloadSpeed);
		this.ogTsButtonReload.Text = StringResources.GetString (8363);
		this.ogTsButtonReload.Alignment = ToolStripItemAlignment.Right;
		this.ogTsButtonReload.Image = Resources.BitmapResource17;
		this.ogTsButtonReload.ImageScaling = ToolStripItemImageScaling.None;
		this.ogTsButtonReload.Padding = new Padding (4);
		this.ogTsButtonReload.Margin = new Padding (1, 1, 3, 1);
		this.ogTsButtonReload.Click += (sender, e) => TransferListController.ReloadEntries ();
		this.ogToolStrip.Items.Add (this.ogTsButtonReload);
		this.ogTsButtonStopAll.Text = StringResources.GetString (8336);
		this.ogTsButtonStopAll.Alignment = ToolStripItemAlignment.Right;
		this.ogTsButtonStopAll.Image = Resources.BitmapResource89;
		this.ogTsButtonStopAll.ImageScaling = ToolStripItemImageScaling.None;
		this.ogTsButtonStopAll.Padding = new Padding (4);
		this.ogTsButtonStopAll.Margin = new Padding (1, 1, 3, 1);
		this.ogTsButtonStopAll.Click += (sender, e) => TransferListController.StopAllEntries ();
		this.ogToolStrip.Items.Add (this.ogTsButtonStopAll);
		this.ogTsButtonReset.Text = StringResources.GetString (8327);
		this.ogTsButtonReset.Alignment = ToolStripItemAlignment.Right;
		this.ogTsButtonReset.Image = Resources.BitmapResource77;
		this.ogTsButtonReset.ImageScaling = ToolStripItemImageScaling.None;
		this.ogTsButtonReset.Padding = new Padding (4);
		this.ogTsButtonReset.Margin = new Padding (1, 1, 3, 1);
		this.ogTsButtonReset.Click += (sender, e) => TransferListController.ResetEntries ();
		this.ogToolStrip.Items.Add (this.ogTsButtonReset);
	}

	/// <summary>
	/// Shows a status text, checks only the button for the chosen filter, and picks a count to
	/// decide whether to confirm. It then passes the filter to the controller.
	/// </summary>
	private void ChangeView (FilterMode cgViewSender)
	{
		string statusText = StringResources.GetString (27360);
		this.CgTs_MakeStatusLabel (statusText);
		// Stays 0 for All and for unknown values, so those never trigger the confirmation below.
		int count = 0;
		switch (cgViewSender) {
		case FilterMode.All:
			this.ogTsButtonAll.Checked = true;
			this.ogTsButtonDownloading.Checked = false;
			this.ogTsButtonStopped.Checked = false;
			this.ogTsButtonFailed.Checked = false;
			this.ogTsButtonCompleted.Checked = false;
			break;
		case FilterMode.Downloading:
			this.ogTsButtonAll.Checked = false;
			this.ogTsButtonDownloading.Checked = true;
			this.ogTsButtonStopped.Checked = false;
			this.ogTsButtonFailed.Checked = false;
			this.ogTsButtonCompleted.Checked = false;
			count = TransferListController.pausedCount;
			break;
		case FilterMode.Stopped:
			this.ogTsButtonAll.Checked = false;
			this.ogTsButtonDownloading.Checked = false;
			this.ogTsButtonStopped.Checked = true;
			this.ogTsButtonFailed.Checked = false;
			this.ogTsButtonCompleted.Checked = false;
			count = TransferListController.queuedCount;
			break;
		case FilterMode.Failed:
			this.ogTsButtonAll.Checked = false;
			this.ogTsButtonDownloading.Checked = false;
			this.ogTsButtonStopped.Checked = false;
			this.ogTsButtonFailed.Checked = true;
			this.ogTsButtonCompleted.Checked = false;
			count = TransferListController.failedCount;
			break;
		case FilterMode.Completed:
			this.ogTsButtonAll.Checked = false;
			this.ogTsButtonDownloading.Checked = false;
			this.ogTsButtonStopped.Checked = false;
			this.ogTsButtonFailed.Checked = false;
			this.ogTsButtonCompleted.Checked = true;
			count = TransferListController.totalCount;
			break;
		// An unrecognised value is logged, leaves the button states unchanged, and still reaches
		// SetFilter.
		default:
			Logger.Logger.Error ("Invalid value");
			break;
		}
		// Only counts above 100000 ask first, and only while the setting is on. For example, a
		// count of 150000 with the setting enabled shows the dialog, while 100000 or fewer goes
		// straight to SetFilter.
		if (count > 100000 && AppContext3.Current.Settings.CgOption_ConfirmViewAllDownloads) {
			RetryDialog dialog = new RetryDialog ();
			// Answering No writes the inverse of the dialog's don't-ask flag back into the
			// setting. It then switches to All, which has a count of 0, so the recursion cannot
			// prompt again, and clears the status label. The return skips applying the originally
			// chosen filter.
			if (dialog.ShowDialog () == DialogResult.No) {
				AppContext3.Current.Settings.CgOption_ConfirmViewAllDownloads = !dialog.DontAskAgain;
				this.ChangeView (FilterMode.All);
				this.CgHandler_ProgressResetRequest ();
				return;
			}
		}
		TransferListController.SetFilter (cgViewSender);
	}

	private void CgTs_MakeStatusLabel (string text)
	{
		this.ogTsLabelTotalDownloadSpeed.Text = text;
	}

	/// <summary>
	/// Creates the comparer on the first header click and reuses it afterwards. It then points the
	/// comparer at the clicked column, re-sorts, and draws the header arrow from the comparer's
	/// SortColumn and Order.
	/// </summary>
	private void CgHandler_ClickListHeader (object sender, ColumnClickEventArgs e)
	{
		if (this.ogDownloadList.ListViewItemSorter == null) {
			this.ogDownloadList.ListViewItemSorter = new ItemComparer ();
		}
		ItemComparer comparer = this.ogDownloadList.ListViewItemSorter as ItemComparer;
		comparer.SortColumn = e.Column;
		this.ogDownloadList.Sort ();
		ListViewSortIndicator.SetSortIndicator (this.ogDownloadList, comparer.SortColumn, comparer.Order);
	}

	/// <summary>
	/// Each of the five filter buttons routes its click through ChangeView with its own FilterMode.
	/// </summary>
	private void CgHandler_ClickTsButtonAll (object sender, EventArgs e)
	{
		this.ChangeView (FilterMode.All);
	}

	private void CgHandler_ClickTsButtonDownloading (object sender, EventArgs e)
	{
		this.ChangeView (FilterMode.Downloading);
	}

	private void CgHandler_ClickTsButtonStopped (object sender, EventArgs e)
	{
		this.ChangeView (FilterMode.Stopped);
	}

	private void CgHandler_ClickTsButtonFailed (object sender, EventArgs e)
	{
		this.ChangeView (FilterMode.Failed);
	}

	private void CgHandler_ClickTsButtonCompleted (object sender, EventArgs e)
	{
		this.ChangeView (FilterMode.Completed);
	}
}
