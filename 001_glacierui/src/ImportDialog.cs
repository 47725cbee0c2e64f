/*
 * Builds an activation request from a typed key and checks a pasted response before saving it.
 * Each keystroke in the key box hashes the key and combines it with this machine's MAC addresses,
 * an install id, the publisher and a timestamp. The result is serialized into the request box.
 * Pasting a response enables Import, which parses it and checks its owner, timestamp and MAC list.
 * It then saves the response, stores the outcome in Result and closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class ImportDialog : PersistentForm
{
    private System.ComponentModel.IContainer components;
    private PictureBox iconPictureBox;
    private Label productLabel;
    private Label titleLabel;
    private Button importButton;
    private Button cancelButton;
    private TextBox keyTextBox;
    public Label HintLabel;
    private BorderedUserControl separator;
    private Label requestLabel;
    private Label requestHintLabel;
    private TextBox requestTextBox;
    private HoverLinkLabel helpLinkLabel;
    private Label responseHintLabel;
    private TextBox responseTextBox;
    public Label ImportLabel;

    /// <summary>
    /// Stays None unless Import passes every check, so Cancel or closing the window leaves it None.
    /// </summary>
    public ActivationResult Result = ActivationResult.None;

    public ImportDialog()
        : base(new Size(583, 757))
    {
        InitializeComponent();
        // InitializeComponent must run first, because restoring the layout and wiring events both
        // use the controls it creates.
        RestoreSizeAndPosition();
        ActivateOrShow();
        WireEvents();
    }

    protected void ActivateOrShow()
    {
        productLabel.Text = string.Format(productLabel.Text, UiText.ProductName);
    }

    protected void WireEvents()
    {
        this.keyTextBox.TextChanged += new EventHandler(this.OnKeyTextChanged);
        this.responseTextBox.TextChanged += new EventHandler(this.OnResponseTextChanged);
        this.helpLinkLabel.LinkClicked += (sender, e) => HelpLauncher.ShowHelpTopic(UiText.ImportHelpTopic);
        this.importButton.Click += new EventHandler(this.OnImportClick);
        this.cancelButton.Click += new EventHandler(this.OnCancelClick);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.iconPictureBox = new PictureBox();
        this.productLabel = new Label();
        this.titleLabel = new Label();
        this.importButton = new Button();
        this.cancelButton = new Button();
        this.keyTextBox = new TextBox();
        this.HintLabel = new Label();
        this.separator = new BorderedUserControl();
        this.requestLabel = new Label();
        this.requestHintLabel = new Label();
        this.requestTextBox = new TextBox();
        this.helpLinkLabel = new HoverLinkLabel();
        this.responseHintLabel = new Label();
        this.responseTextBox = new TextBox();
        this.ImportLabel = new Label();
        ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
        this.SuspendLayout();
        // 
        // iconPictureBox
        // 
        this.iconPictureBox.Image = glacier_ui.Properties.Resources.Image003;
        this.iconPictureBox.Location = new Point(16, 15);
        this.iconPictureBox.Margin = new Padding(4);
        this.iconPictureBox.Name = StringTable.Get(29189);
        this.iconPictureBox.Size = new Size(48, 48);
        this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        this.iconPictureBox.TabIndex = 0;
        this.iconPictureBox.TabStop = false;
        // 
        // productLabel
        // 
        this.productLabel.AutoSize = true;
        this.productLabel.Location = new Point(79, 47);
        this.productLabel.Margin = new Padding(4, 0, 4, 0);
        this.productLabel.Name = StringTable.Get(29334);
        this.productLabel.Size = new Size(421, 16);
        this.productLabel.TabIndex = 4;
        this.productLabel.Text = StringTable.Get(29146);
        // 
        // titleLabel
        // 
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new Font(StringTable.Get(29367), 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
        this.titleLabel.Location = new Point(79, 15);
        this.titleLabel.Margin = new Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable.Get(29398);
        this.titleLabel.Size = new Size(124, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable.Get(28890);
        // 
        // importButton
        // 
        this.importButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.importButton.Enabled = false;
        this.importButton.Image = glacier_ui.Properties.Resources.Image074;
        this.importButton.Location = new Point(324, 663);
        this.importButton.Margin = new Padding(4);
        this.importButton.Name = StringTable.Get(29022);
        this.importButton.Size = new Size(100, 36);
        this.importButton.TabIndex = 1;
        this.importButton.Text = StringTable.Get(28840);
        this.importButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.importButton.UseVisualStyleBackColor = true;
        // 
        // cancelButton
        // 
        this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.cancelButton.Image = glacier_ui.Properties.Resources.Image018;
        this.cancelButton.Location = new Point(432, 663);
        this.cancelButton.Margin = new Padding(4);
        this.cancelButton.Name = StringTable.Get(28898);
        this.cancelButton.Size = new Size(100, 36);
        this.cancelButton.TabIndex = 2;
        this.cancelButton.Text = StringTable.Get(28883);
        this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        // 
        // keyTextBox
        // 
        this.keyTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.keyTextBox.Location = new Point(33, 123);
        this.keyTextBox.Margin = new Padding(4);
        this.keyTextBox.Name = StringTable.Get(29045);
        this.keyTextBox.Size = new Size(496, 22);
        this.keyTextBox.TabIndex = 0;
        // 
        // HintLabel
        // 
        this.HintLabel.AutoSize = true;
        this.HintLabel.Location = new Point(13, 97);
        this.HintLabel.Margin = new Padding(4, 0, 4, 0);
        this.HintLabel.Name = StringTable.Get(29003);
        this.HintLabel.Size = new Size(171, 16);
        this.HintLabel.TabIndex = 15;
        this.HintLabel.Text = StringTable.Get(28743);
        // 
        // separator
        // 
        this.separator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.separator.Location = new Point(16, 81);
        this.separator.Name = StringTable.Get(32673);
        this.separator.Size = new Size(513, 2);
        this.separator.TabIndex = 36;
        this.separator.TabStop = false;
        // 
        // requestLabel
        // 
        this.requestLabel.AutoSize = true;
        this.requestLabel.ForeColor = SystemColors.ControlDarkDark;
        this.requestLabel.Location = new Point(30, 150);
        this.requestLabel.Name = StringTable.Get(28827);
        this.requestLabel.Size = new Size(334, 16);
        this.requestLabel.TabIndex = 97;
        this.requestLabel.Text = StringTable.Get(29268);
        // 
        // requestHintLabel
        // 
        this.requestHintLabel.AutoSize = true;
        this.requestHintLabel.ForeColor = SystemColors.ControlDarkDark;
        this.requestHintLabel.Location = new Point(30, 396);
        this.requestHintLabel.Name = StringTable.Get(29069);
        this.requestHintLabel.Size = new Size(221, 16);
        this.requestHintLabel.TabIndex = 100;
        this.requestHintLabel.Text = StringTable.Get(28849);
        // 
        // requestTextBox
        // 
        this.requestTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.requestTextBox.Font = new Font(StringTable.Get(29134), 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.requestTextBox.Location = new Point(33, 213);
        this.requestTextBox.Margin = new Padding(4);
        this.requestTextBox.Multiline = true;
        this.requestTextBox.Name = StringTable.Get(28770);
        this.requestTextBox.ScrollBars = ScrollBars.Both;
        this.requestTextBox.Size = new Size(496, 178);
        this.requestTextBox.TabIndex = 98;
        // 
        // helpLinkLabel
        // 
        this.helpLinkLabel.AutoSize = true;
        this.helpLinkLabel.Location = new Point(13, 187);
        this.helpLinkLabel.Name = StringTable.Get(28788);
        this.helpLinkLabel.Size = new Size(185, 16);
        this.helpLinkLabel.TabIndex = 101;
        this.helpLinkLabel.TabStop = true;
        this.helpLinkLabel.Text = StringTable.Get(28713);
        // 
        // responseHintLabel
        // 
        this.responseHintLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.responseHintLabel.AutoSize = true;
        this.responseHintLabel.ForeColor = SystemColors.ControlDarkDark;
        this.responseHintLabel.Location = new Point(30, 642);
        this.responseHintLabel.Name = StringTable.Get(29127);
        this.responseHintLabel.Size = new Size(293, 16);
        this.responseHintLabel.TabIndex = 103;
        this.responseHintLabel.Text = StringTable.Get(29076);
        // 
        // responseTextBox
        // 
        this.responseTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.responseTextBox.Font = new Font(StringTable.Get(29134), 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.responseTextBox.Location = new Point(33, 459);
        this.responseTextBox.Margin = new Padding(4);
        this.responseTextBox.Multiline = true;
        this.responseTextBox.Name = StringTable.Get(28683);
        this.responseTextBox.ScrollBars = ScrollBars.Both;
        this.responseTextBox.Size = new Size(496, 178);
        this.responseTextBox.TabIndex = 102;
        // 
        // ImportLabel
        // 
        this.ImportLabel.AutoSize = true;
        this.ImportLabel.Location = new Point(13, 433);
        this.ImportLabel.Margin = new Padding(4, 0, 4, 0);
        this.ImportLabel.Name = StringTable.Get(28910);
        this.ImportLabel.Size = new Size(182, 16);
        this.ImportLabel.TabIndex = 104;
        this.ImportLabel.Text = StringTable.Get(28913);
        // 
        // ImportDialog
        // 
        this.AutoScaleDimensions = new SizeF(8F, 16F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(542, 712);
        this.Controls.Add(this.ImportLabel);
        this.Controls.Add(this.responseHintLabel);
        this.Controls.Add(this.responseTextBox);
        this.Controls.Add(this.helpLinkLabel);
        this.Controls.Add(this.requestHintLabel);
        this.Controls.Add(this.requestTextBox);
        this.Controls.Add(this.requestLabel);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.importButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.keyTextBox);
        this.Controls.Add(this.HintLabel);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.productLabel);
        this.Controls.Add(this.iconPictureBox);
        this.Font = new Font(StringTable.Get(29367), 9.75F);
        this.Margin = new Padding(4);
        this.Name = StringTable.Get(29025);
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable.Get(28890);
        ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void OnKeyTextChanged(object sender, EventArgs e)
    {
        // Rebuilt on every text change, so the request box always matches the current key; the
        // second argument is left null.
        PortableSettings request = new PortableSettings(
            HashHelper.ComputeHexHash(this.keyTextBox.Text),
            null,
            MacAddressSync.GetMacAddresses(),
            ActivationCheck.InstallId,
            UiText.Publisher,
            UiText.Timestamp);
        this.requestTextBox.Text = request.Serialize();
    }

    private void OnResponseTextChanged(object sender, EventArgs e)
    {
        // Only an empty response disables Import; whitespace alone still enables it.
        this.importButton.Enabled = !string.IsNullOrEmpty(this.responseTextBox.Text);
    }

    private void OnImportClick(object sender, EventArgs e)
    {
        PortableSettings response;
        try
        {
            response = PortableSettings.Deserialize(this.responseTextBox.Text);
        }
        catch
        {
            // Any parse exception is reported and the dialog stays open, so the user can paste
            // again.
            MessageBox.Show(StringTable.Get(32688), UiText.Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }

        // The owner named in the response is shown in the rejection message.
        if (response.Owner != UiText.Publisher || response.Timestamp != UiText.Timestamp)
        {
            MessageBox.Show(string.Format(StringTable.Get(32666), response.Owner));
            return;
        }

        // The response's Items are checked against this machine's MAC addresses; on failure
        // nothing is saved.
        if (!MacAddressSync.HasMatchingMac(response.Items))
        {
            MessageBox.Show(StringTable.Get(32574));
            return;
        }

        // The dialog closes with OK whatever SaveAndVerify returns, so callers must inspect
        // Result.
        this.Result = ActivationCheck.SaveAndVerify(response.Name, response.Alias);
        DialogResult = DialogResult.OK;
        Close();
    }

    private void OnCancelClick(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }
}
