/*
 * Dialog that collects one line of text, exposed through InputText once it closes with OK or
 * Cancel. The constructor builds the controls, restores saved size and position, then wires
 * handlers. Pressing Return in the text box clicks OK, and the help link calls HelpLauncher.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using glacier_ui.Properties;

public class InputDialog : BaseForm
{
    private IContainer components;
    private PictureBox iconPictureBox;
    private Label descriptionLabel;
    private Label titleLabel;
    private Label inputLabel;
    private TextBox inputTextBox;
    private Button okButton;
    private Button cancelButton;
    private SeparatorLine separatorLine;
    private HoverLinkLabel helpLinkLabel;
    private Label hintLabel;

    public string InputText
    {
        get { return inputTextBox.Text; }
    }

    /// <summary>
    /// Passes a default size of 520 by 265 to the base form.
    /// </summary>
    public InputDialog() : base(new Size(0x208, 0x109))
    {
        this.InitializeComponent();
        // Runs after InitializeComponent, so the designer's ClientSize cannot overwrite the
        // restored size.
        base.RestoreSizeAndPosition();
        this.WireEvents();
        this.inputTextBox.Focus();
    }

    private void WireEvents()
    {
        this.inputTextBox.KeyUp += this.InputTextBox_KeyUp;
        this.okButton.Click += this.OkButton_Click;
        this.cancelButton.Click += this.CancelButton_Click;
        this.helpLinkLabel.Click += delegate
        {
            HelpLauncher.a(ReportTexts.Logout);
        };
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.iconPictureBox = new PictureBox();
        this.descriptionLabel = new Label();
        this.titleLabel = new Label();
        this.inputLabel = new Label();
        this.inputTextBox = new TextBox();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.separatorLine = new SeparatorLine();
        this.helpLinkLabel = new HoverLinkLabel();
        this.hintLabel = new Label();
        ((ISupportInitialize)(this.iconPictureBox)).BeginInit();
        this.SuspendLayout();
        this.iconPictureBox.Image = Resources.BitmapResource51;
        this.iconPictureBox.Location = new Point(0x10, 0x0f);
        this.iconPictureBox.Margin = new Padding(4);
        this.iconPictureBox.Name = StringResources.GetString(0x62CF);
        this.iconPictureBox.Size = new Size(0x30, 0x30);
        this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        this.iconPictureBox.TabIndex = 0;
        this.iconPictureBox.TabStop = false;
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new Point(0x4f, 0x2f);
        this.descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = StringResources.GetString(0x63EF);
        this.descriptionLabel.Size = new Size(0x170, 0x10);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = StringResources.GetString(0x6A0F);
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new Font(StringResources.GetString(0x629D), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
        this.titleLabel.Location = new Point(0x4f, 0x0f);
        this.titleLabel.Margin = new Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringResources.GetString(0x61C0);
        this.titleLabel.Size = new Size(0x49, 0x10);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringResources.GetString(0x6A3B);
        this.inputLabel.AutoSize = true;
        this.inputLabel.Location = new Point(13, 0x61);
        this.inputLabel.Name = StringResources.GetString(0x6A2F);
        this.inputLabel.Size = new Size(0x53, 0x10);
        this.inputLabel.TabIndex = 20;
        this.inputLabel.Text = StringResources.GetString(0x6A1F);
        this.inputTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.inputTextBox.Location = new Point(0x22, 0x7b);
        this.inputTextBox.Name = StringResources.GetString(0x6A36);
        this.inputTextBox.Size = new Size(0x1cb, 0x16);
        this.inputTextBox.TabIndex = 0;
        this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.okButton.Image = Resources.BitmapResource74;
        this.okButton.ImageAlign = ContentAlignment.MiddleRight;
        this.okButton.Location = new Point(0x102, 0xb2);
        this.okButton.Margin = new Padding(4);
        this.okButton.Name = StringResources.GetString(0x6A48);
        this.okButton.Size = new Size(0x7d, 0x24);
        this.okButton.TabIndex = 1;
        this.okButton.Text = StringResources.GetString(0x6BB9);
        this.okButton.TextAlign = ContentAlignment.MiddleLeft;
        this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Image = Resources.BitmapResource18;
        this.cancelButton.Location = new Point(0x187, 0xb2);
        this.cancelButton.Margin = new Padding(4);
        this.cancelButton.Name = StringResources.GetString(0x61DC);
        this.cancelButton.Size = new Size(0x64, 0x24);
        this.cancelButton.TabIndex = 2;
        this.cancelButton.Text = StringResources.GetString(0x6302);
        this.cancelButton.TextAlign = ContentAlignment.MiddleRight;
        this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        this.separatorLine.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.separatorLine.Location = new Point(0x10, 0x51);
        this.separatorLine.Name = StringResources.GetString(0x6141);
        this.separatorLine.Size = new Size(0x1dd, 2);
        this.separatorLine.TabIndex = 0x2a;
        this.separatorLine.TabStop = false;
        this.helpLinkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.helpLinkLabel.AutoSize = true;
        this.helpLinkLabel.Location = new Point(418, 9);
        this.helpLinkLabel.Name = StringResources.GetString(0x6522);
        this.helpLinkLabel.RightToLeft = RightToLeft.No;
        this.helpLinkLabel.Size = new Size(0x49, 0x10);
        this.helpLinkLabel.TabIndex = 0x2b;
        this.helpLinkLabel.TabStop = true;
        this.helpLinkLabel.Text = StringResources.GetString(0x65CB);
        this.hintLabel.AutoSize = true;
        this.hintLabel.ForeColor = SystemColors.ControlDarkDark;
        this.hintLabel.Location = new Point(0x1f, 0x94);
        this.hintLabel.Name = StringResources.GetString(0x62B2);
        this.hintLabel.Size = new Size(0x1a1, 0x10);
        this.hintLabel.TabIndex = 0x2c;
        this.hintLabel.Text = StringResources.GetString(0x6BAE);
        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        base.ClientSize = new Size(0x1f8, 0xe3);
        this.Controls.Add(this.hintLabel);
        this.Controls.Add(this.helpLinkLabel);
        this.Controls.Add(this.separatorLine);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.inputTextBox);
        this.Controls.Add(this.inputLabel);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.iconPictureBox);
        this.Font = new Font(StringResources.GetString(0x629D), 9.75f);
        this.Margin = new Padding(4);
        this.Name = StringResources.GetString(0x6AD6);
        base.StartPosition = FormStartPosition.Manual;
        this.Text = StringResources.GetString(0x6AC7);
        ((ISupportInitialize)(this.iconPictureBox)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void InputTextBox_KeyUp(object sender, KeyEventArgs e)
    {
        // Return goes through OK's click, so Enter and the button both close with DialogResult.OK.
        if (Keys.Return == e.KeyCode)
        {
            this.okButton.PerformClick();
        }
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
        base.DialogResult = DialogResult.OK;
        base.Close();
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
        base.DialogResult = DialogResult.Cancel;
        base.Close();
    }
}
