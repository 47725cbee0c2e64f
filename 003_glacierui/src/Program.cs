/*
 * Handles a few command-line verbs or else shows the main window, with an assembly resolve handler
 * attached by the static constructor first. Main registers crash handlers and then checks the
 * first argument against three string-table entries. A match sends an activation ping, writes the
 * install id to a file, or resets stored secrets, and the program exits. Otherwise startup depends
 * on Launcher.a.
 */
using System;
using System.Windows.Forms;
using System.IO;


internal static class Program
{
    /// <summary>
    /// A static constructor runs before Main, so the handler is attached before Main's code runs.
    /// </summary>
    static Program()
    {
        ResourceAssemblyResolver.AttachResolveHandler();
    }

    [STAThread]
    private static void Main(string[] args)
    {
        try
        {
            CrashReporter.RegisterHandlers();
            // True means a verb was handled, so the window never opens.
            bool RunArgument = ProcessCommands(args);
            if (RunArgument)
            {
                return;
            }

            if (!Launcher.a())
            {
                Launcher.b();
                return;
            }

            Log.ErrorLog.m(StringTable.a(18732), MessageTexts.ChannelSuffix);

            Application.EnableVisualStyles();
            Application.Run(new MainForm());
            // Application.Run blocks until the main form closes, so this runs only afterwards.
            Launcher.c();
        }
        catch (Exception ex)
        {
            // Exceptions from every step, including verbs and the message loop, end up here.
            CrashReporter.LogException(ex);
        }

    }
    private static bool ProcessCommands(string[] a)
    {
        // Null or empty arguments mean normal startup.
        if (a == null || a.Length <= 0)
        {
            return false;
        }

        if (StringTable.a(18891) == a[0])
        {
            LogoutFromCommandLine();
            return true;
        }
        if (StringTable.a(18880) == a[0])
        {
            _Writer(a[1]);
            return true;
        }
        if (StringTable.a(18939) == a[0])
        {
            ActivationResponse.ResetSecrets();
            return true;
        }

        return false;
    }
    private static void LogoutFromCommandLine()
    {
        ActivationClient.d(new ActivationResponse(ActivationResponse.ActivationMode.Ping, null));
    }
    private static void _Writer(string a)
    {
        File.WriteAllText(a, ActivationResponse.InstallId);
    }
}
