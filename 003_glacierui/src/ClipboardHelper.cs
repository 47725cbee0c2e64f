/*
 * Copies text to the Windows clipboard; if that throws, shows a message naming the process from
 * EnvironmentCheck.ad, or a fallback name when none.
 */
using System.Windows.Forms;
using System.Diagnostics;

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
			Process process = EnvironmentCheck.ad();
			string processName = process != null ? process.ProcessName : StringTable.a(41479);
			MessageBox.Show(StringTable.a(41527) + processName);
		}
	}
}
