/*
 * Holds a NumericUpDown whose arrows double or halve the value, and a dialog that loads, edits and
 * saves or deletes the description of one EntryRecord through a WorkerPool created on first use.
 * The constructor queues a CodeResolver, whose result fills the PlainTextBox and sets
 * hadDescription. Save queues a SaveRequest, or a DeleteRequest when the box is empty. A finished
 * job whose Stage is Aborted closes the dialog with OK, while other stages show an error report.
 * Every pool and job callback re-posts itself to the UI thread with BeginInvoke, and the pool's
 * JobCompleted and Idle events switch the controls between busy and editable states.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The arrows scale by two instead of stepping by Increment; a result outside the range is ignored
/// rather than clamped.
/// </summary>
public class ScalingNumericUpDown : 
	NumericUpDown
{
	public override void UpButton()
	{
		// With Maximum 100, value 40 goes to 80, and the next press (160) leaves it at 80. A value
		// of 0 never moves.
		decimal scaled = Value * 2;
        if (scaled <= Maximum)
		{
			Value = scaled;
		}
	}
	
	public override void DownButton()
	{
		// Value 3 becomes 1.5 when Minimum allows it; the display rounds according to
		// DecimalPlaces.
		decimal scaled = Value / 2;
        if (scaled >= Minimum)
		{
			Value = scaled;
		}

	}
	
	/// <summary>
	/// The empty body skips the base implementation, so handlers attached to this control's
	/// TextChanged are not called.
	/// </summary>
	protected override void OnTextChanged(EventArgs e) 
	{
	} 
}


public class TextEntryForm : 
	PersistentForm
{
	/// <summary>
	/// Stays null until the Pool property is first read; only that getter assigns it.
	/// </summary>
	private WorkerPool pool;
	private EntryRecord record;
	
	/// <summary>
	/// True when the loaded description was non-empty. This keeps Save enabled with an empty box,
	/// so the stored description can be deleted.
	/// </summary>
	private bool hadDescription;
	private IContainer components;
	private PictureBox logoPictureBox;
	
	private Label descriptionLabel;
	private Label titleLabel;
	
	private PlainTextBox descriptionTextBox;
	private Label vaultLabel;
	private Button saveButton;
	private Button cancelButton;
	private PictureBox waitPictureBox;
	private StatusStrip statusStrip;
	private ToolStripStatusLabel statusLabel;
	private BorderedUserControl separator;
	private HoverLinkLabel whatsThisLink;
	private HoverLinkLabel clearLink;

    /// <summary>
    /// Because of the null check, the handlers and the FormClosing hook are attached exactly once,
    /// and only when a pool exists. OnFormClosing depends on this to call Stop without a null
    /// check.
    /// </summary>
    private WorkerPool Pool
    {
        get
        {
            if (this.pool == null)
            {
                this.pool = new WorkerPool(1);
                this.pool.JobCompleted += new WorkerPool.TaskHandler(this.OnJobCompleted);
                this.pool.Idle += new WorkerPool.IdleHandler(this.OnPoolIdle);
                this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
            }
			return this.pool;
		}
	}
	
	/// <summary>
	/// For each job the pool reports, subscribes OnJobFinished so the job's final status is shown
	/// too, then logs the current status and locks the controls.
	/// </summary>
	private void OnJobCompleted(DownloadJob job)
	{
        if (this.InvokeRequired)
        {
            // BeginInvoke posts the call without blocking the worker thread. It needs a window
            // handle, which is why the constructor creates one.
            this.BeginInvoke(new WorkerPool.TaskHandler(this.OnJobCompleted), new object[] { job });
        }
        else
        {
            job.Finished += new DownloadJob.ItemEventHandler(this.OnJobFinished);
            this.LogStatus(job.Status);
            this.UpdateControlStates(true);
        }
    }

	/// <summary>
	/// An ErrorCode of "NoStatus" leaves the current status text in place.
	/// </summary>
	private void OnJobFinished(DownloadJob job)
	{
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new WorkerPool.TaskHandler(this.OnJobFinished), new object[] { job });
        }
        else if ("NoStatus" != job.ErrorCode)
        {
            this.LogStatus(job.Status);
        }
    }

	/// <summary>
	/// Runs when the pool reports Idle. It unlocks the editor, but Save still follows the
	/// empty-text rule in UpdateButtons.
	/// </summary>
	private void OnPoolIdle()
	{
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new WorkerPool.IdleHandler(this.OnPoolIdle));
        }
        else
        {
            this.UpdateControlStates(false);
        }
    }
	
	//  Window position size preservation
	public TextEntryForm(EntryRecord entry) : base(new Size(500, 412))
    {
		InitialiseComponent();
		// Called after InitialiseComponent, which assigns ClientSize and a Manual StartPosition,
		// so those designer values cannot overwrite what is restored here.
		RestoreSizeAndPosition();
		

		//  Ready for work

        this.record = entry;
        // A pasted block containing the marker gets its fragment replaced with this record's Tag.
        this.descriptionTextBox.ReplacementText = this.record.Tag;
        // Shows SecondValue followed by the region name that ProxyStore.Selected looks up for
        // FirstValue.
        this.vaultLabel.Text = string.Format("{0} {1}", this.record.SecondValue, ProxyStore.Selected.GetRegionName(this.record.FirstValue));

		// Save stays disabled until the load result arrives, since the box is empty and
		// hadDescription is still false. The handle is created first so that job callbacks can
		// marshal back to this thread.
		if (!this.IsHandleCreated)
		{
			this.CreateHandle();
		}
		this.ResolveDescription(this.record);
		// The box is still empty here, so clearLink starts disabled.
		this.UpdateButtons(true);
		// When the resolver reports from another thread, the result is posted with BeginInvoke and
		// handled only after the constructor returns, by which time these handlers are attached.
		this.AttachHandlers();
    }
	
	private void ResolveDescription(TextPair entry)
	{
		CodeResolver resolver = new CodeResolver(entry);
		// Subscribing before Enqueue means a job that finishes quickly cannot complete before the
		// handler is in place.
		resolver.Finished += new DownloadJob.ItemEventHandler(this.OnDescriptionResolved);
		this.Pool.Enqueue(resolver);
	}
	
	private void OnDescriptionResolved(DownloadJob job)
	{
		if (this.InvokeRequired)
		{
			this.BeginInvoke(new DownloadJob.ItemEventHandler(this.OnDescriptionResolved), new object[] { job });
		} 
		else
		{
			// When Stage is Aborted, the result code is not checked and the text is loaded. For
			// any other stage, an ErrorCode other than "NoStatus" shows a report and leaves the
			// box as it is.
			if (job.Stage != UploadStage.Aborted)
			{
				if ("NoStatus" != job.ErrorCode)
				{
					ErrorReporter.ShowErrorReport(job, this.statusLabel);
					return;
				}
				this.LogStatus(null);
			}
			// Buttons are updated before the text is set. SetSanitizedText then raises TextChanged
			// when the value differs, and OnDescriptionChanged re-evaluates the buttons with the
			// new hadDescription. A null or empty result leaves the box empty and Save disabled.
			this.UpdateButtons(true);
			// Only ResolveDescription subscribes this handler, and only to a CodeResolver.
			string description = (job as CodeResolver).Description;
			this.hadDescription = !string.IsNullOrEmpty(description);
			this.descriptionTextBox.SetSanitizedText(description);
		}
	}

	private void SaveDescription(TextPair entry, string description)
    {
        SaveRequest request = new SaveRequest(entry, description);
        // Subscribed before Enqueue for the same reason as in ResolveDescription.
        request.Finished += new DownloadJob.ItemEventHandler(this.OnSaveFinished);
		this.Pool.Enqueue(request);
	}
	
	private void OnSaveFinished(DownloadJob job)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new DownloadJob.ItemEventHandler(this.OnSaveFinished), new object[] { job });
        }
        else
        {
            // Only the Aborted stage counts as done and closes the dialog with OK. Every other
            // stage is reported, and the form stays open with the edited text intact.
            if (UploadStage.Aborted != job.Stage)
            {
                ErrorReporter.ShowErrorReport(job, this.statusLabel);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
	
	private void DeleteDescription(TextPair entry)
    {
        DeleteRequest request = new DeleteRequest(entry);
        // Subscribed before Enqueue, as with the other requests.
        request.Finished += new DownloadJob.ItemEventHandler(this.OnDeleteFinished);
		this.Pool.Enqueue(request);
	}
	
    private void OnDeleteFinished(DownloadJob job)
	{
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new DownloadJob.ItemEventHandler(this.OnDeleteFinished), new object[] { job });
        }
        else
        {
			// Same completion rule as OnSaveFinished: Aborted closes with OK, anything else shows
			// a report.
			if (UploadStage.Aborted != job.Stage)
            {
				ErrorReporter.ShowErrorReport(job, this.statusLabel);
				return;
			} 
			DialogResult = DialogResult.OK;
			Close();
		}
	}
	
    private void AttachHandlers()
    {
        // The help link opens the topic named by UiText.Link23.
        this.whatsThisLink.Click += 
			new EventHandler(
				delegate(Object sender, EventArgs e) { 
					HelpLauncher.ShowHelpTopic(UiText.Link23); });
		
        this.descriptionTextBox.TextChanged += new EventHandler(this.OnDescriptionChanged);
        this.clearLink.Click += new EventHandler(this.OnClearClicked);
        this.saveButton.Click += new EventHandler(this.OnSaveClicked);
		this.cancelButton.Click += new EventHandler(this.OnCancelClicked);
    }
	
			
	/// <summary>
	/// When busy, the text box and Save are disabled and the wait image is shown. When idle, the
	/// box is enabled and Save follows UpdateButtons. clearLink depends only on the text, not on
	/// isUploading.
	/// </summary>
	private void UpdateControlStates(bool isUploading)
	{
		// Textboxes
		this.descriptionTextBox.Enabled = !isUploading;
		
		//Buttons
		this.UpdateButtons(!isUploading);

		//Other
        this.waitPictureBox.Visible = isUploading;
	}
	
	private void UpdateButtons(bool enabled)
	{
		// Empty box and hadDescription false disables Save; empty box and hadDescription true
		// enables it, which leads to a delete. Any text leaves the incoming flag as it is.
		enabled &= string.IsNullOrEmpty(this.descriptionTextBox.Text) ? this.hadDescription : true;
        this.saveButton.Enabled = enabled;
        this.clearLink.Enabled = !string.IsNullOrEmpty(this.descriptionTextBox.Text);
	}
	
	/// <summary>
	/// Passing null, as OnDescriptionResolved does after a clean load, leaves no status shown.
	/// </summary>
	private void LogStatus(string status)
	{
		this.statusLabel.Text = status;
	}

	protected override void Dispose (bool disposing)
	{
		// Only managed components are released when disposing is true; base.Dispose runs in either
		// case.
		if (disposing && (this.components != null))
		{
			this.components.Dispose();
		}
		base.Dispose (disposing);
	}
	
	private void InitialiseComponent()
	{
        this.logoPictureBox = new PictureBox();
        this.descriptionLabel = new Label();
        this.titleLabel = new Label();
        this.descriptionTextBox = new PlainTextBox();
        this.vaultLabel = new Label();
        this.saveButton = new Button();
        this.cancelButton = new Button();
        this.waitPictureBox = new PictureBox();
        this.statusStrip = new StatusStrip();
        this.statusLabel = new ToolStripStatusLabel();
        this.separator = new BorderedUserControl();
        this.whatsThisLink = new HoverLinkLabel();
        this.clearLink = new HoverLinkLabel();
        
        ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.waitPictureBox)).BeginInit();
        this.statusStrip.SuspendLayout();
        // Layout is suspended so the many property changes below do not each trigger a layout
        // pass. It is resumed and performed once at the end.
        this.SuspendLayout();
        // 
        // PictureBoxLogo
        // 
        this.logoPictureBox.Image = global::glacier_ui.Properties.Resources.Image109;
        this.logoPictureBox.Location = new System.Drawing.Point(16, 15);
        this.logoPictureBox.Margin = new System.Windows.Forms.Padding(4);
        this.logoPictureBox.Name = "PictureBoxLogo";
        this.logoPictureBox.Size = new System.Drawing.Size(48, 48);
        this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.logoPictureBox.TabIndex = 0;
        this.logoPictureBox.TabStop = false;
        // 
        // descriptionLabel
        // 
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new System.Drawing.Point(79, 47);
        this.descriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = "descriptionLabel";
        this.descriptionLabel.Size = new System.Drawing.Size(370, 16);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = "There are many tools in the Telrevo Archive Suite, this is the Uploader.";
        // 
        // uploadNoticeLabel
        // 
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.titleLabel.Location = new System.Drawing.Point(79, 15);
        this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.titleLabel.Name = "uploadNoticeLabel";
        this.titleLabel.Size = new System.Drawing.Size(190, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = "Work Out Vault Names";
        // 
        // textBoxResults
        // 
        this.descriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.descriptionTextBox.Font = new System.Drawing.Font("Lucida Console", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.descriptionTextBox.Location = new System.Drawing.Point(16, 125);
        this.descriptionTextBox.Multiline = true;
        this.descriptionTextBox.Name = "textBoxResults";
        this.descriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        this.descriptionTextBox.Size = new System.Drawing.Size(563, 258);
        this.descriptionTextBox.TabIndex = 30;
        // 
        // labelDescription
        // 
        this.vaultLabel.AutoSize = true;
        this.vaultLabel.Location = new System.Drawing.Point(13, 97);
        this.vaultLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.vaultLabel.Name = "labelDescription";
        this.vaultLabel.Size = new System.Drawing.Size(94, 16);
        this.vaultLabel.TabIndex = 31;
        this.vaultLabel.Text = "Description Field";
        // 
        // itemCreate
        // 
        this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        // Save starts disabled and is enabled only through UpdateButtons.
        this.saveButton.Enabled = false;
        this.saveButton.Image = global::glacier_ui.Properties.Resources.Image074;
        this.saveButton.Location = new System.Drawing.Point(371, 390);
        this.saveButton.Margin = new System.Windows.Forms.Padding(4);
        this.saveButton.Name = "VaultCreateButton";
        this.saveButton.Size = new System.Drawing.Size(100, 36);
        this.saveButton.TabIndex = 34;
        this.saveButton.Text = "Create";
        this.saveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.saveButton.UseVisualStyleBackColor = true;
        // 
        // cancelDialogButton
        // 
        this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cancelButton.Image = global::glacier_ui.Properties.Resources.Image018;
        this.cancelButton.Location = new System.Drawing.Point(479, 390);
        this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
        this.cancelButton.Name = "CancelButton";
        this.cancelButton.Size = new System.Drawing.Size(100, 36);
        this.cancelButton.TabIndex = 33;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        // 
        // PictureBoxAnimation
        // 
        this.waitPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.waitPictureBox.Image = global::glacier_ui.Properties.Resources.Image111;
        this.waitPictureBox.Location = new System.Drawing.Point(339, 396);
        this.waitPictureBox.Name = "PictureBoxWait";
        this.waitPictureBox.Size = new System.Drawing.Size(25, 25);
        this.waitPictureBox.TabIndex = 37;
        this.waitPictureBox.TabStop = false;
        // Hidden until UpdateControlStates(true) marks a job as running.
        this.waitPictureBox.Visible = false;
        // 
        // statusStrip
        // 
        this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.statusLabel});
        this.statusStrip.Location = new System.Drawing.Point(0, 430);
        this.statusStrip.Name = "statusStrip";
        this.statusStrip.Size = new System.Drawing.Size(592, 22);
        this.statusStrip.TabIndex = 42;
        this.statusStrip.Text = "statusStrip";
        // 
        // statusStripText
        // 
        this.statusLabel.Name = "statusStripText";
        this.statusLabel.Size = new System.Drawing.Size(577, 17);
        // Spring makes the label fill whatever width the strip has left.
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // GlacierLeader
        // 
        this.separator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.separator.Location = new System.Drawing.Point(16, 81);
        this.separator.Name = "GlacierLeader";
        this.separator.Size = new System.Drawing.Size(563, 2);
        this.separator.TabIndex = 45;
        this.separator.TabStop = false;
        // 
        // PointerApplication
        // 
        this.whatsThisLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.whatsThisLink.AutoSize = true;
        this.whatsThisLink.Location = new System.Drawing.Point(507, 9);
        this.whatsThisLink.Name = "PointerApplication";
        this.whatsThisLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.whatsThisLink.Size = new System.Drawing.Size(73, 16);
        this.whatsThisLink.TabIndex = 46;
        this.whatsThisLink.TabStop = true;
        this.whatsThisLink.Text = "WhatsThis";
        // 
        // PointerDefaultDescription
        // 
        this.clearLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.clearLink.AutoSize = true;
        this.clearLink.Location = new System.Drawing.Point(13, 386);
        this.clearLink.Name = "DefaultsButton";
        this.clearLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.clearLink.Size = new System.Drawing.Size(93, 16);
        this.clearLink.TabIndex = 47;
        this.clearLink.TabStop = true;
        this.clearLink.Text = "Default Desc.";
        // 
        // CreateVault
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(592, 452);
        this.Controls.Add(this.clearLink);
        this.Controls.Add(this.whatsThisLink);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.waitPictureBox);
        this.Controls.Add(this.saveButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.vaultLabel);
        this.Controls.Add(this.descriptionTextBox);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.logoPictureBox);
        this.Font = new System.Drawing.Font("Tahoma", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "CreateVault";
        // Manual placement makes the form honour the Location set in code instead of a default
        // position.
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Work Out Vault Names";
        ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.waitPictureBox)).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

	}
	
    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
        // The form closes through Save, Delete or Cancel, and each path lands here to stop the
        // pool's work.
        this.pool.Stop();
    }
	
	/// <summary>
	/// Runs on every change, including text set by SetSanitizedText and by the clear link.
	/// </summary>
	private void OnDescriptionChanged(object sender, EventArgs e)
	{
		this.UpdateButtons(true);
	}

	private void OnClearClicked(object sender, EventArgs e)
	{
		// Clearing raises TextChanged. Save stays enabled only when a description was loaded, and
		// clicking it then deletes that description.
		this.descriptionTextBox.Text = string.Empty;
	}
	
	private void OnSaveClicked(object sender, EventArgs e)
	{
		// An empty box queues a delete instead of saving an empty string.
		if (string.IsNullOrEmpty(this.descriptionTextBox.Text))
		{
			this.DeleteDescription(this.record);				
		}
		else
		{
            this.SaveDescription(this.record, this.descriptionTextBox.Text);
		}
	}

	//  Cancel
	private void OnCancelClicked(object sender, EventArgs e)
	{
		// Closing raises FormClosing, which stops the pool if one was created.
		DialogResult = DialogResult.Cancel;
		Close();
	}
}
