using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class RecordEditForm : SettingsForm
{
    private Display _progressBarWorker;

    /// <summary>
    /// Created on first use. The worker's events and FormClosing are hooked once here, and later
    /// reads reuse the same instance.
    /// </summary>
    private Display _progressBarWorker_
    {
        get
        {
            if (_progressBarWorker == null)
            {
                _progressBarWorker = new Display(1);
                _progressBarWorker.TaskStarted += new Display.TaskHandler(ProgressBarWorker_OnProgress);
                _progressBarWorker.Idle += new Display.IdleHandler(ProgressBarWorker_OnCompleted);
                // OnFormClosing reads the backing field directly. The constructor's
                // LoadDescription call creates the worker before the form can close.
                FormClosing += new FormClosingEventHandler(OnFormClosing);
            }

            return _progressBarWorker;
        }
    }

    private void ProgressBarWorker_OnProgress(AppInfo a)
    {
        // Worker events may arrive off the UI thread, so they are re-posted through BeginInvoke
        // before any control is touched.
        if (InvokeRequired)
        {
            BeginInvoke(new Display.TaskHandler(ProgressBarWorker_OnProgress), a);
            return;
        }

        // Each started task is subscribed separately, so its completion updates the status bar.
        a.Completed += new AppInfo.ItemEventHandler(Task_OnUpdate);
        Status(a.Status);
        EnableDownloadItemStateBasedControls(true);
    }

    private void Task_OnUpdate(AppInfo a)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new Display.TaskHandler(Task_OnUpdate), a);
            return;
        }

        // Tasks with this label leave the current status text unchanged.
        if (StringTable2.a(6394) != a.Label)
        {
            Status(a.Status);
        }
    }

    private void ProgressBarWorker_OnCompleted()
    {
        if (InvokeRequired)
        {
            BeginInvoke(new Display.IdleHandler(ProgressBarWorker_OnCompleted));
            return;
        }

        EnableDownloadItemStateBasedControls(false);
    }

    private Result _glacier_item;
    private bool OK_button_enabled;
    private IContainer _component;
    private PictureBox pictureBox1;
    private Label _optional_label;
    private Label _label;
    private PasteSanitizingTextBox _textbox;
    private Label _description_label0;
    private Button _ok_button;
    private Button _cancel_button;
    private PictureBox _progress_indicator;
    private StatusStrip _item_status_strip;
    private ToolStripStatusLabel _item_status_message;
    private DividerLine _separator0;
    private ActionHost _download_assist;
    private ActionHost _download_report;

    public RecordEditForm
        (Result g)
        : base(new Size(500, 412))
    {
        InitializeComponent();
        RestoreSizeAndPosition();

        _glacier_item = g;
        _textbox.ReplacementText = _glacier_item.e;
        _description_label0.Text = String.Format("{0} '{1}' is being sent:", ((TaskContext)_glacier_item).b, NameFormatter.ValueFormatter.e(((TaskContext)_glacier_item).a));

        // The handle is created first so that the load job's callbacks can marshal back to this thread.
        if (!IsHandleCreated)
        {
            CreateHandle();
        }
        LoadDescription(_glacier_item);
        SetOKButtonEnabled(true);
        SetControlEventHandlers();
    }

    private void LoadDescription(TaskContext g)
    {
        TextFetchTask task = new TextFetchTask(g);
        task.Completed += new AppInfo.ItemEventHandler(Description_OnLoaded);
        _progressBarWorker_.Enqueue(task);
    }

    private void Description_OnLoaded(AppInfo a)
    {
        string description;

        if (InvokeRequired)
        {
            BeginInvoke(new AppInfo.ItemEventHandler(Description_OnLoaded), a);
            return;
        }

        // Only state 7 is accepted directly. Other states report and stop, except the labelled
        // case, which clears the status and continues.
        if (7 != a.State)
        {
            if (StringTable2.a(6394) != a.Label)
            {
                StatusReporter.BuildStatusReport(a, _item_status_message);
                return;
            }
            Status(null);
        }

        SetOKButtonEnabled(true);
        description = (a as TextFetchTask).Value;
        // Records whether a stored description existed. An empty box then enables OK only when
        // there is a description to clear.
        OK_button_enabled = !String.IsNullOrEmpty(description);
        _textbox.SetCleanText(description);
    }

    private void SaveDescription(TaskContext g, String text)
    {
        PostTask task = new PostTask(g, text);
        task.Completed += new AppInfo.ItemEventHandler(SaveDescription_OnCompleted);
        _progressBarWorker_.Enqueue(task);
    }

    private void SaveDescription_OnCompleted(AppInfo a)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AppInfo.ItemEventHandler(SaveDescription_OnCompleted), a);
            return;
        }

        // On failure the dialog stays open with the report shown. It closes only after success.
        if (7 != a.State)
        {
            StatusReporter.BuildStatusReport(a, _item_status_message);
            return;
        }

        DialogResult = DialogResult.OK;
        Close();
    }

    private void SubmitWithoutDescription(TaskContext g)
    {
        ProbeTask task = new ProbeTask(g);
        task.Completed += new AppInfo.ItemEventHandler(SubmitWithoutDescription_OnCompleted);
        _progressBarWorker_.Enqueue(task);
    }

    private void SubmitWithoutDescription_OnCompleted(AppInfo a)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AppInfo.ItemEventHandler(SubmitWithoutDescription_OnCompleted), a);
            return;
        }

        if (7 != a.State)
        {
            StatusReporter.BuildStatusReport(a, _item_status_message);
            return;
        }

        DialogResult = DialogResult.OK;
        Close();
    }

    void SetControlEventHandlers()
    {
        _download_assist.Click += new EventHandler(_help_link_Click);
        _textbox.TextChanged += new EventHandler(_textbox_TextChanged);
        _download_report.Click += new EventHandler(_button_1_Click);
        _ok_button.Click += new EventHandler(_OK_button_Click);
        _cancel_button.Click += new EventHandler(_close_form__button_OnClick);
    }

    void EnableDownloadItemStateBasedControls(bool b)
    {
        // True means busy: editing and OK are locked and the spinner is shown.
        _textbox.Enabled = !b;

        SetOKButtonEnabled(!b);
        _progress_indicator.Visible = b;
    }

    void SetOKButtonEnabled(bool b)
    {
        // Empty text makes OK depend on OK_button_enabled, and non-empty text on b. For example, a
        // cleared box with no loaded description keeps OK disabled.
        b &= String.IsNullOrEmpty(_textbox.Text) ? OK_button_enabled : true;

        _ok_button.Enabled = b;
        // The clear link is enabled only when there is text to clear.
        _download_report.Enabled = !String.IsNullOrEmpty(_textbox.Text);
    }

    void Status
        (String value)
    {
        _item_status_message.Text = value;
    }

    protected override void Dispose(Boolean disposing)
    {
        if (disposing && (_component != null))
        {
            _component.Dispose();
        }
        base.Dispose(disposing);
    }

    void InitializeComponent()
    {
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        this._optional_label = new System.Windows.Forms.Label();
        this._label = new System.Windows.Forms.Label();
        this._textbox = new PasteSanitizingTextBox();
        this._description_label0 = new System.Windows.Forms.Label();
        this._ok_button = new System.Windows.Forms.Button();
        this._cancel_button = new System.Windows.Forms.Button();
        this._progress_indicator = new System.Windows.Forms.PictureBox();
        this._item_status_strip = new System.Windows.Forms.StatusStrip();
        this._item_status_message = new System.Windows.Forms.ToolStripStatusLabel();
        this._separator0 = new DividerLine();
        this._download_assist = new ActionHost();
        this._download_report = new ActionHost();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._progress_indicator)).BeginInit();
        this._item_status_strip.SuspendLayout();
        this.SuspendLayout();
        // 
        // pictureBox1
        // 
        this.pictureBox1.Image = global::glacier_ui.Properties.Resources.ImageDp;
        this.pictureBox1.Location = new System.Drawing.Point(16, 15);
        this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
        this.pictureBox1.Name = "_action_icon";
        this.pictureBox1.Size = new System.Drawing.Size(48, 48);
        this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBox1.TabIndex = 0;
        this.pictureBox1.TabStop = false;
        // 
        // _optional_label
        // 
        this._optional_label.AutoSize = true;
        this._optional_label.Location = new System.Drawing.Point(79, 47);
        this._optional_label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this._optional_label.Name = "_description_label1";
        this._optional_label.Size = new System.Drawing.Size(370, 16);
        this._optional_label.TabIndex = 4;
        this._optional_label.Text = StringTable2.a(10501);
        // 
        // _label
        // 
        this._label.AutoSize = true;
        this._label.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this._label.Location = new System.Drawing.Point(79, 15);
        this._label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this._label.Name = StringTable2.a(25843);
        this._label.Size = new System.Drawing.Size(190, 16);
        this._label.TabIndex = 14;
        this._label.Text = "Archive Description:";
        // 
        // _textbox
        // 
        this._textbox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this._textbox.Font = new System.Drawing.Font("Arial Unicode MS", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this._textbox.Location = new System.Drawing.Point(16, 125);
        this._textbox.Multiline = true;
        this._textbox.Name = "_description_edit";
        this._textbox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        this._textbox.Size = new System.Drawing.Size(563, 258);
        this._textbox.TabIndex = 30;
        // 
        // _description_label0
        // 
        this._description_label0.AutoSize = true;
        this._description_label0.Location = new System.Drawing.Point(13, 97);
        this._description_label0.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this._description_label0.Name = StringTable2.a(10678);
        this._description_label0.Size = new System.Drawing.Size(94, 16);
        this._description_label0.TabIndex = 31;
        this._description_label0.Text = "Uploading Archive:";
        // 
        // _ok_button
        // 
        this._ok_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this._ok_button.Enabled = false;
        this._ok_button.Image = global::glacier_ui.Properties.Resources.ImageCf;
        this._ok_button.Location = new System.Drawing.Point(371, 390);
        this._ok_button.Margin = new System.Windows.Forms.Padding(4);
        this._ok_button.Name = "_ok_button";
        this._ok_button.Size = new System.Drawing.Size(100, 36);
        this._ok_button.TabIndex = 34;
        this._ok_button.Text = StringTable2.a(10468);
        this._ok_button.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this._ok_button.UseVisualStyleBackColor = true;
        // 
        // _cancel_button
        // 
        this._cancel_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this._cancel_button.Image = global::glacier_ui.Properties.Resources.ImageS;
        this._cancel_button.Location = new System.Drawing.Point(479, 390);
        this._cancel_button.Margin = new System.Windows.Forms.Padding(4);
        this._cancel_button.Name = "_cancel_button";
        this._cancel_button.Size = new System.Drawing.Size(100, 36);
        this._cancel_button.TabIndex = 33;
        this._cancel_button.Text = StringTable2.a(21199);
        this._cancel_button.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this._cancel_button.UseVisualStyleBackColor = true;
        // 
        // _progress_indicator
        // 
        this._progress_indicator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this._progress_indicator.Image = global::glacier_ui.Properties.Resources.ImageDr;
        this._progress_indicator.Location = new System.Drawing.Point(339, 396);
        this._progress_indicator.Name = "_progress_indicator";
        this._progress_indicator.Size = new System.Drawing.Size(25, 25);
        this._progress_indicator.TabIndex = 37;
        this._progress_indicator.TabStop = false;
        this._progress_indicator.Visible = false;
        // 
        // _item_status_strip
        // 
        this._item_status_strip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this._item_status_message});
        this._item_status_strip.Location = new System.Drawing.Point(0, 430);
        this._item_status_strip.Name = "statusStrip1";
        this._item_status_strip.Size = new System.Drawing.Size(592, 22);
        this._item_status_strip.TabIndex = 42;
        this._item_status_strip.Text = "statusStrip1";
        // 
        // _item_status_message
        // 
        this._item_status_message.Name = "_function_list_page_result_count";
        this._item_status_message.Size = new System.Drawing.Size(577, 17);
        this._item_status_message.Spring = true;
        this._item_status_message.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // _separator0
        // 
        this._separator0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this._separator0.Location = new System.Drawing.Point(16, 81);
        this._separator0.Name = "transfer_item_status__info_bar";
        this._separator0.Size = new System.Drawing.Size(563, 2);
        this._separator0.TabIndex = 45;
        this._separator0.TabStop = false;
        // 
        // _download_assist
        // 
        this._download_assist.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this._download_assist.AutoSize = true;
        this._download_assist.Location = new System.Drawing.Point(507, 9);
        this._download_assist.Name = StringTable2.a(21918);
        this._download_assist.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this._download_assist.Size = new System.Drawing.Size(73, 16);
        this._download_assist.TabIndex = 46;
        ((System.Windows.Forms.Label)this._download_assist).TabStop = true;
        this._download_assist.Text = StringTable2.a(26398);
        // 
        // _download_report
        // 
        this._download_report.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this._download_report.AutoSize = true;
        this._download_report.Location = new System.Drawing.Point(13, 386);
        this._download_report.Name = "_download_report";
        this._download_report.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this._download_report.Size = new System.Drawing.Size(93, 16);
        this._download_report.TabIndex = 47;
        ((System.Windows.Forms.Label)this._download_report).TabStop = true;
        this._download_report.Text = StringTable2.a(10613);
        // 
        // RecordEditForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(592, 452);
        this.Controls.Add(this._download_report);
        this.Controls.Add(this._download_assist);
        this.Controls.Add(this._separator0);
        this.Controls.Add(this._item_status_strip);
        this.Controls.Add(this._progress_indicator);
        this.Controls.Add(this._ok_button);
        this.Controls.Add(this._cancel_button);
        this.Controls.Add(this._description_label0);
        this.Controls.Add(this._textbox);
        this.Controls.Add(this._label);
        this.Controls.Add(this._optional_label);
        this.Controls.Add(this.pictureBox1);
        this.Font = new System.Drawing.Font("Verdana", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "frmArchiveNameRequest";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Archive Description:";
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._progress_indicator)).EndInit();
        this._item_status_strip.ResumeLayout(false);
        this._item_status_strip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void OnFormClosing(Object sender,
        FormClosingEventArgs e)
    {
        // Stops queued tasks when the dialog closes.
        _progressBarWorker.CancelAll();
    }

    private static void _help_link_Click
        (Object sender,
        EventArgs e)
    {
        HelpLauncher.ShowHelpFile(ReportStrings.Question);
    }

    private void _textbox_TextChanged
        (Object sender,
        EventArgs e)
    {
        SetOKButtonEnabled(true);
    }

    private void _button_1_Click
        (Object sender,
        EventArgs e)
    {
        _textbox.Text = String.Empty;
    }

    private void _OK_button_Click
        (Object sender,
        EventArgs e)
    {
        // Empty text submits through ProbeTask rather than posting an empty description.
        if (String.IsNullOrEmpty(_textbox.Text))
        {
            SubmitWithoutDescription(_glacier_item);
        }
        else
        {
            SaveDescription(_glacier_item, _textbox.Text);
        }
    }

    private void _close_form__button_OnClick
        (Object sender,
        EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }
}
