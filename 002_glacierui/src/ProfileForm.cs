/*
 * Runs a dialog that collects a vault name and region and creates the vault through a background
 * job. The constructor builds the controls, restores the saved size and position, fills in a
 * random name and loads the region list. When Create is clicked and the name passes validation, a
 * job is queued on a queue created on first use. The controls stay locked until the job's Finished
 * callback is brought back to the UI thread. There it either reports the failure or raises a
 * status for the region and closes with OK, and closing the form cancels any queued work.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

public class ProfileForm : SettingsForm
{
	/// <summary>
	/// Backing field for TaskQueue. It stays null until the first vault creation, so OnClosing is
	/// never wired before it exists.
	/// </summary>
	Display taskQueue;
	IContainer components;
	PictureBox iconPicture;
	Label descriptionLabel;
	Label headerLabel;
	Label nameHintLabel;
	Label nameLabel;
	TextBox nameTextBox;
	Button createButton;
	Button cancelButton;
	PictureBox progressPicture;
	StatusStrip statusStrip;
	ToolStripStatusLabel statusLabel;
	DividerLine divider;
	ActionHost helpLink;
	Label errorLabel;
	Label regionLabel;
	Label regionHintLabel;
	ComboBox regionComboBox;

	/// <summary>
	/// Creates the queue on first access and hooks FormClosing at the same moment. This way the
	/// closing handler is attached once and only when there is a queue for it to cancel.
	/// </summary>
	Display TaskQueue {
		get {
			if (taskQueue == null) {
				taskQueue = new Display (1);
				FormClosing += new FormClosingEventHandler (OnClosing);
			}
			return taskQueue;
		}
	}

	public ProfileForm (string vaultRegion, bool canChangeRegion)
		: base (new System.Drawing.Size (555, 395))
	{
		// Controls must exist before the steps below touch nameTextBox and regionComboBox.
		InitializeComponent ();
		RestoreSizeAndPosition ();
		CreateRandomName ();
		// The combo shows display names, while callers pass and jobs take region names. The
		// conversions here and in CreateVault translate between the two forms.
		regionComboBox.Items.AddRange (NameFormatter.ValueFormatter.AvailableRegionNamesDisplay);
		regionComboBox.Text = NameFormatter.ValueFormatter.DisplayRegionNameFromRegionName (vaultRegion);
		// The region can still be shown when it is locked. It is only not editable unless the
		// caller allows a change.
		regionComboBox.Enabled = canChangeRegion;
		helpLink.Click += new EventHandler (HelpLinkClicked);
	}

	void CreateVault ()
	{
		// The region display text is converted back to a region name and paired with the typed
		// vault name for the job.
		TaskContext vaultConfig = new TaskContext (NameFormatter.ValueFormatter.RegionNameFromDisplayName (regionComboBox.Text), nameTextBox.Text);
		VaultCreateJob task = new VaultCreateJob (vaultConfig);

		// Subscribe before enqueueing so a job that finishes quickly cannot raise Finished before
		// a handler is attached.
		task.Finished += new AppInfo.ItemEventHandler (UpdateVaultFormProgress);
		TaskQueue.Enqueue (task);
		// Locks input and shows the progress picture until UpdateVaultFormProgress unlocks it.
		SetControlsEnabled (false);
		UpdateProgress (task.Status);
	}

	/// <summary>
	/// Finished may be raised off the UI thread. In that case the call is posted back through
	/// BeginInvoke with the same argument, and only the UI-thread branch touches controls.
	/// </summary>
	void UpdateVaultFormProgress (AppInfo a)
	{
		if (InvokeRequired) {
			BeginInvoke (new AppInfo.ItemEventHandler (UpdateVaultFormProgress), a);
		} else {
			UpdateProgress (a.Status);
			// Controls are re-enabled on both outcomes, so after a failure the user can edit the
			// name and try again.
			SetControlsEnabled (true);
			// A ConfigFilePath value of 6 is handled as a failure. The form stays open with the
			// error shown, and no status is raised.
			if (a.ConfigFilePath == 6) {
				ReportError (a);
				return;
			}
			// On success the chosen region, converted back to its region name, is passed on before
			// the dialog closes with OK.
			FileTransfer.RaiseStatus (NameFormatter.ValueFormatter.RegionNameFromDisplayName (regionComboBox.Text));
			DialogResult = DialogResult.OK;
			Close ();
		}
	}

	void CreateRandomName ()
	{
		try {
			// Guid text begins with eight hex digits before its first hyphen, so the name takes a
			// form such as "myvault-3f2a9c1e".
			nameTextBox.Text = ("myvault-" + Guid.NewGuid ().ToString ().Substring (0, 8));
		} catch {
			nameTextBox.Text = "my-new-vault";
		}
		// Focusing and selecting the whole suggestion lets the user overwrite it by simply typing.
		nameTextBox.Focus ();
		nameTextBox.SelectAll ();
		// Handlers are attached after the default text is set, so assigning the suggestion does
		// not raise SetVaultName.
		nameTextBox.TextChanged += new EventHandler (SetVaultName);
		nameTextBox.KeyPress += new KeyPressEventHandler (KeyPress);
	}

	void ReportError (AppInfo a)
	{
		// The formatted text includes the job's status, label and message. The same text goes both
		// to the status strip and to a message box.
		string errorText = string.Format (StringTable2.Get (23358), a.Status, a.Label, a.Message, glacier_ui.Properties.Resources.TextBy);
		UpdateProgress (errorText);
		MessageBox.Show (errorText, ReportStrings.DebugInfo, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
	}

	void UpdateProgress (string text)
	{
		statusLabel.Text = text;
	}

	void SetControlsEnabled (bool enabled)
	{
		// The progress picture and the input controls are always shown in opposite states. The
		// region combo and help link are left as they are.
		progressPicture.Visible = !enabled;
		nameLabel.Enabled = enabled;
		nameTextBox.Enabled = enabled;
		createButton.Enabled = enabled;
		cancelButton.Enabled = enabled;
	}

	void AcceptButtonClicked (object sender, EventArgs e)
	{
		// A result code of 0 means the name is accepted. Any other code is turned into text and
		// shown in the red error label instead of starting a job.
		int code = NameValidator.ValidateUnreservedName (nameTextBox.Text);
		if (code == 0) {
			CreateVault ();
		} else {
			errorLabel.Text = NameValidator.DescribeCode (code);
			errorLabel.Visible = true;
		}
	}

	void CancelButtonClicked (object sender, EventArgs e)
	{
		// Setting DialogResult before Close gives callers Cancel when they read the result.
		DialogResult = DialogResult.Cancel;
		Close ();
	}

	protected override void Dispose (bool disposing)
	{
		// components is never assigned in this class, so the check lets disposal go on to the base
		// class without it.
		if (disposing && components != null) {
			components.Dispose ();
		}
		base.Dispose (disposing);
	}

	void InitializeComponent ()
	{
		iconPicture = new PictureBox ();
		descriptionLabel = new Label ();
		headerLabel = new Label ();
		nameHintLabel = new Label ();
		nameLabel = new Label ();
		nameTextBox = new TextBox ();
		createButton = new Button ();
		cancelButton = new Button ();
		progressPicture = new PictureBox ();
		statusStrip = new StatusStrip ();
		statusLabel = new ToolStripStatusLabel ();
		divider = new DividerLine ();
		helpLink = new ActionHost ();
		errorLabel = new Label ();
		regionLabel = new Label ();
		regionHintLabel = new Label ();
		regionComboBox = new ComboBox ();
		((ISupportInitialize)iconPicture).BeginInit ();
		((ISupportInitialize)progressPicture).BeginInit ();
		// Layout is suspended while properties are set and resumed at the end, so the form lays
		// out once instead of once per change.
		statusStrip.SuspendLayout ();
		SuspendLayout ();

		iconPicture.Image = glacier_ui.Properties.Resources.ImageDq;
		iconPicture.Location = new System.Drawing.Point (16, 15);
		iconPicture.Margin = new Padding (4);
		iconPicture.Name = StringTable2.Get (21996);
		iconPicture.Size = new System.Drawing.Size (48, 48);
		iconPicture.SizeMode = PictureBoxSizeMode.AutoSize;
		iconPicture.TabIndex = 0;
		iconPicture.TabStop = false;
		descriptionLabel.AutoSize = true;
		descriptionLabel.Location = new System.Drawing.Point (79, 47);
		descriptionLabel.Margin = new Padding (4, 0, 4, 0);
		descriptionLabel.Name = StringTable2.Get (21016);
		descriptionLabel.Size = new System.Drawing.Size (278, 16);
		descriptionLabel.TabIndex = 4;
		descriptionLabel.Text = StringTable2.Get (3222);
		headerLabel.AutoSize = true;
		headerLabel.Font = new System.Drawing.Font ("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		headerLabel.Location = new System.Drawing.Point (79, 15);
		headerLabel.Margin = new Padding (4, 0, 4, 0);
		headerLabel.Name = StringTable2.Get (21146);
		headerLabel.Size = new System.Drawing.Size (127, 16);
		headerLabel.TabIndex = 14;
		headerLabel.Text = StringTable2.Get (3093);
		nameHintLabel.AutoSize = true;
		nameHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		nameHintLabel.Location = new System.Drawing.Point (31, 157);
		nameHintLabel.Name = StringTable2.Get (21370);
		nameHintLabel.Size = new System.Drawing.Size (483, 16);
		nameHintLabel.TabIndex = 19;
		nameHintLabel.Text = StringTable2.Get (26510);
		nameLabel.AutoSize = true;
		nameLabel.Location = new System.Drawing.Point (13, 97);
		nameLabel.Name = StringTable2.Get (25689);
		nameLabel.Size = new System.Drawing.Size (78, 16);
		nameLabel.TabIndex = 20;
		nameLabel.Text = StringTable2.Get (25672);
		nameTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
		                             | AnchorStyles.Right)));
		nameTextBox.Location = new System.Drawing.Point (34, 123);
		nameTextBox.Name = StringTable2.Get (26027);
		nameTextBox.Size = new System.Drawing.Size (494, 22);
		nameTextBox.TabIndex = 0;
		createButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom 
		                             | AnchorStyles.Right)));
		createButton.Image = glacier_ui.Properties.Resources.ImageCf;
		createButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		createButton.Location = new System.Drawing.Point (244, 289);
		createButton.Margin = new Padding (4);
		createButton.Name = StringTable2.Get (3113);
		createButton.Size = new System.Drawing.Size (176, 36);
		createButton.TabIndex = 2;
		createButton.Text = StringTable2.Get (25232);
		createButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		createButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		createButton.UseVisualStyleBackColor = true;
		// Create does not close the dialog itself. It only validates and starts the job, and the
		// dialog closes later from UpdateVaultFormProgress.
		createButton.Click += new EventHandler (AcceptButtonClicked);
		cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
		// This button also has a Click handler that sets the same result and closes the form.
		cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cancelButton.Image = glacier_ui.Properties.Resources.ImageS;
		cancelButton.Location = new System.Drawing.Point (428, 289);
		cancelButton.Margin = new Padding (4);
		cancelButton.Name = StringTable2.Get (21826);
		cancelButton.Size = new System.Drawing.Size (100, 36);
		cancelButton.TabIndex = 3;
		cancelButton.Text = StringTable2.Get (21199);
		cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		cancelButton.UseVisualStyleBackColor = true;
		cancelButton.Click += new EventHandler (CancelButtonClicked);
		progressPicture.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
		progressPicture.Image = glacier_ui.Properties.Resources.ImageDr;
		progressPicture.Location = new System.Drawing.Point (212, 294);
		progressPicture.Name = "celsius";
		progressPicture.Size = new System.Drawing.Size (25, 25);
		progressPicture.TabIndex = 38;
		progressPicture.TabStop = false;
		// Hidden until a job starts, then toggled by SetControlsEnabled.
		progressPicture.Visible = false;
		statusStrip.Items.AddRange (new ToolStripItem[] { statusLabel });
		statusStrip.Location = new System.Drawing.Point (0, 335);
		statusStrip.Name = "bryllering";
		statusStrip.Size = new System.Drawing.Size (539, 22);
		statusStrip.TabIndex = 41;
		statusStrip.Text = "bryllering";
		statusLabel.Name = "cedilla";
		statusLabel.Size = new System.Drawing.Size (524, 17);
		// Spring lets the status label take the strip's free width, so long error text from
		// ReportError has room.
		statusLabel.Spring = true;
		statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		divider.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
		                             | AnchorStyles.Right)));
		divider.Location = new System.Drawing.Point (16, 81);
		divider.Name = StringTable2.Get (20487);
		divider.Size = new System.Drawing.Size (513, 2);
		divider.TabIndex = 42;
		divider.TabStop = false;
		helpLink.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
		helpLink.AutoSize = true;
		helpLink.Location = new System.Drawing.Point (459, 9);
		helpLink.Name = StringTable2.Get (21918);
		helpLink.RightToLeft = RightToLeft.No;
		helpLink.Size = new System.Drawing.Size (73, 16);
		helpLink.TabIndex = 43;
		helpLink.TabStop = true;
		helpLink.Text = StringTable2.Get (26398);
		errorLabel.AutoSize = true;
		errorLabel.ForeColor = System.Drawing.Color.Red;
		errorLabel.Location = new System.Drawing.Point (108, 97);
		errorLabel.Name = StringTable2.Get (26461);
		errorLabel.Size = new System.Drawing.Size (125, 16);
		errorLabel.TabIndex = 44;
		errorLabel.Text = StringTable2.Get (26440);
		// Starts hidden. AcceptButtonClicked shows it on a validation failure, and KeyPress hides
		// it again on the next keystroke in the name box.
		errorLabel.Visible = false;
		regionLabel.AutoSize = true;
		regionLabel.Location = new System.Drawing.Point (13, 192);
		regionLabel.Name = StringTable2.Get (21192);
		regionLabel.Size = new System.Drawing.Size (82, 16);
		regionLabel.TabIndex = 47;
		regionLabel.Text = StringTable2.Get (26477);
		regionHintLabel.AutoSize = true;
		regionHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		regionHintLabel.Location = new System.Drawing.Point (31, 252);
		regionHintLabel.Name = StringTable2.Get (21459);
		regionHintLabel.Size = new System.Drawing.Size (441, 16);
		regionHintLabel.TabIndex = 46;
		regionHintLabel.Text = StringTable2.Get (3165);
		regionComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
		                             | AnchorStyles.Right)));
		// DropDownList limits the region to the items added in the constructor, so the conversion
		// in CreateVault only ever sees listed display names.
		regionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		regionComboBox.FormattingEnabled = true;
		regionComboBox.Location = new System.Drawing.Point (34, 218);
		regionComboBox.Name = StringTable2.Get (25646);
		regionComboBox.Size = new System.Drawing.Size (491, 24);
		regionComboBox.TabIndex = 48;
		AutoScaleDimensions = new System.Drawing.SizeF (8F, 16F);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size (539, 357);
		Controls.Add (regionComboBox);
		Controls.Add (regionLabel);
		Controls.Add (regionHintLabel);
		Controls.Add (errorLabel);
		Controls.Add (helpLink);
		Controls.Add (divider);
		Controls.Add (statusStrip);
		Controls.Add (progressPicture);
		Controls.Add (createButton);
		Controls.Add (cancelButton);
		Controls.Add (nameTextBox);
		Controls.Add (nameLabel);
		Controls.Add (nameHintLabel);
		Controls.Add (headerLabel);
		Controls.Add (descriptionLabel);
		Controls.Add (iconPicture);
		Font = new System.Drawing.Font ("Microsoft Sans Serif", 9.75F);
		Margin = new Padding (4);
		this.Name = "preposition";
		// With Manual start position, the form is not repositioned when shown, so the size and
		// position set by RestoreSizeAndPosition stay in effect.
		StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.Text = StringTable2.Get (3093);

		((ISupportInitialize)(iconPicture)).EndInit ();
		((ISupportInitialize)(progressPicture)).EndInit ();
		statusStrip.ResumeLayout (false);
		statusStrip.PerformLayout ();
		ResumeLayout (false);
		PerformLayout ();
	}

	/// <summary>
	/// Only attached by the TaskQueue getter, so taskQueue is non-null whenever this runs. Any job
	/// still queued or running is cancelled when the dialog closes.
	/// </summary>
	void OnClosing (object sender, FormClosingEventArgs a)
	{
		taskQueue.CancelAll ();
	}

	static void HelpLinkClicked (object sender, EventArgs e)
	{
		HelpLauncher.ShowHelpFile (ReportStrings.Warning);
	}

	void SetVaultName (object sender, EventArgs e)
	{
		// An empty name disables Create. SetControlsEnabled(true) re-enables it after a job
		// regardless of the text.
		createButton.Enabled = !string.IsNullOrEmpty (nameTextBox.Text);
	}

	/// <summary>
	/// Any keystroke in the name box clears a stale validation error.
	/// </summary>
	void KeyPress (object sender, KeyPressEventArgs e)
	{
		errorLabel.Visible = false;
		// Enter is routed through the Create button's click, so it follows the same validation
		// path as a mouse click.
		if (e.KeyChar == '\r') {
			createButton.PerformClick ();
		}
	}
}
