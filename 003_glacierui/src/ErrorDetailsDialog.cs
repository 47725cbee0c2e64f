using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Explains an error: a heading, a summary, the service's own text and what to do about it.
/// </summary>
public class ErrorDetailsDialog : Form
{
	private readonly Label headingLabel = new Label();

	private readonly Label summaryLabel = new Label();

	private readonly TextBox detailsBox = new TextBox();

	private readonly Label adviceLabel = new Label();

	public ErrorDetailsDialog()
	{
		headingLabel.Dock = DockStyle.Top;
		headingLabel.Font = new Font(Font, FontStyle.Bold);
		headingLabel.Height = 28;
		summaryLabel.Dock = DockStyle.Top;
		summaryLabel.Height = 40;
		detailsBox.Dock = DockStyle.Fill;
		detailsBox.Multiline = true;
		detailsBox.ReadOnly = true;
		detailsBox.ScrollBars = ScrollBars.Vertical;
		adviceLabel.Dock = DockStyle.Bottom;
		adviceLabel.Height = 40;
		Button okButton = new Button();
		okButton.Text = DialogResult.OK.ToString();
		okButton.DialogResult = DialogResult.OK;
		okButton.Dock = DockStyle.Bottom;
		Controls.Add(detailsBox);
		Controls.Add(summaryLabel);
		Controls.Add(headingLabel);
		Controls.Add(adviceLabel);
		Controls.Add(okButton);
		AcceptButton = okButton;
		ClientSize = new Size(480, 320);
		StartPosition = FormStartPosition.CenterParent;
	}

	public string Title { get { return Text; } set { Text = value; } }

	public string Heading { get { return headingLabel.Text; } set { headingLabel.Text = value; } }

	public string Summary { get { return summaryLabel.Text; } set { summaryLabel.Text = value; } }

	public string Details { get { return detailsBox.Text; } set { detailsBox.Text = value; } }

	public string Advice { get { return adviceLabel.Text; } set { adviceLabel.Text = value; } }
}
