/*
 * Checks whether the process runs in the Administrators role. If it does not, starts a new copy of
 * the same executable with a verb taken from the string table. A Win32Exception from that start is
 * shown as a message. The current process is left running.
 */
using System.Security.Principal;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

public static class ElevationHelper
{
	public static bool IsAdministrator
	{
		get
		{
			WindowsPrincipal windowsPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
			return windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
		}
	}

	public static void RestartAsAdministrator()
	{
		if (IsAdministrator)
		{
			return;
		}
		ProcessStartInfo processStartInfo = new ProcessStartInfo(Application.ExecutablePath);
		processStartInfo.Verb = StringTable.a(41598);
		try
		{
			Process.Start(processStartInfo);
		}
		catch (Win32Exception)
		{
			MessageBox.Show(string.Format(StringTable.a(41584), MessageTexts.edition), MessageTexts.ChannelSuffix, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
	}
}
