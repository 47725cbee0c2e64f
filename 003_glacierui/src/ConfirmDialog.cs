using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Asks before a list of more than 100,000 tasks is shown. Yes goes on, No cancels; the
/// don't-ask box is read by the caller.
/// </summary>
public class ConfirmDialog : Form
{
	private readonly CheckBox dontAskCheckBox = new CheckBox();

	public ConfirmDialog()
	{
		Label messageLabel = new Label();
		messageLabel.Text = "The list holds more than 100,000 tasks and can take long to show. Show it?";
		messageLabel.Dock = DockStyle.Fill;
		dontAskCheckBox.Text = "Don't ask again";
		dontAskCheckBox.Dock = DockStyle.Bottom;
		Button yesButton = new Button();
		yesButton.Text = DialogResult.Yes.ToString();
		yesButton.DialogResult = DialogResult.Yes;
		yesButton.Dock = DockStyle.Bottom;
		Button noButton = new Button();
		noButton.Text = DialogResult.No.ToString();
		noButton.DialogResult = DialogResult.No;
		noButton.Dock = DockStyle.Bottom;
		Controls.Add(messageLabel);
		Controls.Add(dontAskCheckBox);
		Controls.Add(yesButton);
		Controls.Add(noButton);
		AcceptButton = yesButton;
		CancelButton = noButton;
		ClientSize = new Size(360, 150);
		StartPosition = FormStartPosition.CenterParent;
	}

	public bool DontAskAgain { get { return dontAskCheckBox.Checked; } set { dontAskCheckBox.Checked = value; } }
}
