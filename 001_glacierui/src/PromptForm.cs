/*
 * Asks for a password for the account whose name is passed to the constructor. OK starts disabled
 * and is enabled only while the box holds text. Enter in the box clicks OK, and OK or Cancel sets
 * DialogResult and then closes. A caller can show the error label and upgrade link with
 * SetStatusVisible, and any key press in the box hides them again. The icon image swaps while the
 * mouse is over it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using glacier_ui.Properties;

using STAN = StringTable;

public class PromptForm : PersistentForm
{
    private IContainer components;
    private PictureBox iconPictureBox;
    private Label descriptionLabel;
    private Label titleLabel;
    private Label passwordLabel;
    private TextBox passwordTextBox;
    private Button cancelButton;
    private BorderedUserControl separator;
    private HoverLinkLabel helpLink;
    private Button okButton;
    private HoverLinkLabel upgradeLink;
    private Label errorLabel;
    private Label accountLabel;

    public PromptForm(string zz) : base(new Size(530, 260))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        iconPictureBox.Image = Resources.Image081;
        accountLabel.Text = zz;
        // Places the account name so it overlaps the last 10 pixels of the prompt label; with the
        // designer values Left 13 and Width 312, it lands at 315.
        accountLabel.Left = passwordLabel.Left + passwordLabel.Width - 10;
        wireup();
    }

    public void SetStatusVisible(bool aaa)
    {
        // Both start hidden and are only ever shown or hidden together.
        errorLabel.Visible = aaa;
        upgradeLink.Visible = aaa;
    }

    private void wireup()
    {
        Shown += new EventHandler(this.OnShown);
        iconPictureBox.MouseEnter += new EventHandler(this.OnIconMouseEnter);
        iconPictureBox.MouseLeave += new EventHandler(this.OnIconMouseLeave);
        passwordTextBox.TextChanged += new EventHandler(this.OnPasswordTextChanged);
        passwordTextBox.KeyPress += new KeyPressEventHandler(this.OnPasswordKeyPress);
        okButton.Click += new EventHandler(this.OnOkClick);
        cancelButton.Click += new EventHandler(this.OnCancelClick);
        helpLink.Click += (sender, e) => HelpLauncher.ShowHelpTopic(UiText.q);
        upgradeLink.Click += (sender, e) => HelpLauncher.ShowHelpTopic(UiText.r);
    }

    public string Password
    {
        get
        {
            return passwordTextBox.Text;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void OnShown(object aab, EventArgs aac)
    {
        // Selecting text that is already there lets the first keystroke replace it; an empty box
        // has nothing to select.
        if (string.IsNullOrEmpty(passwordTextBox.Text))
            return;
        passwordTextBox.SelectAll();
    }

    private void OnIconMouseEnter(object aad, EventArgs aae)
    {
        iconPictureBox.Image = Resources.Image082;
    }

    private void OnIconMouseLeave(object aaf, EventArgs aag)
    {
        iconPictureBox.Image = Resources.Image081;
    }

    private void OnPasswordTextChanged(object aah, EventArgs aai)
    {
        // Keeps OK disabled while the box is empty, which matches its disabled starting state.
        okButton.Enabled = !string.IsNullOrEmpty(passwordTextBox.Text);
    }

    private void OnPasswordKeyPress(object aaj, KeyPressEventArgs aak)
    {
        SetStatusVisible(false);

        if (aak.KeyChar != '\r')
            return;
        // PerformClick does nothing while the button is disabled, so Enter on an empty box does
        // not close the form.
        okButton.PerformClick();
    }

    private void OnOkClick(object aal, EventArgs aam)
    {
        DialogResult = DialogResult.OK;
        Close();
    }

    private void OnCancelClick(object aan, EventArgs aao)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void InitializeComponent()
    {
        iconPictureBox = new PictureBox();
        descriptionLabel = new Label();
        titleLabel = new Label();
        passwordLabel = new Label();
        passwordTextBox = new TextBox();
        cancelButton = new Button();
        separator = new BorderedUserControl();
        helpLink = new HoverLinkLabel();
        okButton = new Button();
        upgradeLink = new HoverLinkLabel();
        errorLabel = new Label();
        accountLabel = new Label();
        ((ISupportInitialize)iconPictureBox).BeginInit();
        SuspendLayout();
        iconPictureBox.Location = new Point(16, 15);
        iconPictureBox.Margin = new Padding(4);
        iconPictureBox.Name = STAN.a(29189);
        iconPictureBox.Size = new Size(48, 48);
        iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        iconPictureBox.TabIndex = 0;
        iconPictureBox.TabStop = false;
        descriptionLabel.AutoSize = true;
        descriptionLabel.Location = new Point(79, 47);
        descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        descriptionLabel.Name = STAN.a(29334);
        descriptionLabel.Size = new Size(324, 16);
        descriptionLabel.TabIndex = 4;
        descriptionLabel.Text = STAN.a(431);
        titleLabel.AutoSize = true;
        titleLabel.Font = new Font(STAN.a(29367), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
        titleLabel.Location = new Point(79, 15);
        titleLabel.Margin = new Padding(4, 0, 4, 0);
        titleLabel.Name = STAN.a(29398);
        titleLabel.Size = new Size(115, 16);
        titleLabel.TabIndex = 14;
        titleLabel.Text = STAN.a(761);
        passwordLabel.AutoSize = true;
        passwordLabel.Location = new Point(13, 97);
        passwordLabel.Name = STAN.a(1821);
        passwordLabel.Size = new Size(312, 16);
        passwordLabel.TabIndex = 20;
        passwordLabel.Text = STAN.a(516);
        passwordTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
        passwordTextBox.Location = new Point(34, 123);
        passwordTextBox.Name = STAN.a(1694);
        passwordTextBox.Size = new Size(469, 22);
        passwordTextBox.TabIndex = 0;
        passwordTextBox.UseSystemPasswordChar = true;
        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Image = Resources.Image018;
        cancelButton.Location = new Point(401, 183);
        cancelButton.Margin = new Padding(4);
        cancelButton.Name = STAN.a(28898);
        cancelButton.Size = new Size(100, 36);
        cancelButton.TabIndex = 3;
        cancelButton.Text = STAN.a(28883);
        cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        cancelButton.UseVisualStyleBackColor = true;
        separator.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
        separator.Location = new Point(16, 81);
        separator.Name = STAN.a(32673);
        separator.Size = new Size(488, 2);
        separator.TabIndex = 42;
        separator.TabStop = false;
        helpLink.Anchor = AnchorStyles.Right | AnchorStyles.Top;
        helpLink.AutoSize = true;
        helpLink.Location = new Point(434, 9);
        helpLink.Name = STAN.a(25675);
        helpLink.RightToLeft = RightToLeft.No;
        helpLink.Size = new Size(73, 16);
        helpLink.TabIndex = 43;
        helpLink.TabStop = true;
        helpLink.Text = STAN.a(25952);
        okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        okButton.Enabled = false;
        okButton.Image = Resources.Image074;
        okButton.Location = new Point(293, 183);
        okButton.Margin = new Padding(4);
        okButton.Name = STAN.a(25492);
        okButton.Size = new Size(100, 36);
        okButton.TabIndex = 44;
        okButton.Text = STAN.a(29395);
        okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        okButton.UseVisualStyleBackColor = true;
        upgradeLink.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        upgradeLink.AutoSize = true;
        upgradeLink.Location = new Point(12, 203);
        upgradeLink.Name = STAN.a(413);
        upgradeLink.RightToLeft = RightToLeft.No;
        upgradeLink.Size = new Size(145, 16);
        upgradeLink.TabIndex = 45;
        upgradeLink.TabStop = true;
        upgradeLink.Text = STAN.a(712);
        upgradeLink.Visible = false;
        errorLabel.AutoSize = true;
        errorLabel.ForeColor = Color.Red;
        errorLabel.Location = new Point(31, 148);
        errorLabel.Name = STAN.a(24774);
        errorLabel.Size = new Size(340, 16);
        errorLabel.TabIndex = 46;
        errorLabel.Text = STAN.a(634);
        errorLabel.Visible = false;
        accountLabel.AutoSize = true;
        accountLabel.Font = new Font(STAN.a(29367), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
        accountLabel.Location = new Point(435, 97);
        accountLabel.Name = STAN.a(571);
        accountLabel.Size = new Size(62, 16);
        accountLabel.TabIndex = 47;
        accountLabel.Text = STAN.a(753);
        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(514, 232);
        Controls.Add(accountLabel);
        Controls.Add(errorLabel);
        Controls.Add(upgradeLink);
        Controls.Add(okButton);
        Controls.Add(helpLink);
        Controls.Add(separator);
        Controls.Add(cancelButton);
        Controls.Add(passwordTextBox);
        Controls.Add(passwordLabel);
        Controls.Add(titleLabel);
        Controls.Add(descriptionLabel);
        Controls.Add(iconPictureBox);
        Font = new Font(STAN.a(29367), 9.75f);
        Margin = new Padding(4);
        Name = STAN.a(546);
        StartPosition = FormStartPosition.Manual;
        Text = STAN.a(761);
        ((ISupportInitialize)iconPictureBox).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
