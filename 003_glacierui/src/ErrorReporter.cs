/*
 * Shows a warning box built from a failed RequestTask's status, label and target, each between
 * separator lines. It also writes the label and target into an optional status bar label.
 */
using System.Text;
using System.Windows.Forms;

public static class ErrorReporter
{
	public static void ShowErrorReport(RequestTask task, ToolStripStatusLabel statusLabel)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(StringTable.a(41943));
		stringBuilder.AppendLine(StringTable.a(41963));
		stringBuilder.AppendLine(task.Status);
		stringBuilder.AppendLine(StringTable.a(41963));
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(StringTable.a(41010));
		stringBuilder.AppendLine(StringTable.a(41963));
		// The format entry takes two arguments, the request label then the target, and adds no
		// line break itself.
		stringBuilder.AppendFormat(StringTable.a(28165), task.RequestLabel, task.RequestTarget);
		stringBuilder.AppendLine(StringTable.a(41963));
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(StringTable.a(41900));
		MessageBox.Show(stringBuilder.ToString(), MessageTexts.ChannelSuffix, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		// A null label is allowed, and then only the message box is shown.
		if (statusLabel != null)
		{
			statusLabel.Text = string.Format(StringTable.a(40993), task.RequestLabel, task.RequestTarget);
		}
	}
}
