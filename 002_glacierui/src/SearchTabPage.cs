/*
 * Builds a "Tasks" tab that shows the shared task list in a details list view, with a bottom
 * toolstrip of filter subtabs, a transfer info label and action buttons. The constructor builds
 * the view, then the toolstrip, then attaches the view to TypeCatalog and subscribes to its
 * Updated and Cleared events. UpdateTab runs on the UI thread and rewrites the button captions
 * with counts, the tab title, the transfer label and the Stopped button's highlight. A subtab
 * click goes through SelectSubTab, which checks one button, may ask for confirmation when the
 * count is large, and then passes the index to TypeCatalog.SetFilterMode. A column click sorts the
 * view with a ColumnSorter and sets the header's sort arrow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public class SearchTabPage : TabPage
{
    // Subtab names
    private const string TabTitle = "Tasks";
    private const string SubtabAll = "All";
    private const string SubtabRunning = "Running";
    private const string SubtabQueued = "Queued";
    private const string SubtabStopped = "Stopped";
    private const string SubtabFailed = "Failed";

    // Above this many tasks a confirmation is shown before the subtab is selected
    private const int RecommendedMaxThroughput = 100000;

    // Task list view
    private BaseListView QueueView;

    /// <summary>
    /// Write-only; the value goes straight to the static TypeCatalog.AutoRefresh flag, so it
    /// affects every view that reads that flag and not only this page.
    /// </summary>
    public bool RefreshEnabled { set => TypeCatalog.AutoRefresh = value; }

    // Subtab buttons
    private ToolStrip m_tsSubtabs = new ToolStrip();
    private ToolStripButton m_tsbAll = new ToolStripButton();
    private ToolStripButton m_tsbRunning = new ToolStripButton();
    private ToolStripButton m_tsbQueued = new ToolStripButton();
    private ToolStripButton m_tsbStopped = new ToolStripButton();
    private ToolStripButton m_tsbFailed = new ToolStripButton();
    private ToolStripButton m_tsbPausePlay = new ToolStripButton();
    private ToolStripButton m_tsbResume = new ToolStripButton();
    private ToolStripButton m_tsbClear = new ToolStripButton();
    private ToolStripLabel m_tslblSpeedAndEta = new ToolStripLabel();

    // Constructors
    public SearchTabPage()
    {
        // Set the label test
        this.Text = "Tasks";

        // Set the padding
        this.Padding = new System.Windows.Forms.Padding(3);

        this.AutoScroll = true;

        // The title "Tasks" set here is only a starting value; UpdateTab later rewrites it with a
        // count.
        this.InitControls();
    }

    private void InitControls()
    {
        // Create the queue view
        this.CreateQueueView();

        // Create the toolbar
        this.CreateSubtabs();

        // Watch for updates on the queue
        TypeCatalog.Attach(this.QueueView);
        // The two events are handled differently: Updated refreshes every caption and label, while
        // Cleared only empties the info label. Both handlers use BeginInvoke when InvokeRequired
        // is true, so they are not assumed to be raised on the UI thread.
        TypeCatalog.Updated += new TypeCatalog.SimpleHandler(this.UpdateTab);
        TypeCatalog.Cleared += new TypeCatalog.SimpleHandler(this.UpdateTabInvoke);
    }

    private void UpdateTab()
    {
        // When called from another thread, the same method is queued with BeginInvoke to run on
        // the UI thread, and the call returns at once without updating any control.
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new TypeCatalog.SimpleHandler(this.UpdateTab));
            return;
        }
        // Each caption is reset to its bare name first, so counts do not pile up across updates. A
        // count of zero leaves the name alone; 1234 gives for example "All (1,234)", using the
        // current culture's N0 grouping.
        this.m_tsbAll.Text = "All";
        if (TypeCatalog.RunningCount > 0)
            this.m_tsbAll.Text += string.Format(" ({0:N0})", TypeCatalog.RunningCount);
        this.m_tsbRunning.Text = "Running";
        if (TypeCatalog.WaitingCount > 0)
            this.m_tsbRunning.Text += string.Format(" ({0:N0})", TypeCatalog.WaitingCount);
        this.m_tsbQueued.Text = "Queued";
        if (TypeCatalog.PausedCount > 0)
            this.m_tsbQueued.Text += string.Format(" ({0:N0})", TypeCatalog.PausedCount);
        this.m_tsbStopped.Text = "Stopped";
        if (TypeCatalog.FailedCount > 0)
            this.m_tsbStopped.Text += string.Format(" ({0:N0})", TypeCatalog.FailedCount);
        this.m_tsbFailed.Text = "Failed";
        if (TypeCatalog.ProcessedCount > 0)
            this.m_tsbFailed.Text += string.Format(" ({0:N0})", TypeCatalog.ProcessedCount);
        string text = "Tasks";
        if (TypeCatalog.ProcessedCount > 0)
            text += string.Format(" ({0:N0})", TypeCatalog.ProcessedCount);
        // The title is assigned only when it differs, so an unchanged title is not set again on
        // every update.
        if (this.Text != text)
            this.Text = text;
        if (TypeCatalog.ProcessedCount > 0 && TypeCatalog.TotalSize > 0L)
        {
            // num is TotalSize minus ReceivedBytes. The time is num / SkippedBytes as whole
            // seconds using long division. Example: 10,000 total and 4,000 received give 6,000;
            // with 2,000 the time is 3 s, shown as 00:00:03, while 4,000 would truncate to 1 s.
            // When SkippedBytes is zero the fixed text is used, which avoids dividing by zero.
            long num = TypeCatalog.TotalSize - TypeCatalog.ReceivedBytes;
            string str = string.Format("Transferring: {0} of {1} at {2}", ByteSizeFormatter.FormatSize(num, false), ByteSizeFormatter.FormatSize(TypeCatalog.SkippedBytes, false), TypeCatalog.SkippedBytes > 0L ? TimeSpan.FromSeconds((double)(num / TypeCatalog.SkippedBytes)).ToString() : "Unkown");
            this.m_tslblSpeedAndEta.Text = str;
        }
        else
        {
            this.m_tslblSpeedAndEta.Text = (string)null;
        }
        // With failures, the Stopped button turns light red only while it is not the selected
        // subtab; checking it, or having no failures, restores the normal control color.
        if (TypeCatalog.FailedCount > 0)
        {
            if (this.m_tsbStopped.Checked)
                this.m_tsbStopped.BackColor = SystemColors.Control;
            else
                this.m_tsbStopped.BackColor = Color.FromArgb(byte.MaxValue, 196, 196);
        }
        else
            this.m_tsbStopped.BackColor = SystemColors.Control;
    }

    private void UpdateTabInvoke()
    {
        // Handles Cleared: it only blanks the info label, after moving to the UI thread the same
        // way UpdateTab does.
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new TypeCatalog.SimpleHandler(this.UpdateTabInvoke));
            return;
        }
        // Update info label
        this.m_tslblSpeedAndEta.Text = null;
    }

    private void CreateQueueView()
    {
        // Column definitions
        var col0 = new ColumnHeader();
        var col1 = new ColumnHeader();
        var col2 = new ColumnHeader();
        var col3 = new ColumnHeader();
        var col4 = new ColumnHeader();
        var col5 = new ColumnHeader();

        // Build queue view
        this.QueueView = new BaseListView();
        this.QueueView.Dock = DockStyle.Fill;
        this.QueueView.FullRowSelect = true;
        this.QueueView.GridLines = true;
        this.QueueView.HideSelection = false;
        this.QueueView.ShowItemToolTips = true;
        this.QueueView.SmallImageList = new ImageList();
        this.QueueView.SmallImageList.TransparentColor = Color.Transparent;
        // Images are added in a fixed order and get indexes 0 to 10, so the order here defines
        // which index refers to which image.
        this.QueueView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.ImageAo);
        this.QueueView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.ImageAp);
        this.QueueView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.ImageDm);
        this.QueueView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.ImageDn);
        this.QueueView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.ImageBh);
        this.QueueView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.ImageBk);
        this.QueueView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.ImageAk);
        this.QueueView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.ImageCw);
        this.QueueView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.ImageCx);
        this.QueueView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.ImageCh);
        this.QueueView.SmallImageList.Images.Add(glacier_ui.Properties.Resources.ImageCi);
        this.QueueView.UseCompatibleStateImageBehavior = false;
        this.QueueView.View = View.Details;
        this.QueueView.AutoArrange = false;
        // The built-in sorting is turned off; rows are ordered only by the ColumnSorter that
        // QueueView_ColumnClick installs.
        this.QueueView.Sorting = SortOrder.None;

        // Build columns
        col0.Name = "col0";
        col0.Text = string.Empty;
        col0.Width = 456;

        col1.Name = "col1";
        col1.Text = "Filename";
        col1.Width = 86;

        col2.Name = "col2";
        col2.Text = "Progress";
        col2.TextAlign = HorizontalAlignment.Center;
        col2.Width = 51;

        col3.Name = "col3";
        col3.Text = "Size";
        col3.Width = 116;

        col4.Name = "col4";
        col4.Text = "Status";
        col4.Width = 117;

        col5.Name = "col5";
        col5.Text = "Priority";
        col5.TextAlign = HorizontalAlignment.Center;
        col5.Width = 53;

        // The order of the columns gives the indexes 0 to 5 that ColumnClick reports and that
        // ColumnSorter.Compare switches on.
        this.QueueView.Columns.AddRange(new ColumnHeader[] { col0, col1, col2, col3, col4, col5 });

        this.QueueView.ColumnClick += QueueView_ColumnClick;

        // Add the controls
        this.Controls.Add(this.QueueView);
    }

    private void CreateSubtabs()
    {
        // Build subtabs
        this.m_tsSubtabs.Font = new Font("Segoe UI", 9.75F);
        this.m_tsSubtabs.Padding = new Padding(0, 2, 0, 0);
        this.m_tsSubtabs.ImageScalingSize = new Size(32, 32);
        this.m_tsSubtabs.Dock = DockStyle.Bottom;
        this.m_tsSubtabs.GripStyle = ToolStripGripStyle.Hidden;

        // All tab button
        this.m_tsbAll.Checked = true;
        this.m_tsbAll.Image = glacier_ui.Properties.Resources.ImageCh;
        // ImageScaling None keeps each button image at its own size instead of scaling it to the
        // toolstrip's 32x32 ImageScalingSize.
        this.m_tsbAll.ImageScaling = ToolStripItemImageScaling.None;
        this.m_tsbAll.Padding = new Padding(4);
        this.m_tsbAll.Margin = new Padding(0, 1, 3, 1);
        this.m_tsbAll.Text = "All";
        this.m_tsbAll.Click += m_tsbAll_Click;
        this.m_tsSubtabs.Items.Add(this.m_tsbAll);

        // Running tab button
        this.m_tsbRunning.Text = "Running";
        this.m_tsbRunning.Image = glacier_ui.Properties.Resources.ImageDs;
        this.m_tsbRunning.ImageScaling = ToolStripItemImageScaling.None;
        this.m_tsbRunning.Padding = new Padding(4);
        this.m_tsbRunning.Margin = new Padding(1, 1, 3, 1);
        this.m_tsbRunning.Click += m_tsbRunning_Click;
        this.m_tsSubtabs.Items.Add(this.m_tsbRunning);

        // Queued tab button
        this.m_tsbQueued.Text = "Queued";
        this.m_tsbQueued.Image = glacier_ui.Properties.Resources.ImageCu;
        this.m_tsbQueued.ImageScaling = ToolStripItemImageScaling.None;
        this.m_tsbQueued.Padding = new Padding(4);
        this.m_tsbQueued.Margin = new Padding(1, 1, 3, 1);
        this.m_tsbQueued.Click += m_tsbQueued_Click;
        this.m_tsSubtabs.Items.Add(this.m_tsbQueued);

        // Stopped tab button
        this.m_tsbStopped.Text = "Stopped";
        this.m_tsbStopped.Image = glacier_ui.Properties.Resources.ImageCi;
        this.m_tsbStopped.ImageScaling = ToolStripItemImageScaling.None;
        this.m_tsbStopped.Padding = new Padding(4);
        this.m_tsbStopped.Margin = new Padding(1, 1, 3, 1);
        this.m_tsbStopped.Click += m_tsbStopped_Click;
        this.m_tsSubtabs.Items.Add(this.m_tsbStopped);

        // Failed tab button
        this.m_tsbFailed.Text = "Failed";
        this.m_tsbFailed.Image = glacier_ui.Properties.Resources.ImageCz;
        this.m_tsbFailed.ImageScaling = ToolStripItemImageScaling.None;
        this.m_tsbFailed.Padding = new Padding(4);
        this.m_tsbFailed.Margin = new Padding(1, 1, 3, 1);
        this.m_tsbFailed.Click += m_tsbFailed_Click;
        this.m_tsSubtabs.Items.Add(this.m_tsbFailed);

        this.m_tsSubtabs.Items.Add(new ToolStripSeparator());

        // Info tab
        this.m_tslblSpeedAndEta.Font = new Font("Segoe UI", 8.25F);
        this.m_tslblSpeedAndEta.ForeColor = SystemColors.ControlDarkDark;
        this.m_tslblSpeedAndEta.TextAlign = ContentAlignment.MiddleLeft;
        this.m_tsSubtabs.Items.Add(this.m_tslblSpeedAndEta);

        // Clear completed button
        this.m_tsbClear.Text = "Clear Completed";
        this.m_tsbClear.Image = glacier_ui.Properties.Resources.ImageR;
        this.m_tsbClear.ImageScaling = ToolStripItemImageScaling.None;
        this.m_tsbClear.Padding = new Padding(4);
        // Right-aligned items are laid out from the right edge in the order they are added, so
        // Clear Completed sits rightmost with Resume and then Pause to its left.
        this.m_tsbClear.Alignment = ToolStripItemAlignment.Right;
        this.m_tsbClear.Margin = new Padding(1, 1, 3, 1);
        this.m_tsbClear.Click += m_tsbClear_Click;
        this.m_tsSubtabs.Items.Add(this.m_tsbClear);

        // Resume Details button
        this.m_tsbResume.Text = "Resume";
        this.m_tsbResume.Image = glacier_ui.Properties.Resources.ImageCg;
        this.m_tsbResume.ImageScaling = ToolStripItemImageScaling.None;
        this.m_tsbResume.Padding = new Padding(4);
        this.m_tsbResume.Alignment = ToolStripItemAlignment.Right;
        this.m_tsbResume.Margin = new Padding(1, 1, 3, 1);
        this.m_tsbResume.Click += m_tsbResume_Click;
        this.m_tsSubtabs.Items.Add(this.m_tsbResume);

        //Pause Details button
        this.m_tsbPausePlay.Text = "Pause";
        this.m_tsbPausePlay.Image = glacier_ui.Properties.Resources.ImageCj;
        this.m_tsbPausePlay.ImageScaling = ToolStripItemImageScaling.None;
        this.m_tsbPausePlay.Padding = new Padding(4);
        this.m_tsbPausePlay.Alignment = ToolStripItemAlignment.Right;
        this.m_tsbPausePlay.Margin = new Padding(1, 1, 3, 1);
        this.m_tsbPausePlay.Click += m_tsbPausePlay_Click;
        this.m_tsSubtabs.Items.Add(this.m_tsbPausePlay);

        // Add the controls
        this.Controls.Add(this.m_tsSubtabs);
    }

    private void SelectSubTab(int index)
    {
        // "Loading..." stays in the info label until something rewrites it, such as UpdateTab or
        // UpdateTabInvoke.
        this.SetInfoText("Loading...");
        int count = 0;
        switch (index)
        {
            // For All, count stays 0, so the confirmation below can never appear and the recursive
            // call further down always finishes.
            case 0:
                this.m_tsbAll.Checked = true;
                this.m_tsbRunning.Checked = false;
                this.m_tsbQueued.Checked = false;
                this.m_tsbStopped.Checked = false;
                this.m_tsbFailed.Checked = false;
                break;
            case 1:
                this.m_tsbAll.Checked = false;
                this.m_tsbRunning.Checked = true;
                this.m_tsbQueued.Checked = false;
                this.m_tsbStopped.Checked = false;
                this.m_tsbFailed.Checked = false;
                count = TypeCatalog.WaitingCount;
                break;
            case 2:
                this.m_tsbAll.Checked = false;
                this.m_tsbRunning.Checked = false;
                this.m_tsbQueued.Checked = true;
                this.m_tsbStopped.Checked = false;
                this.m_tsbFailed.Checked = false;
                count = TypeCatalog.PausedCount;
                break;
            case 3:
                this.m_tsbAll.Checked = false;
                this.m_tsbRunning.Checked = false;
                this.m_tsbQueued.Checked = false;
                this.m_tsbStopped.Checked = true;
                this.m_tsbFailed.Checked = false;
                count = TypeCatalog.FailedCount;
                break;
            case 4:
                this.m_tsbAll.Checked = false;
                this.m_tsbRunning.Checked = false;
                this.m_tsbQueued.Checked = false;
                this.m_tsbStopped.Checked = false;
                this.m_tsbFailed.Checked = true;
                count = TypeCatalog.ProcessedCount;
                break;
            // For an index outside 0 to 4, only an error is logged: no button changes, count stays
            // 0, and the index is still passed to SetFilterMode.
            default:
                Diagnostics2.Instance.Error("Unknown subtab selected, changing to Running subtab.");
                break;
        }
        // The dialog appears only when the subtab's count is above 100,000 and the
        // NotifyHighThroughput setting is on.
        if (count > RecommendedMaxThroughput && AppSettings.Instance.ValidateInput.NotifyHighThroughput)
        {
            var NetworkEfficiency = new Codes();
            if (NetworkEfficiency.ShowDialog() == DialogResult.No)
            {
                // Answering No stores the dialog's "don't ask again" choice as the inverse of
                // NotifyHighThroughput, switches to All, clears the label, and returns without
                // applying the requested index. Any other answer goes on to apply the requested
                // filter.
                AppSettings.Instance.ValidateInput.NotifyHighThroughput = !NetworkEfficiency.DontAskAgain;
                this.SelectSubTab(0);
                this.UpdateTabInvoke();
                return;
            }
        }
        // The filter is applied last, after the buttons are updated and any confirmation has
        // passed.
        TypeCatalog.SetFilterMode(index);
    }

    private void SetInfoText(string text)
    {
        this.m_tslblSpeedAndEta.Text = text;
    }

    private void QueueView_ColumnClick(object sender, ColumnClickEventArgs e)
    {
        // The sorter is created on the first column click and kept on the view, so its per-column
        // orders last between clicks.
        if (this.QueueView.ListViewItemSorter == null)
            this.QueueView.ListViewItemSorter = new ColumnSorter();
        if (this.QueueView.ListViewItemSorter is ColumnSorter compare)
        {
            // SortColumn is set before Sort because the setter flips or starts the column's order,
            // and Compare reads that order. The indicator then shows the order that was used.
            compare.SortColumn = e.Column;
            this.QueueView.Sort();
            ListViewSortIndicator.SetColumnSortOrder(this.QueueView, compare.SortColumn, compare.CurrentSortOrder);
        }
    }

    private void m_tsbAll_Click(object sender, EventArgs e)
    {
        SelectSubTab(0);
    }

    private void m_tsbRunning_Click(object sender, EventArgs e)
    {
        SelectSubTab(1);
    }

    private void m_tsbQueued_Click(object sender, EventArgs e)
    {
        SelectSubTab(2);
    }

    private void m_tsbStopped_Click(object sender, EventArgs e)
    {
        SelectSubTab(3);
    }

    private void m_tsbFailed_Click(object sender, EventArgs e)
    {
        SelectSubTab(4);
    }

    /// <summary>
    /// The three action buttons are static handlers that call TypeCatalog directly and use no state
    /// from the page.
    /// </summary>
    private static void m_tsbClear_Click(object sender, EventArgs e)
    {
         TypeCatalog.ResetTaskState();
    }

    private static void m_tsbResume_Click(object sender, EventArgs e)
    {
         TypeCatalog.ProcessTaskStates();
    }

    private static void m_tsbPausePlay_Click(object sender, EventArgs e)
    {
         TypeCatalog.Helpers();
    }
}
