/*
 * Runs a licence activation window that shows the machine identifier and either sends an entered
 * key for activation or, when already activated, lets the user request a key instead. The
 * constructor builds the controls, fills in the identifier, wires the handlers and rearranges the
 * layout for the activated state. Each request is a KeyRequest placed on a TaskQueue that is
 * created on first use. The queue's start, finish and per-request callbacks can arrive off the UI
 * thread, so each one is marshalled back to the form before it touches controls. Start and finish
 * toggle the busy state, and each outcome goes to ShowResult or ShowError.
 */
using System.Windows.Forms;
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;

/// <summary>
/// Product activation window.
/// </summary>
public class ActivationForm : BaseForm
{
	/// <summary>
	/// Stays null until the Queue getter first runs, and only that getter assigns it.
	/// </summary>
	private TaskQueue queue;
	/// <summary>
	/// Status message shown while a request is sent.
	/// </summary>
	private static readonly string SendingText = StringResources.GetString(12257);
	/// <summary>
	/// Message shown after a successful activation.
	/// </summary>
	private static readonly string ActivatedText = StringResources.GetString(12035);
	/// <summary>
	/// Message shown after a successful key request.
	/// </summary>
	private static readonly string RequestCompletedText = StringResources.GetString(12082);
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components;
	private PictureBox iconPictureBox;
	private Label descriptionLabel;
	private HoverLinkLabel helpLinkLabel;
	private Label titleLabel;
	private Button activateButton;
	private Button cancelButton;
	private TextBox keyTextBox;
	/// <summary>
	/// Licence key title.
	/// </summary>
	public Label KeyLabel;
	private TextBox machineIdTextBox;
	/// <summary>
	/// Machine identifier title.
	/// </summary>
	public Label MachineIdLabel;
	private SeparatorLine separatorLine;
	private StatusStrip statusStrip;
	private ToolStripStatusLabel statusLabel;
	private PictureBox progressPictureBox;
	public Label HintLabel;
	private HoverLinkLabel requestLinkLabel;

	/// <summary>
	/// Queue that runs the requests in the background.
	/// </summary>
	private TaskQueue Queue
	{
		get
		{
			// Creating the queue and attaching its handlers in one step means repeated reads never
			// add duplicate subscriptions. It also means the FormClosing handler exists only once
			// a queue exists.
			if (queue == null)
			{
				queue = new TaskQueue(1);
				base.FormClosing += new FormClosingEventHandler(OnFormClosing);
				queue.JobStarted += new TaskQueue.JobStartedHandler(OnJobStarted);
				queue.Completed += new TaskQueue.CompletionHandler(OnJobsCompleted);
			}
			return queue;
		}
	}

	public ActivationForm()
		: base(new Size(615, 285))
	{
		// Must run first, because every later call in the constructor reads or changes controls
		// that this call creates.
		InitializeComponent();
		RestoreSizeAndPosition();
		ShowMachineId();
		HookEvents();
		InitializeInterface();
	}

	/// <summary>
	/// Marshaller of <see cref="M:ActivationForm.SetBusy(bool)" /> when a job starts.
	/// </summary>
	/// <param name="request">Started request.</param>
	private void OnJobStarted(ApiRequest request)
	{
		if (base.InvokeRequired)
		{
			// BeginInvoke posts the call without waiting, so the queue thread is not held up by
			// the UI.
			BeginInvoke(new TaskQueue.JobStartedHandler(OnJobStarted), request);
		}
		else
		{
			SetBusy(true);
		}
	}

	/// <summary>
	/// Marshaller of <see cref="M:ActivationForm.SetBusy(bool)" /> when the jobs are done.
	/// </summary>
	private void OnJobsCompleted()
	{
		if (base.InvokeRequired)
		{
			BeginInvoke(new TaskQueue.CompletionHandler(OnJobsCompleted));
		}
		else
		{
			SetBusy(false);
		}
	}

	/// <summary>
	/// Sends the activation request.
	/// </summary>
	/// <param name="key">Licence key.</param>
	private void SendActivation(string key)
	{
		KeyRequest request = new KeyRequest(KeyRequest.RequestKind.Activate, key);
		SetStatus(SendingText);
		request.Entries += OnActivateCompleted;
		Queue.Enqueue(request);
	}

