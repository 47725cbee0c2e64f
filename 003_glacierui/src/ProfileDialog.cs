/*
 * Collects a name and a region, checks the name and submits both through an ActivationClient
 * without blocking the dialog. OK validates the name with HostNameValidator, and only a zero
 * result leads to SubmitProfile, which disables input and starts the request. The completion
 * callback returns to the UI thread and restores the controls. It then either reports the failure
 * and keeps the dialog open, or raises the region status and closes with OK. The client is created
 * on first submission and stopped when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using glacier_ui.Properties;

public class ProfileDialog : PersistentForm
{
    private ActivationClient client;
    private IContainer components;
    private PictureBox logoPictureBox;
    private Label descriptionLabel;
    private Label titleLabel;
    private Label nameHintLabel;
    private Label nameLabel;
    private TextBox nameTextBox;
    private Button okButton;
    private Button cancelButton;
    private PictureBox progressPictureBox;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private BorderedControl separator;
    private HoverLinkLabel helpLink;
    private Label warningLabel;
    private Label regionLabel;
    private Label regionHintLabel;
    private ComboBox regionComboBox;

    /// <summary>
    /// Creates the client on first use and hooks the closing handler only then, so OnFormClosing
    /// never runs while client is null.
    /// </summary>
    private ActivationClient Client
    {
        get
        {
            if (null == this.client)
            {
                this.client = new ActivationClient(1);
                this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
            }

            return this.client;
        }
    }

    public ProfileDialog(string region, bool canChangeRegion)
        : base(new Size(555, 395))
    {
        this.InitializeComponent();
        this.RestoreSizeAndPosition();
        // InitNameField needs the controls that InitializeComponent has just created.
        this.InitNameField();
        this.regionComboBox.Items.AddRange(Catalog3.Catalog.DisplayNames);
        this.regionComboBox.Text = Catalog3.Catalog.ToDisplayName(region);
        this.regionComboBox.Enabled = canChangeRegion;
        this.helpLink.Click += new EventHandler(OnHelpLinkClick);
    }

    private void SubmitProfile()
    {
        // The region is read back from the combo box's display text and converted with
        // FromDisplayName.
        TaskContext context = new TaskContext(Catalog3.Catalog.FromDisplayName(this.regionComboBox.Text), this.nameTextBox.Text);
        ProfileSubmission submission = new ProfileSubmission(context);
        submission.Completed += new RequestTask.TaskEventHandler(this.OnSubmissionCompleted);
        this.Client.Submit(submission);
        this.SetBusy(true);
        this.SetStatus(submission.Status);
    }

    private void OnSubmissionCompleted(RequestTask task)
    {
        // Completion can arrive off the UI thread, so the call is re-posted with BeginInvoke and
        // the else branch then runs on the UI thread.
        if (this.InvokeRequired)
        {
            BeginInvoke(new RequestTask.TaskEventHandler(this.OnSubmissionCompleted), task);
        }
        else
        {
            this.SetStatus(task.Status);
            this.SetBusy(false);
            // An Items value of 6 takes the failure path, which leaves the dialog open so the user
            // can edit and retry.
            if (6 == task.Items)
            {
                this.ShowFailure(task);
            }
            else
            {
                AppController.RaiseStatus(Catalog3.Catalog.FromDisplayName(this.regionComboBox.Text));
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
    }

    private void InitNameField()
    {
        try
        {
            // Builds a default name from a prefix plus the first 8 characters of a new GUID, for
            // example prefix + "3f2a9c1e". If that throws, a fixed string is used.
            this.nameTextBox.Text = StringTable.Get(630) + Guid.NewGuid().ToString().Substring(0, 8);
        }
        catch
        {
            this.nameTextBox.Text = StringTable.Get(611);
        }

        this.nameTextBox.Focus();
        this.nameTextBox.SelectAll();
        // The handlers are attached after the text is set, so the default value doesn't trigger
        // them.
        this.nameTextBox.TextChanged += new EventHandler(this.OnNameTextChanged);
        this.nameTextBox.KeyPress += new KeyPressEventHandler(this.OnNameKeyPress);
    }

    private void ShowFailure(RequestTask task)
    {
        string message = string.Format(StringTable.Get(14228), task.Status, task.RequestLabel, task.RequestTarget, Resources.Text6);
        this.SetStatus(message);
        MessageBox.Show(message, MessageTexts.ChannelSuffix, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    private void SetStatus(string text)
    {
        this.statusLabel.Text = text;
    }

    /// <summary>
    /// The region combo box is left unchanged while busy.
    /// </summary>
    private void SetBusy(bool busy)
    {
        this.progressPictureBox.Visible = busy;
        this.nameLabel.Enabled = !busy;
        this.nameTextBox.Enabled = !busy;
        this.okButton.Enabled = !busy;
        this.cancelButton.Enabled = !busy;
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        int result = HostNameValidator.ValidateHostName(this.nameTextBox.Text);
        // A non-zero code shows its message and blocks submission.
        if (0 != result)
        {
            this.warningLabel.Text = HostNameValidator.GetStatusMessage(result);
            this.warningLabel.Visible = true;
        }
        else
        {
            this.SubmitProfile();
        }
    }

    private void OnCancelClick(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.logoPictureBox = new PictureBox();
        this.descriptionLabel = new Label();
        this.titleLabel = new Label();
        this.nameHintLabel = new Label();
        this.nameLabel = new Label();
        this.nameTextBox = new TextBox();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.progressPictureBox = new PictureBox();
        this.statusStrip = new StatusStrip();
        this.statusLabel = new ToolStripStatusLabel();
        this.separator = new BorderedControl();
        this.helpLink = new HoverLinkLabel();
        this.warningLabel = new Label();
        this.regionLabel = new Label();
        this.regionHintLabel = new Label();
        this.regionComboBox = new ComboBox();
        ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).BeginInit();
        this.statusStrip.SuspendLayout();
        this.SuspendLayout();

        this.logoPictureBox.Image = Resources.Image109;
        this.logoPictureBox.Location = new System.Drawing.Point(16, 15);
        this.logoPictureBox.Margin = new Padding(4);
        this.logoPictureBox.Name = StringTable.Get(12123);
        this.logoPictureBox.Size = new System.Drawing.Size(48, 48);
        this.logoPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        this.logoPictureBox.TabIndex = 0;
        this.logoPictureBox.TabStop = false;

        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new System.Drawing.Point(79, 47);
        this.descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = StringTable.Get(11898);
        this.descriptionLabel.Size = new System.Drawing.Size(278, 16);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = StringTable.Get(560);

        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new Font(StringTable.Get(12785), 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
        this.titleLabel.Location = new System.Drawing.Point(79, 15);
        this.titleLabel.Margin = new Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable.Get(11783);
        this.titleLabel.Size = new System.Drawing.Size(127, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable.Get(513);

        this.nameHintLabel.AutoSize = true;
        this.nameHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.nameHintLabel.Location = new System.Drawing.Point(31, 157);
        this.nameHintLabel.Name = StringTable.Get(12185);
        this.nameHintLabel.Size = new System.Drawing.Size(483, 16);
        this.nameHintLabel.TabIndex = 19;
        this.nameHintLabel.Text = StringTable.Get(10818);

        this.nameLabel.AutoSize = true;
        this.nameLabel.Location = new System.Drawing.Point(13, 97);
        this.nameLabel.Name = StringTable.Get(10939);
        this.nameLabel.Size = new System.Drawing.Size(78, 16);
        this.nameLabel.TabIndex = 20;
        this.nameLabel.Text = StringTable.Get(10932);

        this.nameTextBox.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)
                    | AnchorStyles.Right));
        this.nameTextBox.Location = new System.Drawing.Point(34, 123);
        this.nameTextBox.Name = StringTable.Get(10912);
        this.nameTextBox.Size = new System.Drawing.Size(494, 22);
        this.nameTextBox.TabIndex = 0;

        this.okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        this.okButton.Image = Resources.Image72;
        this.okButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.okButton.Location = new System.Drawing.Point(244, 289);
        this.okButton.Margin = new Padding(4);
        this.okButton.Name = StringTable.Get(697);
        this.okButton.Size = new System.Drawing.Size(176, 36);
        this.okButton.TabIndex = 2;
        this.okButton.Text = StringTable.Get(11147);
        this.okButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        this.okButton.Click += new EventHandler(this.OnOkClick);

        this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Image = Resources.Image17;
        this.cancelButton.Location = new System.Drawing.Point(428, 289);
        this.cancelButton.Margin = new Padding(4);
        this.cancelButton.Name = StringTable.Get(12569);
        this.cancelButton.Size = new System.Drawing.Size(100, 36);
        this.cancelButton.TabIndex = 3;
        this.cancelButton.Text = StringTable.Get(12119);
        this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Click += new EventHandler(this.OnCancelClick);

        this.progressPictureBox.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        this.progressPictureBox.Image = Resources.Image110;
        this.progressPictureBox.Location = new System.Drawing.Point(212, 294);
        this.progressPictureBox.Name = StringTable.Get(10288);
        this.progressPictureBox.Size = new System.Drawing.Size(25, 25);
        this.progressPictureBox.TabIndex = 38;
        this.progressPictureBox.TabStop = false;
        this.progressPictureBox.Visible = false;

        this.statusStrip.Items.AddRange(new ToolStripItem[] {
            this.statusLabel});
        this.statusStrip.Location = new System.Drawing.Point(0, 335);
        this.statusStrip.Name = StringTable.Get(10270);
        this.statusStrip.Size = new System.Drawing.Size(539, 22);
        this.statusStrip.TabIndex = 41;
        this.statusStrip.Text = StringTable.Get(10270);

        this.statusLabel.Name = StringTable.Get(10249);
        this.statusLabel.Size = new System.Drawing.Size(524, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.separator.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
        this.separator.Location = new System.Drawing.Point(16, 81);
        this.separator.Name = StringTable.Get(12220);
        this.separator.Size = new System.Drawing.Size(513, 2);
        this.separator.TabIndex = 42;
        this.separator.TabStop = false;

        this.helpLink.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        this.helpLink.AutoSize = true;
        this.helpLink.Location = new System.Drawing.Point(459, 9);
        this.helpLink.Name = StringTable.Get(12577);
        this.helpLink.RightToLeft = RightToLeft.No;
        this.helpLink.Size = new System.Drawing.Size(73, 16);
        this.helpLink.TabIndex = 43;
        this.helpLink.TabStop = true;
        this.helpLink.Text = StringTable.Get(11668);

        this.warningLabel.AutoSize = true;
        this.warningLabel.ForeColor = Color.Red;
        this.warningLabel.Location = new System.Drawing.Point(108, 97);
        this.warningLabel.Name = StringTable.Get(11708);
        this.warningLabel.Size = new System.Drawing.Size(125, 16);
        this.warningLabel.TabIndex = 44;
        this.warningLabel.Text = StringTable.Get(11689);
        this.warningLabel.Visible = false;

        this.regionLabel.AutoSize = true;
        this.regionLabel.Location = new System.Drawing.Point(13, 192);
        this.regionLabel.Name = StringTable.Get(12104);
        this.regionLabel.Size = new System.Drawing.Size(82, 16);
        this.regionLabel.TabIndex = 47;
        this.regionLabel.Text = StringTable.Get(10963);

        this.regionHintLabel.AutoSize = true;
        this.regionHintLabel.ForeColor = SystemColors.ControlDarkDark;
        this.regionHintLabel.Location = new System.Drawing.Point(31, 252);
        this.regionHintLabel.Name = StringTable.Get(11809);
        this.regionHintLabel.Size = new System.Drawing.Size(441, 16);
        this.regionHintLabel.TabIndex = 46;
        this.regionHintLabel.Text = StringTable.Get(706);

        this.regionComboBox.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)
                    | AnchorStyles.Right));
        this.regionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        this.regionComboBox.FormattingEnabled = true;
        this.regionComboBox.Location = new System.Drawing.Point(34, 218);
        this.regionComboBox.Name = StringTable.Get(11529);
        this.regionComboBox.Size = new System.Drawing.Size(491, 24);
        this.regionComboBox.TabIndex = 48;

        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(539, 357);
        this.Controls.Add(this.regionComboBox);
        this.Controls.Add(this.regionLabel);
        this.Controls.Add(this.regionHintLabel);
        this.Controls.Add(this.warningLabel);
        this.Controls.Add(this.helpLink);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.progressPictureBox);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.nameTextBox);
        this.Controls.Add(this.nameLabel);
        this.Controls.Add(this.nameHintLabel);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.logoPictureBox);
        this.Font = new Font(StringTable.Get(12785), 9.75F);
        this.Margin = new Padding(4);
        this.Name = StringTable.Get(540);
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable.Get(513);

        ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
        // This is only reached after Client has created the client.
        this.client.Stop();
    }

    private static void OnHelpLinkClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(MessageTexts.OperationFailed);
    }

    private void OnNameTextChanged(object sender, EventArgs e)
    {
        // Disables OK for empty text, although SetBusy(false) later re-enables it regardless of
        // the text.
        this.okButton.Enabled = !string.IsNullOrEmpty(this.nameTextBox.Text);
    }

    private void OnNameKeyPress(object sender, KeyPressEventArgs e)
    {
        this.warningLabel.Visible = false;
        // Enter goes through the OK button, so the same validation applies.
        if ('\r' == e.KeyChar)
        {
            this.okButton.PerformClick();
        }
    }
}
