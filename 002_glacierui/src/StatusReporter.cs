/*
 * Shows an AppInfo's status and connection failure details in a warning message box. When a label
 * is given, it also puts a one-line failure summary there.
 */
using System;
using System.Text;
using System.Windows.Forms;

public static class StatusReporter
{
    public static void BuildStatusReport(AppInfo bgNode, ToolStripStatusLabel toolStripStatusLabel1)
    {
        #region Text Construction
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(StringTable2.a(24268));
        sb.AppendLine("-----------------------");
        sb.AppendLine(bgNode.Status);
        sb.AppendLine("-----------------------");
        sb.AppendLine();
        sb.AppendLine(StringTable2.a(24283));
        sb.AppendLine("-----------------------");
        // The same bg_ and bh_ values are repeated in the status label text below.
        sb.AppendFormat("Connection Name: {0}, Error Code: {1}", bgNode.bg_, bgNode.bh_);
        sb.AppendLine("-----------------------");
        sb.AppendLine();
        sb.AppendLine(StringTable2.a(24082));
        #endregion

        #region Status Label and Window
        MessageBox.Show(sb.ToString(), ReportStrings.DebugInfo, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        // A null label is accepted. The modal message box has already been shown and closed by
        // this point.
        if (toolStripStatusLabel1 != null)
            toolStripStatusLabel1.Text = String.Format("Connection '{0}' has failed. Error Code: {1}", bgNode.bg_, bgNode.bh_);
        #endregion
    }
}
