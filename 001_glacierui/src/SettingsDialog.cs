/*
 * A choice dialog shows a read-only path and three options, and the caller reads SelectedChoice,
 * RememberChecked and InputText afterwards. The second and third option buttons pick a policy and
 * close at once, while the first swaps itself for an input row whose OK button picks RetryOnce.
 * The closing handler blocks every close except the ones made through SelectAndClose.
 */
using System;
using System.Windows.Forms;
using glacier_ui.Properties;

public partial class SettingsDialog : PersistentForm
{
	public bool RememberChecked
	{
		get
		{
			return this.rememberCheckBox.Checked;
		}
	}

	public string InputText
	{
		get
		{
			return this.inputTextBox.Text;
		}
		set
		{
			this.inputTextBox.Text = value;
		}
	}

	public SettingsDialog(string path) : base(new System.Drawing.Size(670, 375))
	{
		this.InitializeComponent();
		this.AttachEventHandlers();
		this.pathTextBox.Text = path;
		base.RestoreSizeAndPosition();
	}

	private void AttachEventHandlers()
	{
		this.helpLink.Click += delegate(object sender, EventArgs e)
		{
			HelpLauncher.ShowHelpTopic(UiText.x);
		};
		this.FormClosing += new FormClosingEventHandler(this.SettingsDialog_FormClosing);
		this.showInputButton.Click += new EventHandler(this.showInputButton_Click);
		this.okButton.Click += new EventHandler(this.okButton_Click);
		this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
		this.inputTextBox.TextChanged += new EventHandler(this.inputTextBox_TextChanged);
		this.inputTextBox.KeyUp += new KeyEventHandler(this.inputTextBox_KeyUp);
		this.secondOptionButton.Click += new EventHandler(this.secondOptionButton_Click);
		this.thirdOptionButton.Click += new EventHandler(this.thirdOptionButton_Click);
	}

	private void ShowInput(bool show)
	{
		this.showInputButton.Visible = !show;
		this.inputLabel.Visible = show;
		this.inputTextBox.Visible = show;
		// With the designer values, the label's right edge is 84, so the box starts at 94 and is
		// 456 - 94 - 10 = 352 wide.
		this.inputTextBox.Left = this.inputLabel.Right + 10;
		this.inputTextBox.Width = this.okButton.Left - this.inputTextBox.Left - 10;
		this.okButton.Visible = show;
		this.cancelButton.Visible = show;
		if (show)
		{
			this.inputTextBox.Focus();
		}
		// OK stays disabled while the input is empty, including right after the row appears.
		this.UpdateOkButton();
	}

	private void UpdateOkButton()
	{
		this.okButton.Enabled = !string.IsNullOrEmpty(this.InputText);
	}

	private void SelectAndClose(RetryPolicy choice)
	{
		this.SelectedChoice = choice;
		// This flag must be set before Close, because the FormClosing handler cancels any close
		// while it is false.
		this.closeAllowed = true;
		base.Close();
	}
}
