/*
 * Copies text to the Windows clipboard and shows a message box instead of throwing when the copy
 * fails.
 */
using System.Windows.Forms;

public static class ClipboardHelper
{
    // The name another part calls it by.
    public static void CopyText(string text) { CopyToClipboard(text); }

    public static void CopyToClipboard(string text)
    {
        try
        {
            Clipboard.SetText(text);
        }
        catch
        {
            // Any exception from SetText lands here. The process name goes into the message, or
            // "Unknown" when no process is returned.
            System.Diagnostics.Process currentProcess = EnvironmentInfo.CurrentProcess();
            string name = (currentProcess != null ? currentProcess.ProcessName : "Unknown");
            MessageBox.Show("Unable to copy text to clipboard.  Please ensure no applications have locked the clipboard (usually " + name);
        }
    }
}
