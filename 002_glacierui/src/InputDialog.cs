/*
 * A modal choice dialog where the user picks one of three outcomes, recorded as a number in
 * ResultCode: locate a binary by typing its path, install, or hand off to another tool. Locating
 * swaps the locate button for a path row with Update and Clear buttons, and Clear swaps it back.
 * The form refuses to close until CloseWith runs, so one of the three choices must be picked.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

public class InputDialog : SettingsForm
{
    /// <summary>
    /// 1 means Update with a typed path, 2 means install and 3 means another tool. Only CloseWith
    /// sets it.
    /// </summary>
    public int ResultCode;
    /// <summary>
    /// While this is false, the FormClosing handler cancels every close, including the title-bar
    /// close button.
    /// </summary>
    private bool closeAllowed;
    private IContainer components;
    private Button locateButton;
    private Button installButton;
    private Button otherToolButton;
    private TextBox infoTextBox;
    private CheckBox rememberCheckBox;
    private DividerLine divider;
    private Label titleLabel;
    private Label descriptionLabel;
    private PictureBox iconPictureBox;
    private ActionHost licenseLink;
    private Label configLabel;
    private Label binaryLabel;
    private TextBox binaryTextBox;
    private Button updateButton;
    private Button clearButton;

    public bool IsRemembered { get { return rememberCheckBox.Checked; } }

    public string EnteredText { get { return binaryTextBox.Text; } set { binaryTextBox.Text = value; } }

    public InputDialog(string text) : base(new Size(670, 375))
    {
        InitializeComponent();

        RestoreSizeAndPosition();

        infoTextBox.Text = text;

        WireEvents();
    }

    private void WireEvents()
    {
        licenseLink.Click += (s, args) =>
            {
                HelpLauncher.ShowHelpFile(ReportStrings.ActionFour);
            };

        installButton.Click += (s, args) =>
            {
                CloseWith(2);
            };

        locateButton.Click += (s, args) =>
            {
                ShowManualEntry(true);
            };

        updateButton.Click += (s, args) =>
            {
                CloseWith(1);
            };

        binaryTextBox.TextChanged += (s, args) =>
            {
                UpdateButtonState();
            };

        binaryTextBox.KeyUp += (s, args) =>
            {
                // Return clicks Update through PerformClick, which does nothing while Update is
                // disabled for an empty path.
                if (args.KeyCode == Keys.Return)
                    updateButton.PerformClick();
            };

        otherToolButton.Click += (s, args) =>
            {
                CloseWith(3);
            };

        clearButton.Click += (s, args) =>
            {
                ShowManualEntry(false);
            };

        this.FormClosing += (s, args) =>
            {
                args.Cancel = !(closeAllowed);
            };
    }

    private void ShowManualEntry(bool visible)
    {
        // The locate button and the path row share the same vertical position, so one takes the
        // other's place.
        locateButton.Visible = !visible;

        this.binaryLabel.Visible = visible;
        this.binaryTextBox.Visible = visible;

        // If the label's Right edge is 84, the box's Left becomes 94 and its Width becomes 456 -
        // 94 - 10 = 352.
        this.binaryTextBox.Left = this.binaryLabel.Right + 10;
        this.binaryTextBox.Width = (this.updateButton.Left - this.binaryTextBox.Left) - 10;

        this.updateButton.Visible = visible;
        this.clearButton.Visible = visible;

        if (visible)
        {
            this.binaryTextBox.Focus();
        }

        // Hiding the row keeps its text, so showing it again must re-check whether Update should
        // be enabled.
        UpdateButtonState();
    }

    private void UpdateButtonState()
    {
        // Whitespace counts as entered text, so a blank-looking path still enables Update.
        updateButton.Enabled = !string.IsNullOrEmpty(EnteredText);
    }

    private void CloseWith(int result)
    {
        ResultCode = result;
        // This is set before Close so the FormClosing handler lets this close go through.
        closeAllowed = true;
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null)) { components.Dispose(); }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        locateButton = new Button();
        installButton = new Button();
        otherToolButton = new Button();
        infoTextBox = new TextBox();
        rememberCheckBox = new CheckBox();
        divider = new DividerLine();
        titleLabel = new Label();
        descriptionLabel = new Label();
        iconPictureBox = new PictureBox();
        licenseLink = new ActionHost();
        configLabel = new Label();
        binaryLabel = new Label();
        binaryTextBox = new TextBox();
        updateButton = new Button();
        clearButton = new Button();
        ((ISupportInitialize)(iconPictureBox)).BeginInit();
        SuspendLayout();
        locateButton.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
        locateButton.Image = glacier_ui.Properties.Resources.ImageAs;
        locateButton.ImageAlign = ContentAlignment.MiddleRight;
        locateButton.Location = new Point(13, 200);
        locateButton.Margin = new Padding(4);
        locateButton.Name = "button1";
        locateButton.Size = new Size(629, 36);
        locateButton.TabIndex = 2;
        locateButton.Text = "Locate the AWS CLI manually";
        locateButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        locateButton.UseVisualStyleBackColor = true;
        installButton.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
        installButton.Image = glacier_ui.Properties.Resources.ImageAo;
        installButton.ImageAlign = ContentAlignment.MiddleRight;
        installButton.Location = new Point(13, 244);
        installButton.Margin = new Padding(4);
        installButton.Name = "button2";
        installButton.Size = new Size(630, 36);
        installButton.TabIndex = 4;
        installButton.Text = "Let the AWS CLI be downloaded and installed for me";
        installButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        installButton.UseVisualStyleBackColor = true;
        otherToolButton.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
        otherToolButton.Image = glacier_ui.Properties.Resources.ImageS;
        otherToolButton.ImageAlign = ContentAlignment.MiddleRight;
        otherToolButton.Location = new Point(13, 288);
        otherToolButton.Margin = new Padding(4);
        otherToolButton.Name = "button3";
        otherToolButton.Size = new Size(630, 36);
        otherToolButton.TabIndex = 5;
        otherToolButton.Text = "Let another tool handle the backup";
        otherToolButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        otherToolButton.UseVisualStyleBackColor = true;
        infoTextBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        infoTextBox.Location = new Point(16, 126);
        infoTextBox.Name = "textbox1";
        infoTextBox.ReadOnly = true;
        infoTextBox.Size = new Size(627, 22);
        infoTextBox.TabIndex = 7;
        infoTextBox.Text = "glacier-sync";
        rememberCheckBox.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
        rememberCheckBox.AutoSize = true;
        rememberCheckBox.Location = new Point(16, 163);
        rememberCheckBox.Name = "checkbox1";
        rememberCheckBox.Size = new Size(312, 20);
        rememberCheckBox.TabIndex = 9;
        rememberCheckBox.Text = "Automatic updates for the current user account";
        rememberCheckBox.UseVisualStyleBackColor = true;
        divider.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        divider.Location = new Point(16, 81);
        divider.Name = "label4";
        divider.Size = new Size(620, 10);
        divider.TabIndex = 48;
        divider.TabStop = false;
        titleLabel.AutoSize = true;
        titleLabel.Font = new Font("Microsoft San Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
        titleLabel.Location = new Point(79, 15);
        titleLabel.Margin = new Padding(4, 0, 4, 0);
        titleLabel.Name = "label6";
        titleLabel.Size = new Size(221, 16);
        titleLabel.TabIndex = 47;
        titleLabel.Text = "First time initialization";
        descriptionLabel.AutoSize = true;
        descriptionLabel.Location = new Point(79, 47);
        descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        descriptionLabel.Name = "label5";
        descriptionLabel.Size = new Size(350, 16);
        descriptionLabel.TabIndex = 46;
        descriptionLabel.Text = "Use the AWS CLI with glacier-sync to export the data from Amazon S3 Glacier";
        iconPictureBox.Image = glacier_ui.Properties.Resources.ImageX;
        iconPictureBox.Location = new Point(16, 15);
        iconPictureBox.Margin = new Padding(4);
        iconPictureBox.Name = "label1";
        iconPictureBox.Size = new Size(48, 48);
        iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        iconPictureBox.TabIndex = 45;
        iconPictureBox.TabStop = false;
        licenseLink.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
        licenseLink.AutoSize = true;
        licenseLink.Location = new Point(569, 9);
        licenseLink.Name = "label_licensing";
        licenseLink.RightToLeft = RightToLeft.No;
        licenseLink.Size = new Size(73, 16);
        licenseLink.TabIndex = 44;
        licenseLink.TabStop = true;
        licenseLink.Text = "License info";
        configLabel.AutoSize = true;
        configLabel.Location = new Point(13, 97);
        configLabel.Name = "label7";
        configLabel.Size = new Size(221, 16);
        configLabel.TabIndex = 49;
        configLabel.Text = "glacier-sync helper configuration";
        binaryLabel.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
        binaryLabel.AutoSize = true;
        binaryLabel.Location = new Point(13, 210);
        binaryLabel.Name = "label8";
        binaryLabel.Size = new Size(71, 16);
        binaryLabel.TabIndex = 50;
        binaryLabel.Text = "AWS binary:";
        binaryLabel.Visible = false;
        binaryTextBox.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
        binaryTextBox.Location = new Point(116, 207);
        binaryTextBox.Name = "textbox2";
        binaryTextBox.Size = new Size(334, 22);
        binaryTextBox.TabIndex = 51;
        binaryTextBox.Visible = false;
        updateButton.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
        updateButton.Image = glacier_ui.Properties.Resources.ImageCf;
        updateButton.Location = new Point(456, 200);
        updateButton.Name = "button4";
        updateButton.Size = new Size(90, 36);
        updateButton.TabIndex = 52;
        updateButton.Text = "Update";
        updateButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        updateButton.UseVisualStyleBackColor = true;
        updateButton.Visible = false;
        clearButton.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
        clearButton.Image = glacier_ui.Properties.Resources.ImageS;
        clearButton.Location = new Point(552, 200);
        clearButton.Name = "button5";
        clearButton.Size = new Size(90, 36);
        clearButton.TabIndex = 53;
        clearButton.Text = "Clear";
        clearButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        clearButton.UseVisualStyleBackColor = true;
        clearButton.Visible = false;
        AutoScaleDimensions = new SizeF(8F, 16F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(654, 337);
        Controls.Add(clearButton);
        Controls.Add(updateButton);
        Controls.Add(binaryTextBox);
        Controls.Add(binaryLabel);
        Controls.Add(configLabel);
        Controls.Add(divider);
        Controls.Add(titleLabel);
        Controls.Add(descriptionLabel);
        Controls.Add(iconPictureBox);
        Controls.Add(licenseLink);
        Controls.Add(rememberCheckBox);
        Controls.Add(infoTextBox);
        Controls.Add(otherToolButton);
        Controls.Add(installButton);
        Controls.Add(locateButton);
        Font = new Font("Microsoft San Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
        Margin = new Padding(4);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "SetupForm";
        StartPosition = FormStartPosition.Manual;
        Text = "First time initialization";
        ((ISupportInitialize)(iconPictureBox)).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