	/// <summary>
	/// Marshaller of the activation result.
	/// </summary>
	/// <param name="request">Finished request.</param>
	private void OnActivateCompleted(ApiRequest request)
	{
		if (base.InvokeRequired)
		{
			// Invoke is synchronous, so the worker thread waits until the result, including any
			// message box, has been handled.
			Invoke(new ApiRequest.CompletedHandler(OnActivateCompleted), request);
		}
		else if (ItemKind.Succeeded == request.Entries)
		{
			// The cast holds because this form subscribes this handler only to KeyRequest
			// instances.
			ShowResult((request as KeyRequest).GetResult());
		}
		else
		{
			ShowError(request);
		}
	}

	/// <summary>
	/// Displays the activation result.
	/// </summary>
	/// <param name="result">Activation result.</param>
	private void ShowResult(ResultCode result)
	{
		// These mark the two outcomes that offer a follow-up help page. Activated instead closes
		// the form with DialogResult OK.
		bool flag = false;
		bool flag2 = false;
		if (ResultCode.Activated == result)
		{
			SetStatus(ActivatedText);
			System.Windows.Forms.MessageBox.Show(ActivatedText, ReportTexts.Banner, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
		else
		{
			string text = GetResultMessage(result);
			SetStatus(text);
			flag = ResultCode.LimitReached == result;
			flag2 = ResultCode.AlreadyActive == result;
			// The dialog shows Yes/No only for LimitReached or AlreadyActive. For example,
			// LimitReached followed by Yes opens ReportTexts.Restore, and AlreadyActive followed
			// by Yes opens ReportTexts.Reset.
			System.Windows.Forms.DialogResult answer = System.Windows.Forms.MessageBox.Show(text, ReportTexts.Banner, (flag || flag2) ? MessageBoxButtons.YesNo : MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			if (System.Windows.Forms.DialogResult.Yes == answer && flag)
			{
				HelpLauncher.Open(ReportTexts.Restore);
			}
			if (System.Windows.Forms.DialogResult.Yes == answer && flag2)
			{
				HelpLauncher.Open(ReportTexts.Reset);
			}
		}
	}

	/// <summary>
	/// Sends the key request.
	/// </summary>
	private void SendKeyRequest()
	{
		// A key request carries no key, only the request kind.
		KeyRequest request = new KeyRequest(KeyRequest.RequestKind.Request, null);
		SetStatus(SendingText);
		request.Entries += OnRequestCompleted;
		Queue.Enqueue(request);
	}

	/// <summary>
	/// Marshaller of the key request result.
	/// </summary>
	/// <param name="request">Finished request.</param>
	private void OnRequestCompleted(ApiRequest request)
	{
		if (base.InvokeRequired)
		{
			Invoke(new ApiRequest.CompletedHandler(OnRequestCompleted), request);
			// Returning here keeps the success and error handling below on the UI thread.
			return;
		}
		if (ItemKind.Succeeded == request.Entries)
		{
			SetStatus(RequestCompletedText);
			System.Windows.Forms.MessageBox.Show(RequestCompletedText, ReportTexts.Banner, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
		else
		{
			ShowError(request);
		}
	}

	/// <summary>
	/// Displays the machine identifier.
	/// </summary>
	private void ShowMachineId()
	{
		// Read once at construction, and the text box is read-only.
		machineIdTextBox.Text = KeyRequest.MachineId;
	}

	/// <summary>
	/// Event hooks.
	/// </summary>
	private void HookEvents()
	{
		helpLinkLabel.LinkClicked += (sender, e) => HelpLauncher.Open(ReportTexts.Prompt(StringResources.GetString(12101)));
		iconPictureBox.MouseDoubleClick += OnIconDoubleClick;
		keyTextBox.TextChanged += OnKeyTextChanged;
		keyTextBox.KeyPress += OnKeyPress;
		activateButton.Click += OnActivateClick;
		cancelButton.Click += OnCancelClick;
	}

	/// <summary>
	/// Interface initialization.
	/// </summary>
	private void InitializeInterface()
	{
		// Once activated, key entry is hidden. The hint and the request link take the key label's
		// spot, and the cancel button is relabelled and takes the activate icon.
		if (KeyRequest.IsActivated)
		{
			HintLabel.Left = KeyLabel.Left;
			HintLabel.Top = KeyLabel.Top;
			HintLabel.Visible = true;
			// Leaves a 2-pixel gap after the hint. For example, a Left of 16 and a Width of 255
			// put the link at 273.
			requestLinkLabel.Left = HintLabel.Left + HintLabel.Width + 2;
			requestLinkLabel.Top = HintLabel.Top;
			requestLinkLabel.Visible = true;
			// The request link gets a click handler only in this branch, so it sends nothing in
			// the key-entry layout.
			requestLinkLabel.Click += OnRequestClick;
			helpLinkLabel.Visible = false;
			activateButton.Visible = false;
			cancelButton.Text = StringResources.GetString(16849);
			cancelButton.Image = glacier_ui.Properties.Resources.BitmapResource74;
			KeyLabel.Visible = false;
			keyTextBox.Visible = false;
			// Moves the spinner next to the cancel button because the activate button is hidden.
			// For example, 493 − 25 − 10 = 458.
			progressPictureBox.Left = cancelButton.Left - progressPictureBox.Width - 10;
		}
	}

	/// <summary>
	/// Convert the activation result from code to message.
	/// </summary>
	/// <param name="result">Activation result code.</param>
	/// <returns>Activation result message.</returns>
	private static string GetResultMessage(ResultCode result)
	{
		// Activated is not mapped here, because ShowResult handles it before calling this method.
		// Any unlisted code gets the default message.
		switch (result)
		{
		case ResultCode.InvalidKey:
			return StringResources.GetString(10845);
		case ResultCode.Expired:
			return StringResources.GetString(11171);
		case ResultCode.Blacklisted:
			return StringResources.GetString(11256);
		case ResultCode.LimitReached:
			return StringResources.GetString(11059);
		case ResultCode.NetworkFailure:
			return StringResources.GetString(11098);
		case ResultCode.Success:
			return string.Format(StringResources.GetString(11419), ReportTexts.CompanyName, ReportTexts.Signature);
		case ResultCode.AlreadyActive:
			return StringResources.GetString(11307) + ReportTexts.CompanyName + StringResources.GetString(11373);
		default:
			return StringResources.GetString(11758);
		}
	}

	/// <summary>
	/// Displays an error message.
	/// </summary>
	/// <param name="request">Failed request.</param>
	private void ShowError(ApiRequest request)
	{
		// The message is built from two format strings: the request's ErrorText plus a text
		// resource, then the company name, the executable's file name and the signature.
		string text = string.Format(StringResources.GetString(11559), request.ErrorText, glacier_ui.Properties.Resources.TextResource06);
		text += string.Format(StringResources.GetString(11567), ReportTexts.CompanyName, Path.GetFileName(System.Windows.Forms.Application.ExecutablePath), ReportTexts.Signature);
		SetStatus(text);
		System.Windows.Forms.MessageBox.Show(text, ReportTexts.Banner, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
	}

	/// <summary>
	/// Display status.
	/// </summary>
	/// <param name="text">Status message.</param>
	private void SetStatus(string text)
	{
		// The status strip shows one line, so each CR and LF becomes a space. For example,
		// "a\r\nb" becomes "a  b". Null or empty text is passed through unchanged.
		statusLabel.Text = (string.IsNullOrEmpty(text) ? text : text.Replace('\r', ' ').Replace('\n', ' '));
	}

	/// <summary>
	/// Show or hide progress indicator.
	/// </summary>
	/// <param name="busy">Display state.</param>
	private void SetBusy(bool busy)
	{
		// While a request runs, the spinner shows and every input that could start or abandon
		// another request is disabled.
		progressPictureBox.Visible = busy;
		activateButton.Enabled = !busy;
		machineIdTextBox.Enabled = !busy;
		cancelButton.Enabled = !busy;
		keyTextBox.Enabled = !busy;
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing)
	{
		// Disposes designer components only on an explicit dispose, then lets the base class
		// release its own resources.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		iconPictureBox = new PictureBox();
		descriptionLabel = new Label();
		helpLinkLabel = new HoverLinkLabel();
		titleLabel = new Label();
		activateButton = new Button();
		cancelButton = new Button();
		keyTextBox = new TextBox();
		KeyLabel = new Label();
		machineIdTextBox = new TextBox();
		MachineIdLabel = new Label();
		separatorLine = new SeparatorLine();
		statusStrip = new StatusStrip();
		statusLabel = new ToolStripStatusLabel();
		progressPictureBox = new PictureBox();
		HintLabel = new Label();
		requestLinkLabel = new HoverLinkLabel();
		((ISupportInitialize)iconPictureBox).BeginInit();
		statusStrip.SuspendLayout();
		((ISupportInitialize)progressPictureBox).BeginInit();
		SuspendLayout();
		iconPictureBox.Image = glacier_ui.Properties.Resources.BitmapResource03;
		iconPictureBox.Location = new Point(16, 15);
		iconPictureBox.Margin = new Padding(4);
		iconPictureBox.Name = StringResources.GetString(25295);
		iconPictureBox.Size = new Size(48, 48);
		iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
		iconPictureBox.TabIndex = 0;
		iconPictureBox.TabStop = false;
		descriptionLabel.AutoSize = true;
		descriptionLabel.Location = new Point(79, 47);
		descriptionLabel.Margin = new Padding(4, 0, 4, 0);
		descriptionLabel.Name = StringResources.GetString(25583);
		descriptionLabel.Size = new Size(514, 16);
		descriptionLabel.TabIndex = 4;
		descriptionLabel.Text = StringResources.GetString(11850);
		helpLinkLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		helpLinkLabel.AutoSize = true;
		helpLinkLabel.Location = new Point(12, 209);
		helpLinkLabel.Name = StringResources.GetString(11869);
		helpLinkLabel.RightToLeft = RightToLeft.No;
		helpLinkLabel.Size = new Size(202, 16);
		helpLinkLabel.TabIndex = 3;
		helpLinkLabel.TabStop = true;
		helpLinkLabel.Text = StringResources.GetString(11914);
		titleLabel.AutoSize = true;
		titleLabel.Font = new Font(StringResources.GetString(25245), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
		titleLabel.Location = new Point(79, 15);
		titleLabel.Margin = new Padding(4, 0, 4, 0);
		titleLabel.Name = StringResources.GetString(25024);
		titleLabel.Size = new Size(161, 16);
		titleLabel.TabIndex = 14;
		titleLabel.Text = StringResources.GetString(11595);
		activateButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		activateButton.Enabled = false;
		activateButton.Image = glacier_ui.Properties.Resources.BitmapResource74;
		activateButton.Location = new Point(385, 189);
		activateButton.Margin = new Padding(4);
		activateButton.Name = StringResources.GetString(25385);
		activateButton.Size = new Size(100, 36);
		activateButton.TabIndex = 1;
		activateButton.Text = StringResources.GetString(25371);
		activateButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		activateButton.UseVisualStyleBackColor = true;
		cancelButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		cancelButton.Image = glacier_ui.Properties.Resources.BitmapResource18;
		cancelButton.Location = new Point(493, 189);
		cancelButton.Margin = new Padding(4);
		cancelButton.Name = StringResources.GetString(25052);
		cancelButton.Size = new Size(100, 36);
		cancelButton.TabIndex = 2;
		cancelButton.Text = StringResources.GetString(25346);
		cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		cancelButton.UseVisualStyleBackColor = true;
		keyTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		keyTextBox.Location = new Point(119, 149);
		keyTextBox.Margin = new Padding(4);
		keyTextBox.Name = StringResources.GetString(24866);
		keyTextBox.Size = new Size(475, 22);
		keyTextBox.TabIndex = 0;
		KeyLabel.AutoSize = true;
		KeyLabel.Location = new Point(16, 152);
		KeyLabel.Margin = new Padding(4, 0, 4, 0);
		KeyLabel.Name = StringResources.GetString(24848);
		KeyLabel.Size = new Size(95, 16);
		KeyLabel.TabIndex = 15;
		KeyLabel.Text = StringResources.GetString(11940);
		machineIdTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		machineIdTextBox.Location = new Point(119, 102);
		machineIdTextBox.Margin = new Padding(4);
		machineIdTextBox.Name = StringResources.GetString(11924);
		machineIdTextBox.ReadOnly = true;
		machineIdTextBox.Size = new Size(478, 22);
		machineIdTextBox.TabIndex = 4;
		MachineIdLabel.AutoSize = true;
		MachineIdLabel.Location = new Point(16, 105);
		MachineIdLabel.Margin = new Padding(4, 0, 4, 0);
		MachineIdLabel.Name = StringResources.GetString(25043);
		MachineIdLabel.Size = new Size(86, 16);
		MachineIdLabel.TabIndex = 22;
		MachineIdLabel.Text = StringResources.GetString(11911);
		separatorLine.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		separatorLine.Location = new Point(16, 81);
		separatorLine.Name = StringResources.GetString(24897);
		separatorLine.Size = new Size(578, 2);
		separatorLine.TabIndex = 36;
		separatorLine.TabStop = false;
		statusStrip.Items.AddRange(new ToolStripItem[1]
		{
			statusLabel
		});
		statusStrip.Location = new Point(0, 234);
		statusStrip.Name = StringResources.GetString(27267);
		statusStrip.Size = new Size(607, 22);
		statusStrip.TabIndex = 42;
		statusStrip.Text = StringResources.GetString(27267);
		statusLabel.Name = StringResources.GetString(27382);
		statusLabel.Size = new Size(592, 17);
		statusLabel.Spring = true;
		statusLabel.TextAlign = ContentAlignment.MiddleLeft;
		progressPictureBox.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		progressPictureBox.Image = glacier_ui.Properties.Resources.BitmapResource111;
		progressPictureBox.Location = new Point(353, 194);
		progressPictureBox.Name = StringResources.GetString(26925);
		progressPictureBox.Size = new Size(25, 25);
		progressPictureBox.TabIndex = 43;
		progressPictureBox.TabStop = false;
		progressPictureBox.Visible = false;
		HintLabel.AutoSize = true;
		HintLabel.ForeColor = Color.FromArgb(0, 192, 0);
		HintLabel.Location = new Point(16, 175);
		HintLabel.Margin = new Padding(4, 0, 4, 0);
		HintLabel.Name = StringResources.GetString(11991);
		HintLabel.Size = new Size(255, 16);
		HintLabel.TabIndex = 44;
		HintLabel.Text = StringResources.GetString(11969);
		HintLabel.Visible = false;
		requestLinkLabel.AutoSize = true;
		requestLinkLabel.Location = new Point(273, 175);
		requestLinkLabel.Name = StringResources.GetString(11799);
		requestLinkLabel.RightToLeft = RightToLeft.No;
		requestLinkLabel.Size = new Size(320, 16);
		requestLinkLabel.TabIndex = 45;
		requestLinkLabel.TabStop = true;
		requestLinkLabel.Text = StringResources.GetString(11780);
		requestLinkLabel.Visible = false;
		AutoScaleDimensions = new SizeF(8f, 16f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(607, 256);
		Controls.Add(requestLinkLabel);
		Controls.Add(HintLabel);
		Controls.Add(progressPictureBox);
		Controls.Add(statusStrip);
		Controls.Add(separatorLine);
		Controls.Add(machineIdTextBox);
		Controls.Add(MachineIdLabel);
		Controls.Add(activateButton);
		Controls.Add(cancelButton);
		Controls.Add(keyTextBox);
		Controls.Add(KeyLabel);
		Controls.Add(titleLabel);
		Controls.Add(helpLinkLabel);
		Controls.Add(descriptionLabel);
		Controls.Add(iconPictureBox);
		Font = new Font(StringResources.GetString(25245), 9.75f);
		Margin = new Padding(4);
		Name = StringResources.GetString(11611);
		StartPosition = FormStartPosition.Manual;
		Text = StringResources.GetString(11595);
		((ISupportInitialize)iconPictureBox).EndInit();
		statusStrip.ResumeLayout(false);
		statusStrip.PerformLayout();
		((ISupportInitialize)progressPictureBox).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}

	private void OnFormClosing(object sender, FormClosingEventArgs e)
	{
		// The queue is non-null here because this handler is attached only when the queue is
		// created.
		queue.Stop();
	}

	private void OnIconDoubleClick(object sender, MouseEventArgs e)
	{
		// Shows the outcome from the key entry dialog directly, without going through the queue.
		KeyEntryDialog dialog = new KeyEntryDialog();
		if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
		{
			ShowResult(dialog.Result);
		}
	}

	private void OnKeyTextChanged(object sender, EventArgs e)
	{
		string text = keyTextBox.Text;
		// The key is accepted only with exactly 24 characters and the resource prefix. A
		// 23-character key, or one with a different start, keeps Activate disabled.
		bool valid = !string.IsNullOrEmpty(text);
		valid &= text.Length == 24;
		valid &= text.StartsWith(StringResources.GetString(12123));
		activateButton.Enabled = valid;
	}

	private void OnKeyPress(object sender, KeyPressEventArgs e)
	{
		// Enter acts as the Activate button and Escape as Cancel. PerformClick does nothing while
		// the target button is disabled.
		if (e.KeyChar == '\r')
		{
			activateButton.PerformClick();
		}
		else if (e.KeyChar == '\u001B')
		{
			cancelButton.PerformClick();
		}
	}

	private void OnActivateClick(object sender, EventArgs e)
	{
		SendActivation(keyTextBox.Text);
	}

	private void OnCancelClick(object sender, EventArgs e)
	{
		// The Cancel result lets the caller tell this apart from the OK set after success.
		DialogResult = System.Windows.Forms.DialogResult.Cancel;
		Close();
	}

	private void OnRequestClick(object sender, EventArgs e)
	{
		SendKeyRequest();
	}
}
