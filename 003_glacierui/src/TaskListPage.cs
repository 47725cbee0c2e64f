/*
 * Builds a tab page that lists transfer tasks in a sortable list view, with a bottom toolbar of
 * filter buttons, queue commands and a status label. The tasks and all their counters live in the
 * static TransferListController. The page attaches its list view to the controller and listens to
 * its ItemsUpdated and ViewChanged events, rebuilding button captions, the tab title and the
 * status text from the counters whenever they fire. Filter buttons go through filterTasksList,
 * which checks one button, may ask for confirmation on a large result, and then hands the mode to
 * the controller. Column clicks install a ColumnSorter, which flips direction per column and
 * compares items by text, byte limit, progress percentage or total bytes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using glacier_ui.Properties;
using System.Collections;

/// <summary>
/// Owns no task data itself: every count, list item and command goes through static members of
/// TransferListController.
/// </summary>
public class TaskListPage : TabPage
{
    const string StateTasks = "Tasks";
    const string StateRunning = "Running";
    const string StateQueued = "Queued";
    const string StateStopped = "Stopped";
    const string StateFailed = "Failed";
    const string StateAll = "All";

    private ToolStrip ToolStripMain = new ToolStrip();
    private ToolStripButton btnTasksAll = new ToolStripButton();
    private ToolStripButton btnTasksActive = new ToolStripButton();
    private ToolStripButton btnTasksWaiting = new ToolStripButton();
    private ToolStripButton btnQueueRefresh = new ToolStripButton();
    private ToolStripButton btnTasksStopped = new ToolStripButton();
    private ToolStripButton btnTasksFailed = new ToolStripButton();
    private ToolStripButton btnQueueStartAll = new ToolStripButton();
    private ToolStripButton btnQueueClear = new ToolStripButton();
    private ToolStripLabel lblStatus = new ToolStripLabel();

    private BufferedListView lstTasks;

    /// <summary>
    /// Write-only, and it sets a static flag on the controller, so the change applies to the
    /// controller as a whole, not just to this page.
    /// </summary>
    public bool AutoUpdate
    {
        set
        {
            TransferListController.autoRefreshEnabled = value;
        }
    }


    public TaskListPage()
    {
        Text = StringTable.Get(29636);
        Padding = new Padding(3);
        AutoScroll = true;
        setupTab();
    }

    /// <summary>
    /// Order matters: setupTasks must create lstTasks before AttachListView receives it, and the
    /// handlers are attached before the first updateTab call.
    /// </summary>
    private void setupTab()
    {
        setupTasks();
        setupTasksToolbar();
        TransferListController.ViewChanged += new TransferListController.NotifyHandler(hj_SummaryChanged);
        TransferListController.AttachListView(lstTasks);
        TransferListController.ItemsUpdated += new TransferListController.NotifyHandler(updateTab);

        // Fills captions and title once at start, because the controller's events only fire on
        // later changes.
        updateTab();
    }

    private void updateTab()
    {
        // The controller's events may be raised off the UI thread; BeginInvoke re-queues the same
        // method on the control's thread without blocking the raiser.
        if (InvokeRequired)
        {
            BeginInvoke(new TransferListController.NotifyHandler(updateTab));
            return;
        }


        // Update tab and toolbar
        btnTasksAll.Text = StringTable.Get(1827);
        // The controller counter shown in each caption is the same one filterTasksList checks for
        // that mode: Active uses queuedCount, Waiting failedCount, Stopped pausedCount and Failed
        // processedCount.
        if (TransferListController.completedCount > 0) btnTasksAll.Text += string.Format(StringTable.Get(29694), TransferListController.completedCount);
        btnTasksActive.Text = StringTable.Get(1834);
        if (TransferListController.queuedCount > 0) btnTasksActive.Text += string.Format(StringTable.Get(29694), TransferListController.queuedCount);
        btnTasksWaiting.Text = StringTable.Get(2011);
        if (TransferListController.failedCount > 0) btnTasksWaiting.Text += string.Format(StringTable.Get(29694), TransferListController.failedCount);
        btnTasksStopped.Text = StringTable.Get(2852);
        if (TransferListController.pausedCount > 0) btnTasksStopped.Text += string.Format(StringTable.Get(29694), TransferListController.pausedCount);
        btnTasksFailed.Text = StringTable.Get(2944);
        if (TransferListController.processedCount > 0) btnTasksFailed.Text += string.Format(StringTable.Get(29694), TransferListController.processedCount);

        string text = StringTable.Get(29636);

        if (TransferListController.processedCount > 0)
            text += string.Format(StringTable.Get(29694), TransferListController.processedCount);

        // Assigns only on a real change, so frequent ItemsUpdated events do not redraw the tab
        // header each time.
        if (this.Text != text)
            this.Text = text;

        // Status text
        if (TransferListController.processedCount > 0 && TransferListController.totalBytesReceived > 0)
        {
            // The status line appears only when processedCount and totalBytesReceived are both
            // above zero; otherwise the label is cleared.
            long remaining = TransferListController.totalBytesReceived - TransferListController.totalBytesSent;
            // The third argument uses integer division of longs before TimeSpan.FromSeconds: with
            // remaining 1000 and totalBytesPending 300 it gives 3 seconds, and a pending value of
            // zero selects a fixed string instead of dividing.
            string etaText = string.Format(StringTable.Get(29687),
                FormatHelper.FormatBytes(remaining, false),
                FormatHelper.FormatBytes(TransferListController.totalBytesPending, false),
                TransferListController.totalBytesPending > 0 ? TimeSpan.FromSeconds(remaining / TransferListController.totalBytesPending).ToString() : StringTable.Get(29583)
            );
            setStatusText(etaText);
        }
        else
        {
            setStatusText(null);
        }

        if (TransferListController.pausedCount > 0) // Stopped tasks
        {
            // Highlights the Stopped button in light red while stopped tasks exist and that filter
            // is not selected; once it is checked, the normal control colour returns.
            btnTasksStopped.BackColor = btnTasksStopped.Checked ? SystemColors.Control : Color.FromArgb(255, 196, 196);
        }
        else
        {
            btnTasksStopped.BackColor = SystemColors.Control;
        }
    }

    /// <summary>
    /// ViewChanged handler: clears the status text that filterTasksList sets at the start of a
    /// filter change.
    /// </summary>
    private void hj_SummaryChanged()
    {
        if (InvokeRequired)
        {
            BeginInvoke(new TransferListController.NotifyHandler(hj_SummaryChanged));
            return;
        }

        setStatusText(null);
    }

    private void setupTasks()
    {
        // Tasks list
        lstTasks = new BufferedListView();

        ColumnHeader Peers = new ColumnHeader();
        ColumnHeader State = new ColumnHeader();
        ColumnHeader Filename = new ColumnHeader();
        ColumnHeader ID = new ColumnHeader();
        ColumnHeader Progress = new ColumnHeader();
        ColumnHeader Remaining = new ColumnHeader();

        // Setup stated icon image list
        lstTasks.SmallImageList = new ImageList();
        // Images are added in a fixed order, so each image's position becomes the index that list
        // items use; reordering these lines changes which image any index shows.
        lstTasks.SmallImageList.TransparentColor = Color.Transparent;
        lstTasks.SmallImageList.Images.Add(Resources.Image35);
        lstTasks.SmallImageList.Images.Add(Resources.Image36);
        lstTasks.SmallImageList.Images.Add(Resources.Image105);
        lstTasks.SmallImageList.Images.Add(Resources.Image106);
        lstTasks.SmallImageList.Images.Add(Resources.Image53);
        lstTasks.SmallImageList.Images.Add(Resources.Image56);
        lstTasks.SmallImageList.Images.Add(Resources.Image31);
        lstTasks.SmallImageList.Images.Add(Resources.Image89);
        lstTasks.SmallImageList.Images.Add(Resources.Image90);
        lstTasks.SmallImageList.Images.Add(Resources.Image74);
        lstTasks.SmallImageList.Images.Add(Resources.Image75);

        lstTasks.UseCompatibleStateImageBehavior = false;
        lstTasks.AutoArrange = false;

        lstTasks.HideSelection = false;
        lstTasks.ShowItemToolTips = true;
        lstTasks.Dock = DockStyle.Fill;
        lstTasks.FullRowSelect = true;
        lstTasks.GridLines = true;
        lstTasks.View = System.Windows.Forms.View.Details;

        // The order here fixes the column indexes 0 to 5 that ColumnSorter.Compare switches on, so
        // reordering the columns changes how each column sorts.
        lstTasks.Columns.AddRange(new ColumnHeader[] {
                Peers, State, Filename, ID,
                Progress, Remaining
        });

        Peers.Name = StringTable.Get(29600);
        Peers.Text = StringTable.Get(29571);
        Peers.Width = 456;

        State.Name = StringTable.Get(28760);
        State.Text = StringTable.Get(5036);
        State.Width = 86;

        Filename.Name = StringTable.Get(28743);
        Filename.Text = StringTable.Get(28796);
        Filename.Width = 51;
        Filename.TextAlign = HorizontalAlignment.Center;

        ID.Name = StringTable.Get(29574);
        ID.Text = StringTable.Get(29618);
        ID.Width = 116;

        Progress.Name = StringTable.Get(28752);
        Progress.Text = StringTable.Get(28750);
        Progress.Width = 117;

        Remaining.Name = StringTable.Get(29609);
        Remaining.Text = StringTable.Get(28786);
        Remaining.Width = 53;
        Remaining.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;

        // The list view does no sorting of its own; items are ordered only when a column click
        // installs a ColumnSorter and calls Sort.
        lstTasks.Sorting = SortOrder.None;

        lstTasks.ColumnClick += new ColumnClickEventHandler(lstTasks_ColumnClick);

        // The list is added before the toolbar. Docking is laid out from the last-added control
        // back to the first, so the bottom-docked toolbar takes its strip first and the Fill list
        // gets the remaining space.
        Controls.Add(lstTasks);
    }

    private void setupTasksToolbar()
    {
        ToolStripMain.Font = new System.Drawing.Font(StringTable.Get(5031), 9.75F);
        ToolStripMain.Items.Add(btnTasksAll);
        ToolStripMain.Items.Add(btnTasksActive);
        ToolStripMain.Items.Add(btnTasksWaiting);
        ToolStripMain.Items.Add(btnTasksStopped);
        ToolStripMain.Items.Add(btnTasksFailed);
        ToolStripMain.Items.Add(new ToolStripSeparator());
        ToolStripMain.Items.Add(lblStatus);
        ToolStripMain.Items.Add(btnQueueClear);
        ToolStripMain.Items.Add(btnQueueRefresh);
        ToolStripMain.Items.Add(btnQueueStartAll);

        ToolStripMain.GripStyle = ToolStripGripStyle.Hidden;

        Controls.Add(ToolStripMain);

        lblStatus.Font = new System.Drawing.Font(StringTable.Get(5031), 8.25F);
        lblStatus.ForeColor = SystemColors.ControlDarkDark;
        lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        // 
        // toolStripMain
        // 
        ToolStripMain.Padding = new Padding(0, 2, 0, 0);
        // Every button sets ImageScaling to None, so its image is drawn at its own size rather
        // than scaled to this 32 by 32 size.
        ToolStripMain.ImageScalingSize = new System.Drawing.Size(32, 32);
        ToolStripMain.Dock = DockStyle.Bottom;

        // 
        // btnTasksAll
        // 
        btnTasksAll.Text = StringTable.Get(1827);
        // Starts checked, matching the controller's initial view until a filter button is pressed.
        btnTasksAll.Checked = true;
        btnTasksAll.Click += new EventHandler(btnTasksAll_Click);
        btnTasksAll.Image = Resources.Image74;
        btnTasksAll.ImageScaling = ToolStripItemImageScaling.None;
        btnTasksAll.Padding = new Padding(4);
        btnTasksAll.Margin = new Padding(0, 1, 3, 1);
        
        // 
        // btnTasksActive
        // 
        btnTasksActive.Text = StringTable.Get(1834);
        btnTasksActive.Click += new EventHandler(btnTasksActive_Click);
        btnTasksActive.Image = Resources.Image111;
        btnTasksActive.ImageScaling = ToolStripItemImageScaling.None;
        btnTasksActive.Padding = new Padding(4);
        btnTasksActive.Margin = new Padding(1, 1, 3, 1);

        // 
        // btnTasksWaiting
        // 
        btnTasksWaiting.Text = StringTable.Get(2011);
        btnTasksWaiting.Click += new EventHandler(btnTasksWaiting_Click);
        btnTasksWaiting.Image = Resources.Image87;
        btnTasksWaiting.ImageScaling = ToolStripItemImageScaling.None;
        btnTasksWaiting.Padding = new Padding(4);
        btnTasksWaiting.Margin = new Padding(1, 1, 3, 1);

        // 
        // btnTasksStopped
        // 
        btnTasksStopped.Text = StringTable.Get(2852);
        btnTasksStopped.Click += new EventHandler(btnTasksStopped_Click);
        btnTasksStopped.Image = Resources.Image75;
        btnTasksStopped.ImageScaling = ToolStripItemImageScaling.None;
        btnTasksStopped.Padding = new Padding(4);
        btnTasksStopped.Margin = new Padding(1, 1, 3, 1);

        // 
        // btnTasksFailed
        // 
        btnTasksFailed.Text = StringTable.Get(2944);
        btnTasksFailed.Click += new EventHandler(btnTasksFailed_Click);
        btnTasksFailed.Image = Resources.Image92;
        btnTasksFailed.ImageScaling = ToolStripItemImageScaling.None;
        btnTasksFailed.Padding = new Padding(4);
        btnTasksFailed.Margin = new Padding(1, 1, 3, 1);

        // 
        // btnQueueClear
        // 
        btnQueueClear.Text = StringTable.Get(28788);
        btnQueueClear.Click += new EventHandler(btnQueueClear_Click);
        btnQueueClear.Image = Resources.Image16;
        btnQueueClear.ImageScaling = ToolStripItemImageScaling.None;
        btnQueueClear.Padding = new Padding(4);
        btnQueueClear.Margin = new Padding(1, 1, 3, 1);
        // Clear, Refresh and Start All are right-aligned, which separates them from the left-side
        // filter buttons and status label.
        btnQueueClear.Alignment = ToolStripItemAlignment.Right;

        // 
        // btnQueueRefresh
        // 
        btnQueueRefresh.Click += new EventHandler(btnQueueRefresh_Click);
        btnQueueRefresh.Image = Resources.Image73;
        btnQueueRefresh.ImageScaling = ToolStripItemImageScaling.None;
        btnQueueRefresh.Padding = new Padding(4);
        btnQueueRefresh.Margin = new Padding(1, 1, 3, 1);
        btnQueueRefresh.Text = StringTable.Get(28769);
        btnQueueRefresh.Alignment = ToolStripItemAlignment.Right;

        // 
        // btnQueueStartAll
        // 
        btnQueueStartAll.Click += new EventHandler(btnQueueStartAll_Click);
        btnQueueStartAll.Image = Resources.Image76;
        btnQueueStartAll.ImageScaling = ToolStripItemImageScaling.None;
        btnQueueStartAll.Padding = new Padding(4);
        btnQueueStartAll.Margin = new Padding(1, 1, 3, 1);
        btnQueueStartAll.Text = StringTable.Get(28703);
        btnQueueStartAll.Alignment = ToolStripItemAlignment.Right;
    }

    /// <summary>
    /// mode runs from 0 to 4 (All, Active, Waiting, Stopped, Failed); each case checks exactly one
    /// filter button and clears the other four.
    /// </summary>
    private void filterTasksList(int mode) 
    {
        // Status text is set before filtering starts and is cleared later by the ViewChanged
        // handler, or directly when the user declines the prompt.
        setStatusText(StringTable.Get(10563));

        // Stays zero for mode 0 and for unknown modes, so those never trigger the large-filter
        // prompt.
        int maxTasks = 0;

        switch (mode)
        {
            case 0: // All tasks
                btnTasksAll.Checked = true;

                btnTasksActive.Checked = false;
                btnTasksWaiting.Checked = false;
                btnTasksStopped.Checked = false;
                btnTasksFailed.Checked = false;

                break;
            case 1: // Active
                btnTasksAll.Checked = false;

                btnTasksActive.Checked = true;
                btnTasksWaiting.Checked = false;
                btnTasksStopped.Checked = false;
                btnTasksFailed.Checked = false;
                maxTasks = TransferListController.queuedCount;
                break;
            case 2: // Waiting
                btnTasksAll.Checked = false;

                btnTasksActive.Checked = false;
                btnTasksWaiting.Checked = true;
                btnTasksStopped.Checked = false;
                btnTasksFailed.Checked = false;
                maxTasks = TransferListController.failedCount;
                break;
            case 3: // Stopped
                btnTasksAll.Checked = false;

                btnTasksActive.Checked = false;
                btnTasksWaiting.Checked = false;
                btnTasksStopped.Checked = true;
                btnTasksFailed.Checked = false;
                maxTasks = TransferListController.pausedCount;
                break;
            case 4: // Failed
                btnTasksAll.Checked = false;

                btnTasksActive.Checked = false;
                btnTasksWaiting.Checked = false;
                btnTasksStopped.Checked = false;
                btnTasksFailed.Checked = true;
                maxTasks = TransferListController.processedCount;
                break;
            // An unknown mode leaves the button states unchanged and is logged, but it is still
            // passed to SetFilterMode below.
            default:
                Log.ErrorLog.Write(StringTable.Get(28693));
                break;
        }

        // The prompt appears only when the selected category has more than 100000 tasks and the
        // WarnOnLargeFilter option is on.
        if (maxTasks > 100000 && AppSettings2.AppContext.Options.WarnOnLargeFilter)
        {
            ConfirmDialog prompt = new ConfirmDialog();

            if (DialogResult.No == prompt.ShowDialog())
            {
                // Ticking DontAskAgain before answering No turns the option off, so later large
                // filters skip the prompt.
                AppSettings2.AppContext.Options.WarnOnLargeFilter = !prompt.DontAskAgain;
                // Declining falls back to the All view; the recursion ends at once because mode 0
                // keeps maxTasks at zero and never prompts.
                filterTasksList(0);
                hj_SummaryChanged();
                return;
            }
        }

        // Reached after a Yes or when no prompt was needed; the controller then applies the filter
        // and raises its events.
        TransferListController.SetFilterMode(mode);
    }

    private void setStatusText(string s)
    {
        lblStatus.Text = s;
    }

    /// <summary>
    /// Creates the sorter on the first click only, so its per-column directions persist across
    /// later clicks.
    /// </summary>
    private void lstTasks_ColumnClick(object sender, ColumnClickEventArgs e)
    {
        if (lstTasks.ListViewItemSorter == null)
            lstTasks.ListViewItemSorter = new ColumnSorter();

        ColumnSorter _sorter = lstTasks.ListViewItemSorter as ColumnSorter;

        // Setting SortColumn also flips or starts that column's direction, so each click on the
        // same column reverses the order.
        _sorter.SortColumn = e.Column;
		lstTasks.Sort();
        // Reads the direction after the setter has updated it, so the header arrow matches the
        // sort just applied.
        ListViewSorting.SetSortIndicator(lstTasks, _sorter.SortColumn, _sorter.CurrentSortOrder);
    }

    void btnTasksAll_Click(object sender, EventArgs e)
    {
        filterTasksList(0);
    }

    void btnTasksActive_Click(object sender, EventArgs e)
    {
        filterTasksList(1);
    }

    void btnTasksWaiting_Click(object sender, EventArgs e)
    {
        filterTasksList(2);
    }

    void btnTasksStopped_Click(object sender, EventArgs e)
    {
        filterTasksList(3);
    }

    void btnTasksFailed_Click(object sender, EventArgs e)
    {
        filterTasksList(4);
    }

    /// <summary>
    /// These toolbar commands are static and touch no page state; captions and counts are refreshed
    /// through the controller's ItemsUpdated event.
    /// </summary>
    static void btnQueueClear_Click(object sender, EventArgs e)
    {
        TransferListController.ClearStoredItems();
    }

    static void btnQueueRefresh_Click(object sender, EventArgs e)
    {
        TransferListController.RefreshItemStates();
    }

    static void btnQueueStartAll_Click(object sender, EventArgs e)
    {
        TransferListController.ResumeAllItems();
    }
}

/// <summary>
/// Remembers one sort direction per column index and compares list items by the field that belongs
/// to the current column.
/// </summary>
public class ColumnSorter : IComparer
{
    private int m_ColNumber = 0;
    /// <summary>
    /// Holds the direction of every column clicked so far; going back to a column continues
    /// flipping from its last direction instead of restarting at ascending.
    /// </summary>
    public Dictionary<int, SortOrder> m_SortOrder = new Dictionary<int, SortOrder>();

    /// <summary>
    /// Column 0 is seeded as Ascending, so the first click on column 0 flips it to Descending,
    /// while the first click on any other column gives Ascending.
    /// </summary>
    public ColumnSorter()
    {
        // default = sort asc on column 1
        m_SortOrder.Add(m_ColNumber, SortOrder.Ascending);
    }

    public int SortColumn
    {
        get { return m_ColNumber; }
        // Example: clicking column 2 twice adds it as Ascending, then flips it to Descending;
        // clicking column 3 in between leaves column 2's entry as it was.
        set
        {
            m_ColNumber = value;
            // column sorted before, inverse
            if (m_SortOrder.ContainsKey(m_ColNumber))
            {
                if (SortOrder.Ascending == m_SortOrder[m_ColNumber])
                {
                    m_SortOrder[m_ColNumber] = SortOrder.Descending;
                }
                else
                {
                    m_SortOrder[m_ColNumber] = SortOrder.Ascending;

                }
                // new column, start asc
            }
            else
            {
                m_SortOrder.Add(m_ColNumber, SortOrder.Ascending);
            }
        }
    }

    /// <summary>
    /// Safe to index directly because the constructor and the SortColumn setter always add an entry
    /// for the current column; gives 1 for ascending and -1 for descending.
    /// </summary>
    private int SortSign
    {
        get
        {
            if (SortOrder.Ascending == m_SortOrder[m_ColNumber])
                return 1;
            return -1;
        }
    }

    /// <summary>
    /// Falls back to Ascending when the column has no entry.
    /// </summary>
    public SortOrder CurrentSortOrder
    {
        get
        {
            if (m_SortOrder.ContainsKey(m_ColNumber))
                return m_SortOrder[m_ColNumber];

            return SortOrder.Ascending;
        }
    }

    #region IComparer Members

    /// <summary>
    /// Each branch returns the raw comparison times SortSign, so one comparison serves both
    /// directions; ties return 0 in both directions.
    /// </summary>
    public int Compare(object x, object y)
    {
        DownloadListItem itemx = x as DownloadListItem;
        DownloadListItem itemy = y as DownloadListItem;

        int colNumber = this.SortColumn;
        string s1;
        string s2;


        switch (colNumber)
        {
            // Columns 0 and 4 compare their sub-item text, ignoring case.
            case 0:
            case 4:
                s1 = itemx.SubItems[this.SortColumn].Text;
                s2 = itemy.SubItems[this.SortColumn].Text;
                return string.Compare(s1, s2, true) * this.SortSign;

            // Column 1 orders items by their download's ByteLimit.
            case 1:
                if (itemx.Download.ByteLimit > itemy.Download.ByteLimit)
                    return 1 * this.SortSign;
                else if (itemx.Download.ByteLimit < itemy.Download.ByteLimit)
                    return -1 * this.SortSign;
                else
                    return 0;

            // Columns 2 and 3 compare progress as a percentage: 50 transferred bytes out of a
            // 200-byte limit gives 25; a limit of zero or below counts as 0 rather than dividing.
            case 2:
            case 3:
                float ix = 0;
                if (itemx.Download.ByteLimit > 0) ix = itemx.Download.TransferredBytes * 100f / itemx.Download.ByteLimit;
                
                float iy = 0;
                if (itemy.Download.ByteLimit > 0) iy = itemy.Download.TransferredBytes * 100f / itemy.Download.ByteLimit;

                if (ix > iy)
                    return (1 * this.SortSign);
                else if (ix < iy)
                    return (-1 * this.SortSign);
                else
                    return 0;

            // Column 5 orders items by their download's TotalBytes.
            case 5:
            if (itemx.Download.TotalBytes > itemy.Download.TotalBytes)
                    return (1 * this.SortSign);
                else if (itemx.Download.TotalBytes < itemy.Download.TotalBytes)
                    return (-1 * this.SortSign);
                else
                    return 0;
        }

        // Any column index outside 0 to 5 treats all items as equal, which leaves their relative
        // order to the list view.
        return 0;
    }

    #endregion

}
