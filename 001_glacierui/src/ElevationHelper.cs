using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Principal;

public static class ElevationHelper
{
    /// <summary>
    /// Determines if the current process is running with Administrator credentials.
    /// </summary>
    public static bool IsAdministrator
    {
        get
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }

    /// <summary>
    /// Starts a new instance of the application with Administrator privileges. The current instance
    /// does not terminate.
    /// </summary>
    public static void RestartAsAdmin()
    {
        // When already elevated, no second instance is started.
        if (IsAdministrator) { return; }

        // The "runas" verb asks Windows to start the executable with elevated rights.
        ProcessStartInfo proc = new ProcessStartInfo(System.Windows.Forms.Application.ExecutablePath);
        proc.Verb = "runas";

        try
        {
            Process.Start(proc);
        }
        catch (System.ComponentModel.Win32Exception)
        {
            // Declining the elevation prompt also lands here. Only a message is shown, and nothing
            // is rethrown.
            MessageBox.Show(string.Format("{0} was unable to start with Administrator credentials. Some features may not work as expected.", UiText.ProductName), UiText.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
