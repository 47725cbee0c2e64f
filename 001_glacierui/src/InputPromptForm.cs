/*
 * Shows a prompt with one text box and returns what the user typed. The constructor builds the
 * controls and then attaches the handlers. OK and Cancel each set DialogResult before closing, and
 * pressing Enter in the box clicks OK. A caller checks DialogResult and then reads EnteredText.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using glacier_ui.Properties;

using STAN = StringTable;

public class InputPromptForm : PersistentForm
{
    private IContainer components;
    private PictureBox iconPictureBox;
    private Label descriptionLabel;
    private Label titleLabel;
    private Label inputLabel;
    private TextBox inputTextBox;
    private Button okButton;
    private Button cancelButton;
    private BorderedUserControl separator;
    private HoverLinkLabel helpLink;
    private Label hintLabel;

    public InputPromptForm() : base(new Size(520, 265))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        // Runs after InitializeComponent because the handlers attach to controls that method
        // creates; before it, those fields are still null.
        wireup();
        inputTextBox.Focus();
    }

    private void wireup()
    {
        inputTextBox.KeyUp += new KeyEventHandler(this.OnInputKeyUp);
        okButton.Click += new EventHandler(this.OnOkClick);
        cancelButton.Click += new EventHandler(this.OnCancelClick);
        helpLink.Click += (sender, e) => HelpLauncher.ShowHelpTopic(UiText.az);
    }

    public string EnteredText => inputTextBox.Text;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void OnInputKeyUp(object aat, KeyEventArgs aau)
    {
        // Runs on key release, and PerformClick goes through OnOkClick, so Enter closes the form
        // with DialogResult.OK.
        if (Keys.Return == aau.KeyCode)
            okButton.PerformClick();
    }

    private void OnOkClick(object aav, EventArgs aaw)
    {
        DialogResult = DialogResult.OK;
        Close();
    }

    private void OnCancelClick(object aax, EventArgs aay)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void InitializeComponent()
    {
        iconPictureBox = new PictureBox();
        descriptionLabel = new Label();
        titleLabel = new Label();
        inputLabel = new Label();
        inputTextBox = new TextBox();
        okButton = new Button();
        cancelButton = new Button();
        separator = new BorderedUserControl();
        helpLink = new HoverLinkLabel();
        hintLabel = new Label();

        ((ISupportInitialize)iconPictureBox).BeginInit();
        SuspendLayout();

        iconPictureBox.Image = Resources.Image051;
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
        descriptionLabel.Size = new Size(368, 16);
        descriptionLabel.TabIndex = 4;
        descriptionLabel.Text = STAN.a(271);

        titleLabel.AutoSize = true;
        titleLabel.Font = new Font(STAN.a(29367), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
        titleLabel.Location = new Point(79, 15);
        titleLabel.Margin = new Padding(4, 0, 4, 0);
        titleLabel.Name = STAN.a(29398);
        titleLabel.Size = new Size(73, 16);
        titleLabel.TabIndex = 14;
        titleLabel.Text = STAN.a(182);

        inputLabel.AutoSize = true;
        inputLabel.Location = new Point(13, 97);
        inputLabel.Name = STAN.a(7401);
        inputLabel.Size = new Size(83, 16);
        inputLabel.TabIndex = 20;
        inputLabel.Text = STAN.a(319);

        inputTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
        inputTextBox.Location = new Point(34, 123);
        inputTextBox.Name = STAN.a(130);
        inputTextBox.Size = new Size(459, 22);
        inputTextBox.TabIndex = 0;

        okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        okButton.Image = Resources.Image074;
        okButton.ImageAlign = ContentAlignment.MiddleRight;
        okButton.Location = new Point(258, 178);
        okButton.Margin = new Padding(4);
        okButton.Name = STAN.a(137);
        okButton.Size = new Size(125, 36);
        okButton.TabIndex = 1;
        okButton.Text = STAN.a(152);
        okButton.TextAlign = ContentAlignment.MiddleLeft;
        okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        okButton.UseVisualStyleBackColor = true;

        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Image = Resources.Image018;
        cancelButton.Location = new Point(391, 178);
        cancelButton.Margin = new Padding(4);
        cancelButton.Name = STAN.a(28898);
        cancelButton.Size = new Size(100, 36);
        cancelButton.TabIndex = 2;
        cancelButton.Text = STAN.a(28883);
        cancelButton.TextAlign = ContentAlignment.MiddleRight;
        cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        cancelButton.UseVisualStyleBackColor = true;

        separator.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
        separator.Location = new Point(16, 81);
        separator.Name = STAN.a(32673);
        separator.Size = new Size(477, 2);
        separator.TabIndex = 42;
        separator.TabStop = false;

        helpLink.Anchor = AnchorStyles.Right | AnchorStyles.Top;
        helpLink.AutoSize = true;
        helpLink.Location = new Point(418, 9);
        helpLink.Name = STAN.a(25675);
        helpLink.RightToLeft = RightToLeft.No;
        helpLink.Size = new Size(73, 16);
        helpLink.TabIndex = 43;
        helpLink.TabStop = true;
        helpLink.Text = STAN.a(25952);

        hintLabel.AutoSize = true;
        hintLabel.ForeColor = SystemColors.ControlDarkDark;
        hintLabel.Location = new Point(31, 148);
        hintLabel.Name = STAN.a(28910);
        hintLabel.Size = new Size(417, 16);
        hintLabel.TabIndex = 44;
        hintLabel.Text = STAN.a(497);

        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(504, 227);
        Controls.Add(hintLabel);
        Controls.Add(helpLink);
        Controls.Add(separator);
        Controls.Add(okButton);
        Controls.Add(cancelButton);
        Controls.Add(inputTextBox);
        Controls.Add(inputLabel);
        Controls.Add(titleLabel);
        Controls.Add(descriptionLabel);
        Controls.Add(iconPictureBox);
        Font = new Font(STAN.a(29367), 9.75f);
        Margin = new Padding(4);
        Name = STAN.a(342);
        StartPosition = FormStartPosition.Manual;
        Text = STAN.a(161);
        ((ISupportInitialize)iconPictureBox).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
