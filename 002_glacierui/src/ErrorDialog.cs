using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Shows a crash report. OK means the user agrees to send it; Cancel keeps it local.
/// </summary>
public class ErrorDialog : Form
{
    public ErrorDialog(string report)
    {
        TextBox reportBox = new TextBox();
        reportBox.Multiline = true;
        reportBox.ReadOnly = true;
        reportBox.ScrollBars = ScrollBars.Both;
        reportBox.Dock = DockStyle.Fill;
        reportBox.Text = report;

        Button sendButton = new Button();
        sendButton.Text = DialogResult.OK.ToString();
        sendButton.DialogResult = DialogResult.OK;

        Button cancelButton = new Button();
        cancelButton.Text = DialogResult.Cancel.ToString();
        cancelButton.DialogResult = DialogResult.Cancel;

        FlowLayoutPanel buttons = new FlowLayoutPanel();
        buttons.FlowDirection = FlowDirection.RightToLeft;
        buttons.Dock = DockStyle.Bottom;
        buttons.Height = 36;
        buttons.Controls.Add(cancelButton);
        buttons.Controls.Add(sendButton);

        this.Text = ReportStrings.ProductName;
        this.ClientSize = new Size(560, 360);
        this.StartPosition = FormStartPosition.CenterScreen;
        this.AcceptButton = sendButton;
        this.CancelButton = cancelButton;
        this.Controls.Add(reportBox);
        this.Controls.Add(buttons);
    }
}
