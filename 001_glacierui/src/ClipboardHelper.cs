using System.Windows.Forms;

public static class ClipboardHelper
{
    public static void CopyToClipboard(string text)
    {
        try
        {
            Clipboard.SetText(text);
        }
        catch
        {
            // Any failure to set the clipboard is shown in a message box and never thrown.
            System.Diagnostics.Process currentProcess = EnvironmentInfo.CurrentProcess();
            string name = (currentProcess != null ? currentProcess.ProcessName : "Unknown");
            MessageBox.Show("Unable to copy text to clipboard.  Please ensure no applications have locked the clipboard (usually " + name);
        }
    }
}
