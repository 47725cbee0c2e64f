/*
 * Hosts the transfer queue in a tab: a detail list of jobs on top and a bottom toolstrip with five
 * filter buttons, a status label and three bulk-action buttons. The list is handed to
 * TransferManager, which fills it, while the tab subscribes to TransferManager's counter and
 * finish events to refresh captions and status text on the UI thread. Filter clicks go through
 * ApplyFilter, which checks exactly one button and passes the level on to
 * TransferManager.SetFilter. Sorting happens only on column clicks, through a lazily created
 * ItemSorter.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// A tab panel used for the main "workspace" area
/// </summary>
public class QueueTab : TabPage
{
    /// <summary>
    /// List showing the transfers
    /// </summary>
    private DoubleBufferedListView Lv_Jobs;

    /// <summary>
    /// Passes the flag on to the transfer manager
    /// </summary>
    public bool Suspended
    {
        // Write-only, with no getter: setting it writes straight into a static member of
        // TransferManager, so it affects TransferManager as a whole, not just this tab.
        set { TransferManager.isInitialized = value; }
    }

    //Our UI labels
    /// <summary>
    /// ToolStrip for menu buttons
    /// </summary>
    ToolStrip Ts_Commands = new ToolStrip();

    /// <summary>
    /// Filter button for the first status
    /// </summary>
    ToolStripButton Tsb_Status_GlacierAll = new ToolStripButton();

    /// <summary>
    /// Filter button for the second status
    /// </summary>
    ToolStripButton Tsb_Status_GlacierDown = new ToolStripButton();

    /// <summary>
    /// Filter button for the third status
    /// </summary>
    ToolStripButton Tsb_Status_Error = new ToolStripButton();

    /// <summary>
    /// Filter button for the fourth status
    /// </summary>
    ToolStripButton Tsb_Status_Completed = new ToolStripButton();

    /// <summary>
    /// Filter button for the fifth status
    /// </summary>
    ToolStripButton Tsb_Status_GlacierUp = new ToolStripButton();

    /// <summary>
    /// Restart button - restarts all transfers
    /// </summary>
    ToolStripButton Tsb_RestartAll = new ToolStripButton();

    /// <summary>
    /// Cancel button - stops active transfers
    /// </summary>
    ToolStripButton Tsb_CancelAll = new ToolStripButton();

    /// <summary>
    /// Button purging finished transfers
    /// </summary>
    ToolStripButton TSB_Watching = new ToolStripButton();

    /// <summary>
    /// Toolstrip label informing the user how things are going
    /// </summary>
    ToolStripLabel Tsl_Status = new ToolStripLabel();

    /// <summary>
    /// Constructor bootstraps UI & UI logic
    /// </summary>
    public QueueTab()
    {
        // The base caption set here is rebuilt from the same string by InvokeFormUpdate, which
        // appends the total count when there is one.
        this.Text = StringTable.Get(10599);
        this.Padding = new System.Windows.Forms.Padding(3);
        this.AutoScroll = true;
        this.InitializeTab();
    }

    #region Layout

    /// <summary>
    /// Layout and logic initializer
    /// </summary>
    private void InitializeTab()
    {
        // The list must exist before TransferManager.Attach receives it, so _Jobs has to run
        // first.
        this._Jobs();

        // Adding the Fill-docked list before the bottom-docked toolstrip lets WinForms dock the
        // toolstrip first and give the list the remaining space.
        this.Ts_Layout();

        TransferManager.Attach(Lv_Jobs);

        // Observe status updates
        TransferManager.CountersChanged += InvokeFormUpdate;
        // These events may fire off the UI thread; both handlers re-post themselves with
        // BeginInvoke before touching controls.
        TransferManager.TransfersFinished += ResetStatus;
    }

    /// <summary>
    /// Sets up the transfer list
    /// </summary>
    private void _Jobs()
    {
        // A double-buffered list view, used because TransferManager updates rows while transfers
        // run.
        Lv_Jobs = new DoubleBufferedListView();
        Lv_Jobs.Dock = System.Windows.Forms.DockStyle.Fill;
        Lv_Jobs.FullRowSelect = true;
        Lv_Jobs.GridLines = true;
        Lv_Jobs.HideSelection = false;
        Lv_Jobs.ShowItemToolTips = true;
        Lv_Jobs.SmallImageList = new System.Windows.Forms.ImageList();
        Lv_Jobs.SmallImageList.TransparentColor = System.Drawing.Color.Transparent;
        // Images get indexes 0 to 10 in the order they are added here, so inserting or reordering
        // them changes which icon an item's image index shows.
        Lv_Jobs.SmallImageList.Images.Add(global::glacier_ui.Properties.Resources.Image036);
        Lv_Jobs.SmallImageList.Images.Add(global::glacier_ui.Properties.Resources.Image037);
        Lv_Jobs.SmallImageList.Images.Add(global::glacier_ui.Properties.Resources.Image106);
        Lv_Jobs.SmallImageList.Images.Add(global::glacier_ui.Properties.Resources.Image107);
        Lv_Jobs.SmallImageList.Images.Add(global::glacier_ui.Properties.Resources.Image055);
        Lv_Jobs.SmallImageList.Images.Add(global::glacier_ui.Properties.Resources.Image058);
        Lv_Jobs.SmallImageList.Images.Add(global::glacier_ui.Properties.Resources.Image032);
        Lv_Jobs.SmallImageList.Images.Add(global::glacier_ui.Properties.Resources.Image090);
        Lv_Jobs.SmallImageList.Images.Add(global::glacier_ui.Properties.Resources.Image091);
        Lv_Jobs.SmallImageList.Images.Add(global::glacier_ui.Properties.Resources.Image075);
        Lv_Jobs.SmallImageList.Images.Add(global::glacier_ui.Properties.Resources.Image076);
        Lv_Jobs.UseCompatibleStateImageBehavior = false;
        Lv_Jobs.View = System.Windows.Forms.View.Details;
        Lv_Jobs.AutoArrange = false;
        // With no built-in sorting, rows stay in the order TransferManager adds them until a
        // column header click installs an ItemSorter.
        Lv_Jobs.Sorting = System.Windows.Forms.SortOrder.None;

        ColumnHeader Ch_File = new ColumnHeader();
        Ch_File.Name = StringTable.Get(10394);
        Ch_File.Text = StringTable.Get(10422);
        Ch_File.Width = 456;

        ColumnHeader Ch_Size = new ColumnHeader();
        Ch_Size.Name = StringTable.Get(10429);
        Ch_Size.Text = StringTable.Get(1093);
        Ch_Size.Width = 86;

        ColumnHeader Ch_Percent = new ColumnHeader();
        Ch_Percent.Name = StringTable.Get(10405);
        Ch_Percent.Text = StringTable.Get(10416);
        Ch_Percent.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        Ch_Percent.Width = 51;

        ColumnHeader Ch_Progress = new ColumnHeader();
        Ch_Progress.Name = StringTable.Get(10466);
        Ch_Progress.Text = StringTable.Get(10478);
        Ch_Progress.Width = 116;

        ColumnHeader Ch_Status = new ColumnHeader();
        Ch_Status.Name = StringTable.Get(10373);
        Ch_Status.Text = StringTable.Get(10387);
        Ch_Status.Width = 117;

        ColumnHeader Ch_Count = new ColumnHeader();
        Ch_Count.Name = StringTable.Get(10588);
        Ch_Count.Text = StringTable.Get(10427);
        Ch_Count.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        Ch_Count.Width = 53;

        // The order of this array fixes the column indexes that ColumnClick passes on to the
        // sorter, for example the file column is 0 and the count column is 5.
        Lv_Jobs.Columns.AddRange(new ColumnHeader[] { Ch_File, Ch_Size, Ch_Percent, Ch_Progress, Ch_Status, Ch_Count });
        Lv_Jobs.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(Lv_Jobs_ColumnClick);
        this.Controls.Add(Lv_Jobs);
    }

    /// <summary>
    /// Sets up the toolstrip
    /// </summary>
    private void Ts_Layout()
    {
        // Items are added left to right in code order; the last three are right-aligned via their
        // Alignment property.
        Ts_Commands.Font = new System.Drawing.Font(StringTable.Get(26945), 9.75F);
        Ts_Commands.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
        Ts_Commands.ImageScalingSize = new System.Drawing.Size(32, 32);
        Ts_Commands.Dock = System.Windows.Forms.DockStyle.Bottom;
        Ts_Commands.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.Controls.Add(Ts_Commands);

        // This button starts checked, matching the state ApplyFilter(LogLevel.Trace) produces,
        // since no filter is applied during construction.
        Tsb_Status_GlacierAll.Text = FilterLabels.Label(LogLevel.Trace);
        Tsb_Status_GlacierAll.Checked = true;
        Tsb_Status_GlacierAll.Image = global::glacier_ui.Properties.Resources.Image075;
        Tsb_Status_GlacierAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        Tsb_Status_GlacierAll.Padding = new System.Windows.Forms.Padding(4);
        Tsb_Status_GlacierAll.Margin = new System.Windows.Forms.Padding(0, 1, 3, 1);
        Tsb_Status_GlacierAll.Click += new System.EventHandler(Tsb_Status_GlacierAll_Click);
        Ts_Commands.Items.Add(Tsb_Status_GlacierAll);

        Tsb_Status_GlacierDown.Text = FilterLabels.Label(LogLevel.Debug);
        Tsb_Status_GlacierDown.Image = global::glacier_ui.Properties.Resources.Image112;
        Tsb_Status_GlacierDown.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        Tsb_Status_GlacierDown.Padding = new System.Windows.Forms.Padding(4);
        Tsb_Status_GlacierDown.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        Tsb_Status_GlacierDown.Click += new System.EventHandler(Tsb_Status_GlacierDown_Click);
        Ts_Commands.Items.Add(Tsb_Status_GlacierDown);

        Tsb_Status_Error.Text = FilterLabels.Label(LogLevel.Information);
        Tsb_Status_Error.Image = global::glacier_ui.Properties.Resources.Image088;
        Tsb_Status_Error.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        Tsb_Status_Error.Padding = new System.Windows.Forms.Padding(4);
        Tsb_Status_Error.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        Tsb_Status_Error.Click += new System.EventHandler(Tsb_Status_Error_Click);
        Ts_Commands.Items.Add(Tsb_Status_Error);

        Tsb_Status_Completed.Text = FilterLabels.Label(LogLevel.Warning);
        Tsb_Status_Completed.Image = global::glacier_ui.Properties.Resources.Image076;
        Tsb_Status_Completed.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        Tsb_Status_Completed.Padding = new System.Windows.Forms.Padding(4);
        Tsb_Status_Completed.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        Tsb_Status_Completed.Click += new System.EventHandler(Tsb_Status_Completed_Click);
        Ts_Commands.Items.Add(Tsb_Status_Completed);

        Tsb_Status_GlacierUp.Text = FilterLabels.Label(LogLevel.Critical);
        Tsb_Status_GlacierUp.Image = global::glacier_ui.Properties.Resources.Image093;
        Tsb_Status_GlacierUp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        Tsb_Status_GlacierUp.Padding = new System.Windows.Forms.Padding(4);
        Tsb_Status_GlacierUp.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        Tsb_Status_GlacierUp.Click += new System.EventHandler(Tsb_Status_GlacierUp_Click);
        Ts_Commands.Items.Add(Tsb_Status_GlacierUp);
        // The separator divides the five filter buttons from the status label and the action
        // buttons.
        Ts_Commands.Items.Add(new System.Windows.Forms.ToolStripSeparator());

        // Tsl_Status starts empty; InvokeFormUpdate, ResetStatus and ApplyFilter write it through
        // UpdateStatusText.
        Tsl_Status.Font = new System.Drawing.Font(StringTable.Get(26945), 8.25F);
        Tsl_Status.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        Tsl_Status.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        Ts_Commands.Items.Add(Tsl_Status);

        TSB_Watching.Text = StringTable.Get(10487);
        TSB_Watching.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        TSB_Watching.Image = global::glacier_ui.Properties.Resources.Image017;
        TSB_Watching.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        TSB_Watching.Padding = new System.Windows.Forms.Padding(4);
        TSB_Watching.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        // Purging is done entirely by TransferManager; the tab is refreshed later through the
        // CountersChanged event.
        TSB_Watching.Click += delegate(object sender, EventArgs e)
        {
            TransferManager.PurgeFinished();
        };
        Ts_Commands.Items.Add(TSB_Watching);

        Tsb_CancelAll.Text = StringTable.Get(10434);
        Tsb_CancelAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        Tsb_CancelAll.Image = global::glacier_ui.Properties.Resources.Image089;
        Tsb_CancelAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        Tsb_CancelAll.Padding = new System.Windows.Forms.Padding(4);
        Tsb_CancelAll.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        // Stops active transfers only; the filter buttons and captions catch up when
        // TransferManager raises its events.
        Tsb_CancelAll.Click += delegate(object sender, EventArgs e)
        {
            TransferManager.StopAllActive();
        };
        Ts_Commands.Items.Add(Tsb_CancelAll);

        Tsb_RestartAll.Text = StringTable.Get(10443);
        Tsb_RestartAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        Tsb_RestartAll.Image = global::glacier_ui.Properties.Resources.Image077;
        Tsb_RestartAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        Tsb_RestartAll.Padding = new System.Windows.Forms.Padding(4);
        Tsb_RestartAll.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        // Restarting is delegated to TransferManager with no confirmation step.
        Tsb_RestartAll.Click += delegate(object sender, EventArgs e)
        {
            TransferManager.RestartAll();
        };
        Ts_Commands.Items.Add(Tsb_RestartAll);
    }

    #endregion

    #region Logic

    /// <summary>
    /// Updates the button captions, the tab caption and the status line
    /// </summary>
    private void InvokeFormUpdate()
    {
        // When called from a worker thread, the update is queued onto the UI thread without
        // waiting, and this call returns at once.
        if (InvokeRequired)
        {
            this.BeginInvoke(new MethodInvoker(InvokeFormUpdate));
            return;
        }

        // Each caption is rebuilt from the bare label before a count is appended, so repeated
        // updates never stack counts; a count of zero leaves just the label.
        Tsb_Status_GlacierAll.Text = FilterLabels.Label(LogLevel.Trace);
        if (TransferManager.CompletedCount > 0)
        {
            Tsb_Status_GlacierAll.Text += string.Format(StringTable.Get(10601), TransferManager.CompletedCount);
        }

        Tsb_Status_GlacierDown.Text = FilterLabels.Label(LogLevel.Debug);
        if (TransferManager.PausedCount > 0)
        {
            Tsb_Status_GlacierDown.Text += string.Format(StringTable.Get(10601), TransferManager.PausedCount);
        }

        Tsb_Status_Error.Text = FilterLabels.Label(LogLevel.Information);
        if (TransferManager.FailedCount > 0)
        {
            Tsb_Status_Error.Text += string.Format(StringTable.Get(10601), TransferManager.FailedCount);
        }

        Tsb_Status_Completed.Text = FilterLabels.Label(LogLevel.Warning);
        if (TransferManager.CancelledCount > 0)
        {
            Tsb_Status_Completed.Text += string.Format(StringTable.Get(10601), TransferManager.CancelledCount);
        }

        Tsb_Status_GlacierUp.Text = FilterLabels.Label(LogLevel.Critical);
        if (TransferManager.TotalCount > 0)
        {
            Tsb_Status_GlacierUp.Text += string.Format(StringTable.Get(10601), TransferManager.TotalCount);
        }

        // The tab caption follows the same pattern, with the total count appended to the base
        // caption only when it is positive.
        string caption = StringTable.Get(10599);
        if (TransferManager.TotalCount > 0)
        {
            caption += string.Format(StringTable.Get(10601), TransferManager.TotalCount);
        }

        // The caption is only assigned when it differs, skipping a redundant property set on every
        // counter update.
        if (this.Text != caption) this.Text = caption;

        // The status line needs both a positive total count and a positive total size; otherwise
        // it is cleared.
        if (TransferManager.TotalCount > 0 && TransferManager.TotalSize > 0L)
        {
            // Bytes still outstanding, computed as TotalSize minus DownloadedBytes; for example
            // 5,000 minus 2,000 gives 3,000.
            long remaining = TransferManager.TotalSize - TransferManager.DownloadedBytes;
            // The third value is a TimeSpan built from the integer quotient remaining /
            // UploadedBytes read as seconds, for example 3,000 / 700 truncates to 4, giving
            // 00:00:04; when UploadedBytes is zero a fixed string is used, which also avoids a
            // division by zero.
            string status = string.Format(StringTable.Get(10608),
                ByteSizeFormatter.Format(remaining, false),
                ByteSizeFormatter.Format(TransferManager.UploadedBytes, false),
                TransferManager.UploadedBytes > 0L
                    ? TimeSpan.FromSeconds((double)(remaining / TransferManager.UploadedBytes)).ToString()
                    : StringTable.Get(10584));
            this.UpdateStatusText(status);
        }
        else
        {
            // A null message empties the label.
            this.UpdateStatusText(null);
        }

        // The fourth button gets a reddish background while cancelled transfers exist and its
        // filter is not the one selected; the return keeps the reset below from undoing it.
        if (TransferManager.CancelledCount > 0 && !Tsb_Status_Completed.Checked)
        {
            Tsb_Status_Completed.BackColor = System.Drawing.Color.FromArgb(255, 196, 196);
            return;
        }

        // Reached when there are no cancelled transfers or that filter is already checked,
        // restoring the normal background.
        Tsb_Status_Completed.BackColor = System.Drawing.SystemColors.Control;
    }

    /// <summary>
    /// Clears the status line
    /// </summary>
    private void ResetStatus()
    {
        // Same thread hand-off as InvokeFormUpdate, so TransfersFinished can be raised from any
        // thread.
        if (InvokeRequired)
        {
            this.BeginInvoke(new MethodInvoker(ResetStatus));
            return;
        }

        this.UpdateStatusText(null);
    }

    /// <summary>
    /// Checks the button for a filter and applies the filter to the list
    /// </summary>
    /// <param name="level">The filter to apply</param>
    private void ApplyFilter(LogLevel level)
    {
        // A status message is shown before filtering starts, since SetFilter may take a while on
        // large lists.
        string status = StringTable.Get(28139);
        this.UpdateStatusText(status);

        // The count decides whether the large-list prompt appears; it stays 0 for Trace, so that
        // filter never prompts.
        int count = 0;
        switch (level)
        {
            // Each case checks exactly one of the five buttons and clears the others, so the
            // buttons act as a radio group.
            case LogLevel.Trace:
                Tsb_Status_GlacierAll.Checked = true;
                Tsb_Status_GlacierDown.Checked = false;
                Tsb_Status_Error.Checked = false;
                Tsb_Status_Completed.Checked = false;
                Tsb_Status_GlacierUp.Checked = false;
                break;
            case LogLevel.Debug:
                Tsb_Status_GlacierAll.Checked = false;
                Tsb_Status_GlacierDown.Checked = true;
                Tsb_Status_Error.Checked = false;
                Tsb_Status_Completed.Checked = false;
                Tsb_Status_GlacierUp.Checked = false;
                count = TransferManager.PausedCount;
                break;
            case LogLevel.Information:
                Tsb_Status_GlacierAll.Checked = false;
                Tsb_Status_GlacierDown.Checked = false;
                Tsb_Status_Error.Checked = true;
                Tsb_Status_Completed.Checked = false;
                Tsb_Status_GlacierUp.Checked = false;
                count = TransferManager.FailedCount;
                break;
            case LogLevel.Warning:
                Tsb_Status_GlacierAll.Checked = false;
                Tsb_Status_GlacierDown.Checked = false;
                Tsb_Status_Error.Checked = false;
                Tsb_Status_Completed.Checked = true;
                Tsb_Status_GlacierUp.Checked = false;
                count = TransferManager.CancelledCount;
                break;
            case LogLevel.Critical:
                Tsb_Status_GlacierAll.Checked = false;
                Tsb_Status_GlacierDown.Checked = false;
                Tsb_Status_Error.Checked = false;
                Tsb_Status_Completed.Checked = false;
                Tsb_Status_GlacierUp.Checked = true;
                count = TransferManager.TotalCount;
                break;
            // An unknown level is logged but still falls through to SetFilter below, with all
            // button states left unchanged.
            default:
                Logger.Instance.Warning(StringTable.Get(10449));
                break;
        }

        // The prompt appears only for more than 100,000 entries, for example 100,001, and only
        // while the ConfirmLargeLists option is on.
        if (count > 100000 && AppConfig.DefaultEntry.Options.ConfirmLargeLists)
        {
            ConfirmDialog dialog = new ConfirmDialog();
            if (DialogResult.No == dialog.ShowDialog())
            {
                // Ticking the dialog's "don't ask again" option turns the prompt off for later
                // filters, whichever button was pressed.
                AppConfig.DefaultEntry.Options.ConfirmLargeLists = !dialog.DontAskAgain;
                // After a No answer, the view falls back to the Trace filter, whose count is 0, so
                // this recursion cannot prompt again; ResetStatus then clears the message that the
                // recursive call set.
                this.ApplyFilter(LogLevel.Trace);
                this.ResetStatus();
                return;
            }
        }

        // Reached on Yes, on any answer other than No, or when no prompt was needed; the list
        // contents are changed by TransferManager, not here.
        TransferManager.SetFilter(level);
    }

    /// <summary>
    /// Update the status text
    /// </summary>
    /// <param name="msg">The message to display</param>
    private void UpdateStatusText(string msg)
    {
        // A null or empty message blanks the label.
        Tsl_Status.Text = msg;
    }

    /// <summary>
    /// Column header clicked - sort by that column
    /// </summary>
    /// <param name="sender">Who</param>
    /// <param name="e">What</param>
    private void Lv_Jobs_ColumnClick(object sender, ColumnClickEventArgs e)
    {
        // The sorter is created on the first header click and reused afterwards, so it keeps its
        // state between clicks.
        if (Lv_Jobs.ListViewItemSorter == null)
        {
            Lv_Jobs.ListViewItemSorter = new ItemSorter();
        }

        ItemSorter sorter = Lv_Jobs.ListViewItemSorter as ItemSorter;
        // The clicked index maps onto the order of the columns added in _Jobs.
        sorter.SortColumn = e.Column;
        Lv_Jobs.Sort();
        // After sorting, the helper is given the sorter's column and order so the list header can
        // reflect them.
        ListViewSortHelper.SetColumnSortOrder(Lv_Jobs, sorter.SortColumn, sorter.Order);
    }

    /// <summary>
    /// Clicked on the first status button - show only that status
    /// </summary>
    /// <param name="sender">Who</param>
    /// <param name="e">What</param>
    private void Tsb_Status_GlacierAll_Click(object sender, EventArgs e)
    {
        // Each of the five click handlers only forwards its button's level to ApplyFilter.
        ApplyFilter(LogLevel.Trace);
    }

    /// <summary>
    /// Clicked on the second status button - show only that status
    /// </summary>
    /// <param name="sender">Who</param>
    /// <param name="e">What</param>
    private void Tsb_Status_GlacierDown_Click(object sender, EventArgs e)
    {
        ApplyFilter(LogLevel.Debug);
    }

    /// <summary>
    /// Clicked on the third status button - show only that status
    /// </summary>
    /// <param name="sender">Who</param>
    /// <param name="e">What</param>
    private void Tsb_Status_Error_Click(object sender, EventArgs e)
    {
        ApplyFilter(LogLevel.Information);
    }

    /// <summary>
    /// Clicked on the fourth status button - show only that status
    /// </summary>
    /// <param name="sender">Who</param>
    /// <param name="e">What</param>
    private void Tsb_Status_Completed_Click(object sender, EventArgs e)
    {
        ApplyFilter(LogLevel.Warning);
    }

    /// <summary>
    /// Clicked on the fifth status button - show only that status
    /// </summary>
    /// <param name="sender">Who</param>
    /// <param name="e">What</param>
    private void Tsb_Status_GlacierUp_Click(object sender, EventArgs e)
    {
        ApplyFilter(LogLevel.Critical);
    }

    #endregion
}
