/*
 * Shows a modal warning box for a download job, built from table lines around the job's status,
 * file name and error message. Afterwards, if a status label is given, it also writes a one-line
 * summary of the file name and error to that label.
 */
using System.Text;

public static class StatusReport {
    public static void ShowStatusReport(DownloadJob job, System.Windows.Forms.ToolStripStatusLabel statusLabel) {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.AppendLine(StringTable.Get(20301));
        stringBuilder.AppendLine(StringTable.Get(20145));
        stringBuilder.AppendLine(job.Status);
        stringBuilder.AppendLine(StringTable.Get(20145));
        stringBuilder.AppendLine();
        stringBuilder.AppendLine(StringTable.Get(20216));
        stringBuilder.AppendLine(StringTable.Get(20145));
        stringBuilder.AppendFormat(StringTable.Get(20169), job.FileName, job.ErrorMessage);
        stringBuilder.AppendLine(StringTable.Get(20145));
        stringBuilder.AppendLine();
        stringBuilder.AppendLine(StringTable.Get(20180));
        // MessageBox.Show blocks until the user closes the box, so the status label is updated
        // only after that.
        System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(stringBuilder.ToString(), UiText.Title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
        if (statusLabel == null)
            return;
        statusLabel.Text = string.Format(StringTable.Get(20042), job.FileName, job.ErrorMessage);
    }
}
