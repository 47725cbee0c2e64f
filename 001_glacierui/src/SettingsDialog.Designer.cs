using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using glacier_ui.Properties;

public partial class SettingsDialog
{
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
		this.showInputButton = new Button();
		this.secondOptionButton = new Button();
		this.thirdOptionButton = new Button();
		this.pathTextBox = new TextBox();
		this.rememberCheckBox = new CheckBox();
		this.separator = new BorderedUserControl();
		this.titleLabel = new Label();
		this.descriptionLabel = new Label();
		this.iconPictureBox = new PictureBox();
		this.helpLink = new HoverLinkLabel();
		this.promptLabel = new Label();
		this.inputLabel = new Label();
		this.inputTextBox = new TextBox();
		this.okButton = new Button();
		this.cancelButton = new Button();
		((ISupportInitialize)this.iconPictureBox).BeginInit();
		this.SuspendLayout();
		this.showInputButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.showInputButton.Image = Resources.Image040;
		this.showInputButton.ImageAlign = ContentAlignment.MiddleRight;
		this.showInputButton.Location = new Point(13, 200);
		this.showInputButton.Margin = new Padding(4);
		this.showInputButton.Name = StringTable.a(1871);
		this.showInputButton.Size = new Size(629, 36);
		this.showInputButton.TabIndex = 2;
		this.showInputButton.Text = StringTable.a(1698);
		this.showInputButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.showInputButton.UseVisualStyleBackColor = true;
		this.secondOptionButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.secondOptionButton.Image = Resources.Image036;
		this.secondOptionButton.ImageAlign = ContentAlignment.MiddleRight;
		this.secondOptionButton.Location = new Point(13, 244);
		this.secondOptionButton.Margin = new Padding(4);
		this.secondOptionButton.Name = StringTable.a(2027);
		this.secondOptionButton.Size = new Size(630, 36);
		this.secondOptionButton.TabIndex = 4;
		this.secondOptionButton.Text = StringTable.a(1903);
		this.secondOptionButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.secondOptionButton.UseVisualStyleBackColor = true;
		this.thirdOptionButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.thirdOptionButton.Image = Resources.Image018;
		this.thirdOptionButton.ImageAlign = ContentAlignment.MiddleRight;
		this.thirdOptionButton.Location = new Point(13, 288);
		this.thirdOptionButton.Margin = new Padding(4);
		this.thirdOptionButton.Name = StringTable.a(1791);
		this.thirdOptionButton.Size = new Size(630, 36);
		this.thirdOptionButton.TabIndex = 5;
		this.thirdOptionButton.Text = StringTable.a(1737);
		this.thirdOptionButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.thirdOptionButton.UseVisualStyleBackColor = true;
		this.pathTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		this.pathTextBox.Location = new Point(16, 126);
		this.pathTextBox.Name = StringTable.a(1720);
		this.pathTextBox.ReadOnly = true;
		this.pathTextBox.Size = new Size(627, 22);
		this.pathTextBox.TabIndex = 7;
		this.pathTextBox.Text = StringTable.a(1669);
		this.rememberCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.rememberCheckBox.AutoSize = true;
		this.rememberCheckBox.Location = new Point(16, 163);
		this.rememberCheckBox.Name = StringTable.a(1575);
		this.rememberCheckBox.Size = new Size(312, 20);
		this.rememberCheckBox.TabIndex = 9;
		this.rememberCheckBox.Text = StringTable.a(1591);
		this.rememberCheckBox.UseVisualStyleBackColor = true;
		this.separator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		this.separator.Location = new Point(16, 81);
		this.separator.Name = StringTable.a(32673);
		this.separator.Size = new Size(620, 10);
		this.separator.TabIndex = 48;
		this.separator.TabStop = false;
		this.titleLabel.AutoSize = true;
		this.titleLabel.Font = new Font(StringTable.a(29367), 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
		this.titleLabel.Location = new Point(79, 15);
		this.titleLabel.Margin = new Padding(4, 0, 4, 0);
		this.titleLabel.Name = StringTable.a(25563);
		this.titleLabel.Size = new Size(221, 16);
		this.titleLabel.TabIndex = 47;
		this.titleLabel.Text = StringTable.a(2008);
		this.descriptionLabel.AutoSize = true;
		this.descriptionLabel.Location = new Point(79, 47);
		this.descriptionLabel.Margin = new Padding(4, 0, 4, 0);
		this.descriptionLabel.Name = StringTable.a(25407);
		this.descriptionLabel.Size = new Size(350, 16);
		this.descriptionLabel.TabIndex = 46;
		this.descriptionLabel.Text = StringTable.a(1639);
		this.iconPictureBox.Image = Resources.Image023;
		this.iconPictureBox.Location = new Point(16, 15);
		this.iconPictureBox.Margin = new Padding(4);
		this.iconPictureBox.Name = StringTable.a(29189);
		this.iconPictureBox.Size = new Size(48, 48);
		this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
		this.iconPictureBox.TabIndex = 45;
		this.iconPictureBox.TabStop = false;
		this.helpLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.helpLink.AutoSize = true;
		this.helpLink.Location = new Point(569, 9);
		this.helpLink.Name = StringTable.a(25675);
		this.helpLink.RightToLeft = RightToLeft.No;
		this.helpLink.Size = new Size(73, 16);
		this.helpLink.TabIndex = 44;
		this.helpLink.TabStop = true;
		this.helpLink.Text = StringTable.a(25952);
		this.promptLabel.AutoSize = true;
		this.promptLabel.Location = new Point(13, 97);
		this.promptLabel.Name = StringTable.a(28827);
		this.promptLabel.Size = new Size(221, 16);
		this.promptLabel.TabIndex = 49;
		this.promptLabel.Text = StringTable.a(1850);
		this.inputLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.inputLabel.AutoSize = true;
		this.inputLabel.Location = new Point(13, 210);
		this.inputLabel.Name = StringTable.a(1821);
		this.inputLabel.Size = new Size(71, 16);
		this.inputLabel.TabIndex = 50;
		this.inputLabel.Text = StringTable.a(1680);
		this.inputLabel.Visible = false;
		this.inputTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.inputTextBox.Location = new Point(116, 207);
		this.inputTextBox.Name = StringTable.a(1694);
		this.inputTextBox.Size = new Size(334, 22);
		this.inputTextBox.TabIndex = 51;
		this.inputTextBox.Visible = false;
		this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.okButton.Image = Resources.Image074;
		this.okButton.Location = new Point(456, 200);
		this.okButton.Name = StringTable.a(1947);
		this.okButton.Size = new Size(90, 36);
		this.okButton.TabIndex = 52;
		this.okButton.Text = StringTable.a(29395);
		this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.okButton.UseVisualStyleBackColor = true;
		this.okButton.Visible = false;
		this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.cancelButton.Image = Resources.Image018;
		this.cancelButton.Location = new Point(552, 200);
		this.cancelButton.Name = StringTable.a(1771);
		this.cancelButton.Size = new Size(90, 36);
		this.cancelButton.TabIndex = 53;
		this.cancelButton.Text = StringTable.a(28883);
		this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.cancelButton.UseVisualStyleBackColor = true;
		this.cancelButton.Visible = false;
		this.AutoScaleDimensions = new SizeF(8f, 16f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(654, 337);
		this.Controls.Add(this.cancelButton);
		this.Controls.Add(this.okButton);
		this.Controls.Add(this.inputTextBox);
		this.Controls.Add(this.inputLabel);
		this.Controls.Add(this.promptLabel);
		this.Controls.Add(this.separator);
		this.Controls.Add(this.titleLabel);
		this.Controls.Add(this.descriptionLabel);
		this.Controls.Add(this.iconPictureBox);
		this.Controls.Add(this.helpLink);
		this.Controls.Add(this.rememberCheckBox);
		this.Controls.Add(this.pathTextBox);
		this.Controls.Add(this.thirdOptionButton);
		this.Controls.Add(this.secondOptionButton);
		this.Controls.Add(this.showInputButton);
		this.Font = new Font(StringTable.a(29367), 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
		this.Margin = new Padding(4);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringTable.a(2041);
		this.StartPosition = FormStartPosition.Manual;
		this.Text = StringTable.a(2008);
		((ISupportInitialize)this.iconPictureBox).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private void SettingsDialog_FormClosing(object sender, FormClosingEventArgs e)
	{
		e.Cancel = !this.closeAllowed;
	}

	private void showInputButton_Click(object sender, EventArgs e)
	{
		this.ShowInput(true);
	}

	private void okButton_Click(object sender, EventArgs e)
	{
		this.SelectAndClose(RetryPolicy.RetryOnce);
	}

	private void cancelButton_Click(object sender, EventArgs e)
	{
		this.ShowInput(false);
	}

	private void inputTextBox_TextChanged(object sender, EventArgs e)
	{
		this.UpdateOkButton();
	}

	private void inputTextBox_KeyUp(object sender, KeyEventArgs e)
	{
		if (Keys.Return == e.KeyCode)
		{
			this.okButton.PerformClick();
		}
	}

	private void secondOptionButton_Click(object sender, EventArgs e)
	{
		this.SelectAndClose(RetryPolicy.RetryTwice);
	}

	private void thirdOptionButton_Click(object sender, EventArgs e)
	{
		this.SelectAndClose(RetryPolicy.RetryIndefinitely);
	}

	public RetryPolicy SelectedChoice;

	private bool closeAllowed;

	private IContainer components;

	private Button showInputButton;

	private Button secondOptionButton;

	private Button thirdOptionButton;

	private TextBox pathTextBox;

	private CheckBox rememberCheckBox;

	private BorderedUserControl separator;

	private Label titleLabel;

	private Label descriptionLabel;

	private PictureBox iconPictureBox;

	private HoverLinkLabel helpLink;

	private Label promptLabel;

	private Label inputLabel;

	private TextBox inputTextBox;

	private Button okButton;

	private Button cancelButton;
}
