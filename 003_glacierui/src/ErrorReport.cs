/*
 * Builds a message from resource strings, the request's status, error code and error text. It
 * shows that message in a modal OK dialog with an exclamation icon. Afterwards it may also write
 * the code and text to a status label.
 */
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;
#region

#endregion

public static class ErrorReport
{
    public static void ShowErrorDialog(ApiRequest data, ToolStripStatusLabel labelStatus)
    {
        var sb = new StringBuilder();
        sb.AppendLine(StringResources.GetString(61152));
        sb.AppendLine(StringResources.GetString(61132));
        sb.AppendLine(data.Status);
        sb.AppendLine(StringResources.GetString(61132));
        sb.AppendLine();
        sb.AppendLine(StringResources.GetString(61045));
        sb.AppendLine(StringResources.GetString(61132));
        sb.AppendFormat(StringResources.GetString(8957), data.ErrorCode, data.ErrorText);
        sb.AppendLine(StringResources.GetString(61132));
        sb.AppendLine();
        sb.AppendLine(StringResources.GetString(61028));
        var result = MessageBox.Show(sb.ToString(), ReportTexts.Banner, MessageBoxButtons.OK,
            MessageBoxIcon.Exclamation);
        // A null label is accepted, and in that case only the dialog is shown.
        if (labelStatus != null)
        {
            labelStatus.Text = string.Format(StringResources.GetString(61426), data.ErrorCode, data.ErrorText);
        }
    }
}
