/*
 * Shows and edits text tied to a SyncRecord. The constructor queues a LoadPageJob, and
 * OnPageLoaded puts the result into the SanitizedTextBox. Save then queues a SavePageJob with the
 * edited text, or a DeletePageJob when the box is empty. All jobs go through one lazily built
 * TaskQueue, whose handlers switch the busy state and the status bar. Every job and queue callback
 * checks InvokeRequired and re-posts itself with BeginInvoke, so control changes run on the form's
 * thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class InputDialog2 : BaseForm
{
	private TaskQueue queue;

	private SyncRecord record;

	/// <summary>
	/// True when the loaded text was non-empty. It keeps Save enabled after the user empties the
	/// box, so the empty save becomes a delete.
	/// </summary>
	private bool hasContent;

	private IContainer components;

	private PictureBox iconPictureBox;

	private Label descriptionLabel;

	private Label titleLabel;

	private SanitizedTextBox contentTextBox;

	private Label infoLabel;

	private Button saveButton;

	private Button cancelButton;

	private PictureBox progressPictureBox;

	private StatusStrip statusStrip;

	private ToolStripStatusLabel statusLabel;

	private SeparatorLine separatorLine;

	private HoverLinkLabel helpLinkLabel;

	private HoverLinkLabel clearLinkLabel;

	/// <summary>
	/// The queue is built on first use, and its handlers and the FormClosing hook are attached only
	/// then, once per dialog.
	/// </summary>
	private TaskQueue JobQueue
	{
		get
		{
			if (this.queue == null)
			{
				this.queue = new TaskQueue(1);
				this.queue.a += new TaskQueue.JobStartedHandler(this.OnJobStarted);
				this.queue.c += new TaskQueue.CompletionHandler(this.OnQueueCompleted);
				base.FormClosing += new FormClosingEventHandler(this.Dialog_FormClosing);
			}
			return this.queue;
		}
	}

	/// <summary>
	/// OnJobUpdated is subscribed to each started job before its status is shown and input is
	/// disabled.
	/// </summary>
	private void OnJobStarted(ApiRequest request)
	{
		if (!this.InvokeRequired)
		{
			request.a += new ApiRequest.CompletedHandler(this.OnJobUpdated);
			this.SetStatus(request.Status);
			this.SetBusy(true);
			return;
		}
		this.BeginInvoke(new TaskQueue.JobStartedHandler(this.OnJobStarted), new object[]
		{
			request
		});
	}

	private void OnJobUpdated(ApiRequest request)
	{
		if (!this.InvokeRequired)
		{
			// Only an error code equal to resource string 20118 updates the status line; other
			// updates are ignored here.
			if (StringResources.GetString(20118) == request.ErrorCode)
			{
				this.SetStatus(request.Status);
			}
			return;
		}
		this.BeginInvoke(new TaskQueue.JobStartedHandler(this.OnJobUpdated), new object[]
		{
			request
		});
	}

	private void OnQueueCompleted()
	{
		if (!this.InvokeRequired)
		{
			// The busy state is cleared only when the queue reports completion, not after each
			// job.
			this.SetBusy(false);
			return;
		}
		this.BeginInvoke(new TaskQueue.CompletionHandler(this.OnQueueCompleted));
	}

	public InputDialog2(SyncRecord syncRecord) : base(new Size(500, 412))
	{
		this.InitializeComponent();
		base.RestoreSizeAndPosition();
		this.record = syncRecord;
		// After message 770, the box replaces the quoted value in its text with this location.
		this.contentTextBox.ReplacementText = this.record.Location;
		this.infoLabel.Text = string.Format(StringResources.GetString(20108), this.record.b, Maintenance.PathHelper.e(((AppContext)this.record).a));
		// The handle is created first so that the load job's callbacks can marshal back to this thread.
		if (!this.IsHandleCreated)
		{
			this.CreateHandle();
		}
		this.LoadPage(this.record);
		this.UpdateButtons(true);
		this.AttachEventHandlers();
	}

	private void LoadPage(AppContext context)
	{
		LoadPageJob job = new LoadPageJob(context);
		job.a += new ApiRequest.CompletedHandler(this.OnPageLoaded);
		this.JobQueue.g(job);
	}

	private void OnPageLoaded(ApiRequest request)
	{
		if (!this.InvokeRequired)
		{
			// A failure whose error code matches resource string 20118 clears the status and falls
			// through to show the text as on success. Any other failure shows an error dialog and
			// returns without touching the box.
			if (ItemKind.Succeeded != request.a)
			{
				if (StringResources.GetString(20118) != request.ErrorCode)
				{
					ErrorReport.ShowErrorDialog(request, this.statusLabel);
					return;
				}
				this.SetStatus(null);
			}
			this.UpdateButtons(true);
			string text = (request as LoadPageJob).au;
			// The flag follows the loaded text, not later edits.
			this.hasContent = !string.IsNullOrEmpty(text);
			this.contentTextBox.SetSanitizedText(text);
			return;
		}
		this.BeginInvoke(new ApiRequest.CompletedHandler(this.OnPageLoaded), new object[]
		{
			request
		});
	}

	private void SavePage(AppContext context, string text)
	{
		SavePageJob job = new SavePageJob(context, text);
		job.a += new ApiRequest.CompletedHandler(this.OnPageSaved);
		this.JobQueue.g(job);
	}

	private void OnPageSaved(ApiRequest request)
	{
		if (!this.InvokeRequired)
		{
			if (ItemKind.Succeeded != request.a)
			{
				ErrorReport.ShowErrorDialog(request, this.statusLabel);
				return;
			}
			// A successful save closes with OK. A failure above keeps the dialog open with the
			// user's text intact.
			base.DialogResult = DialogResult.OK;
			base.Close();
			return;
		}
		this.BeginInvoke(new ApiRequest.CompletedHandler(this.OnPageSaved), new object[]
		{
			request
		});
	}

	private void DeletePage(AppContext context)
	{
		DeletePageJob job = new DeletePageJob(context);
		job.a += new ApiRequest.CompletedHandler(this.OnPageDeleted);
		this.JobQueue.g(job);
	}

	private void OnPageDeleted(ApiRequest request)
	{
		if (!this.InvokeRequired)
		{
			if (ItemKind.Succeeded != request.a)
			{
				ErrorReport.ShowErrorDialog(request, this.statusLabel);
				return;
			}
			base.DialogResult = DialogResult.OK;
			base.Close();
			return;
		}
		this.BeginInvoke(new ApiRequest.CompletedHandler(this.OnPageDeleted), new object[]
		{
			request
		});
	}

	private void AttachEventHandlers()
	{
		this.helpLinkLabel.Click += delegate(object sender, EventArgs e)
		{
			HelpLauncher.a(ReportTexts.Renewal);
		};
		this.contentTextBox.TextChanged += new EventHandler(this.ContentTextBox_TextChanged);
		this.clearLinkLabel.Click += new EventHandler(this.ClearLinkLabel_Click);
		this.saveButton.Click += new EventHandler(this.SaveButton_Click);
		this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
	}

	private void SetBusy(bool busy)
	{
		this.contentTextBox.Enabled = !busy;
		this.UpdateButtons(!busy);
		this.progressPictureBox.Visible = busy;
	}

	private void UpdateButtons(bool enabled)
	{
		// Save needs either text in the box or loaded content to delete. For example, if "abc" was
		// loaded and the user clears the box, Save stays enabled through hasContent. If nothing
		// was loaded and the box is empty, Save is disabled.
		enabled &= !string.IsNullOrEmpty(this.contentTextBox.Text) || this.hasContent;
		this.saveButton.Enabled = enabled;
		// The clear link ignores the enabled argument and follows only the box's text.
		this.clearLinkLabel.Enabled = !string.IsNullOrEmpty(this.contentTextBox.Text);
	}

	private void SetStatus(string status)
	{
		this.statusLabel.Text = status;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.iconPictureBox = new PictureBox();
		this.descriptionLabel = new Label();
		this.titleLabel = new Label();
		this.contentTextBox = new SanitizedTextBox();
		this.infoLabel = new Label();
		this.saveButton = new Button();
		this.cancelButton = new Button();
		this.progressPictureBox = new PictureBox();
		this.statusStrip = new StatusStrip();
		this.statusLabel = new ToolStripStatusLabel();
		this.separatorLine = new SeparatorLine();
		this.helpLinkLabel = new HoverLinkLabel();
		this.clearLinkLabel = new HoverLinkLabel();
		((ISupportInitialize)this.iconPictureBox).BeginInit();
		((ISupportInitialize)this.progressPictureBox).BeginInit();
		this.statusStrip.SuspendLayout();
		base.SuspendLayout();
		this.iconPictureBox.Image = glacier_ui.Properties.Resources.BitmapResource109;
		this.iconPictureBox.Location = new Point(16, 15);
		this.iconPictureBox.Margin = new Padding(4);
		this.iconPictureBox.Name = StringResources.GetString(25295);
		this.iconPictureBox.Size = new Size(48, 48);
		this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
		this.iconPictureBox.TabIndex = 0;
		this.iconPictureBox.TabStop = false;
		this.descriptionLabel.AutoSize = true;
		this.descriptionLabel.Location = new Point(79, 47);
		this.descriptionLabel.Margin = new Padding(4, 0, 4, 0);
		this.descriptionLabel.Name = StringResources.GetString(25583);
		this.descriptionLabel.Size = new Size(370, 16);
		this.descriptionLabel.TabIndex = 4;
		this.descriptionLabel.Text = StringResources.GetString(20402);
		this.titleLabel.AutoSize = true;
		this.titleLabel.Font = new System.Drawing.Font(StringResources.GetString(25245), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
		this.titleLabel.Location = new Point(79, 15);
		this.titleLabel.Margin = new Padding(4, 0, 4, 0);
		this.titleLabel.Name = StringResources.GetString(25919);
		this.titleLabel.Size = new Size(190, 16);
		this.titleLabel.TabIndex = 14;
		this.titleLabel.Text = StringResources.GetString(20019);
		this.contentTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
		this.contentTextBox.Font = new System.Drawing.Font(StringResources.GetString(25117), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 204);
		this.contentTextBox.Location = new Point(16, 125);
		this.contentTextBox.Multiline = true;
		this.contentTextBox.Name = StringResources.GetString(20091);
		this.contentTextBox.ScrollBars = ScrollBars.Both;
		this.contentTextBox.Size = new Size(563, 258);
		this.contentTextBox.TabIndex = 30;
		this.infoLabel.AutoSize = true;
		this.infoLabel.Location = new Point(13, 97);
		this.infoLabel.Margin = new Padding(4, 0, 4, 0);
		this.infoLabel.Name = StringResources.GetString(20052);
		this.infoLabel.Size = new Size(94, 16);
		this.infoLabel.TabIndex = 31;
		this.infoLabel.Text = StringResources.GetString(20032);
		this.saveButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.saveButton.Enabled = false;
		this.saveButton.Image = glacier_ui.Properties.Resources.BitmapResource74;
		this.saveButton.Location = new Point(371, 390);
		this.saveButton.Margin = new Padding(4);
		this.saveButton.Name = StringResources.GetString(19974);
		this.saveButton.Size = new Size(100, 36);
		this.saveButton.TabIndex = 34;
		this.saveButton.Text = StringResources.GetString(20205);
		this.saveButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.saveButton.UseVisualStyleBackColor = true;
		this.cancelButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.cancelButton.Image = glacier_ui.Properties.Resources.BitmapResource18;
		this.cancelButton.Location = new Point(479, 390);
		this.cancelButton.Margin = new Padding(4);
		this.cancelButton.Name = StringResources.GetString(25052);
		this.cancelButton.Size = new Size(100, 36);
		this.cancelButton.TabIndex = 33;
		this.cancelButton.Text = StringResources.GetString(25346);
		this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.cancelButton.UseVisualStyleBackColor = true;
		this.progressPictureBox.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.progressPictureBox.Image = glacier_ui.Properties.Resources.BitmapResource111;
		this.progressPictureBox.Location = new Point(339, 396);
		this.progressPictureBox.Name = StringResources.GetString(20085);
		this.progressPictureBox.Size = new Size(25, 25);
		this.progressPictureBox.TabIndex = 37;
		this.progressPictureBox.TabStop = false;
		this.progressPictureBox.Visible = false;
		this.statusStrip.Items.AddRange(new ToolStripItem[]
		{
			this.statusLabel
		});
		this.statusStrip.Location = new Point(0, 430);
		this.statusStrip.Name = StringResources.GetString(27267);
		this.statusStrip.Size = new Size(592, 22);
		this.statusStrip.TabIndex = 42;
		this.statusStrip.Text = StringResources.GetString(27267);
		this.statusLabel.Name = StringResources.GetString(27382);
		this.statusLabel.Size = new Size(577, 17);
		this.statusLabel.Spring = true;
		this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.separatorLine.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		this.separatorLine.Location = new Point(16, 81);
		this.separatorLine.Name = StringResources.GetString(24897);
		this.separatorLine.Size = new Size(563, 2);
		this.separatorLine.TabIndex = 45;
		this.separatorLine.TabStop = false;
		this.helpLinkLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
		this.helpLinkLabel.AutoSize = true;
		this.helpLinkLabel.Location = new Point(507, 9);
		this.helpLinkLabel.Name = StringResources.GetString(25890);
		this.helpLinkLabel.RightToLeft = RightToLeft.No;
		this.helpLinkLabel.Size = new Size(73, 16);
		this.helpLinkLabel.TabIndex = 46;
		this.helpLinkLabel.TabStop = true;
		this.helpLinkLabel.Text = StringResources.GetString(26059);
		this.clearLinkLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.clearLinkLabel.AutoSize = true;
		this.clearLinkLabel.Location = new Point(13, 386);
		this.clearLinkLabel.Name = StringResources.GetString(20008);
		this.clearLinkLabel.RightToLeft = RightToLeft.No;
		this.clearLinkLabel.Size = new Size(93, 16);
		this.clearLinkLabel.TabIndex = 47;
		this.clearLinkLabel.TabStop = true;
		this.clearLinkLabel.Text = StringResources.GetString(20183);
		base.AutoScaleDimensions = new SizeF(8f, 16f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(592, 452);
		base.Controls.Add(this.clearLinkLabel);
		base.Controls.Add(this.helpLinkLabel);
		base.Controls.Add(this.separatorLine);
		base.Controls.Add(this.statusStrip);
		base.Controls.Add(this.progressPictureBox);
		base.Controls.Add(this.saveButton);
		base.Controls.Add(this.cancelButton);
		base.Controls.Add(this.infoLabel);
		base.Controls.Add(this.contentTextBox);
		base.Controls.Add(this.titleLabel);
		base.Controls.Add(this.descriptionLabel);
		base.Controls.Add(this.iconPictureBox);
		this.Font = new System.Drawing.Font(StringResources.GetString(25245), 9.75f);
		base.Margin = new Padding(4);
		this.Name = StringResources.GetString(20185);
		base.StartPosition = FormStartPosition.Manual;
		this.Text = StringResources.GetString(20019);
		((ISupportInitialize)this.iconPictureBox).EndInit();
		((ISupportInitialize)this.progressPictureBox).EndInit();
		this.statusStrip.ResumeLayout(false);
		this.statusStrip.PerformLayout();
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	private void Dialog_FormClosing(object sender, FormClosingEventArgs e)
	{
		// The field is non-null here because this handler is attached only when the queue is
		// built.
		this.queue.f();
	}

	private void ContentTextBox_TextChanged(object sender, EventArgs e)
	{
		this.UpdateButtons(true);
	}

	private void ClearLinkLabel_Click(object sender, EventArgs e)
	{
		// Setting Text raises TextChanged, which reruns UpdateButtons.
		this.contentTextBox.Text = string.Empty;
	}

	private void SaveButton_Click(object sender, EventArgs e)
	{
		// An empty box removes the stored text instead of saving an empty one.
		if (string.IsNullOrEmpty(this.contentTextBox.Text))
		{
			this.DeletePage(this.record);
			return;
		}
		this.SavePage(this.record, this.contentTextBox.Text);
	}

	private void CancelButton_Click(object sender, EventArgs e)
	{
		base.DialogResult = DialogResult.Cancel;
		base.Close();
	}
}
