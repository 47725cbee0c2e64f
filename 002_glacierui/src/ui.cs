using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Net;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using System.Web;
using System.Management;
using Ionic.Zip;
using Jayrock.Json.Converters;
using System.Security.Cryptography;

public class CrashReporter
{
    public static string LogDirectory
    {
        get
        {
            // Reading this property checks for the log folder on every access, so callers get the
            // same path each time.
            string logDirectory = Path.Combine(Diagnostics2.a, StringTable2.a(17147));

            if (!FileHelper.DirectoryExists(logDirectory))
            {
                FileHelper.IsValidDirectoryPath(logDirectory);
            }
            return logDirectory;
        }
    }

    public static string LogFilePath
    {
        get
        {
            DateTime now = DateTime.Now;
            // The file name takes every field down to the millisecond, so two crashes logged in
            // the same second still get separate files.
            return Path.Combine(LogDirectory, string.Format(StringTable2.a(17142), now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, now.Millisecond));
        }
    }

    public static void RegisterHandlers()
    {
        // Application.ThreadException catches errors on the Windows Forms UI thread. The AppDomain
        // handler catches errors on any other thread. Both are needed to cover every unhandled
        // error.
        Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
        AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
    }

    static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
        LogException(e.Exception);
    }

    static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        // ExceptionObject is typed as object, so this cast throws if something other than an
        // Exception was thrown.
        LogException((Exception)e.ExceptionObject);

    }

    public static void LogException(Exception e)
    {
        StringBuilder es = new StringBuilder();
        es.AppendFormat(StringTable2.a(17159), ReportStrings.ProductName, ReportStrings.ProductVersion, ReportStrings.BuildMode);
        es.AppendFormat(StringTable2.a(17174), e.GetType());

        es.AppendFormat(StringTable2.a(17195), e.Message);

        es.AppendFormat(StringTable2.a(17242), e.StackTrace);

        if (e.InnerException != null)
        {
            es.AppendFormat(StringTable2.a(17230), e.InnerException.ToString());
        }

        // The short form is sent to the error logger before the full diagnostic report is added,
        // so the logger gets only the product details, the exception and the inner exception.
        try
        {
            Diagnostics2.ErrorLogger.k(es.ToString());
        }
        catch (Exception cEx)
        {
            EventLogWriter.WriteEvent(cEx.ToString());
        }

        // The diagnostic report is added only after the logger call, so only the file and the
        // window get it.
        es.AppendFormat(StringTable2.a(17271), DiagnosticReport.BuildReport(false));

        // A failure to write the file is caught, so the error window still appears.
        try
        {
            File.WriteAllText(LogFilePath, es.ToString());
        }
        catch (Exception exs)
        {
            EventLogWriter.WriteEvent(exs.ToString());
        }

        // Windows are shown only in an interactive session, so a service or a session without a
        // desktop never blocks waiting on a dialog.
        if (Environment.UserInteractive)
        {
            ShowErrorWindow(es.ToString());
        }
    }

    static void ShowErrorWindow(string es)
    {
        DialogResult result;
        string logText = null;
        try
        {
            ErrorDialog sendError = new ErrorDialog(es.ToString());

            result = sendError.ShowDialog();
        }
        catch
        {
            ClipboardHelper.CopyText(es.ToString());
            logText = glacier_ui.Properties.Resources.ah;
            logText += StringTable2.a(17255);
            logText += string.Format(glacier_ui.Properties.Resources.ag, StringTable2.a(17261));
            logText += StringTable2.a(20260);
            logText += string.Format(glacier_ui.Properties.Resources.ai, ReportStrings.ProductName);
            result = MessageBox.Show(logText, glacier_ui.Properties.Resources.af, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
        }

        if (DialogResult.OK == result)
        {
            new BugReportForm(es.ToString()).Do();
        }
    }
}

public class Setting
{
    public string Name;
    public string Value;
    public bool IsEnabled;

    public Setting(string name, bool val)
    {
        Name = name;
        IsEnabled = val;
    }

    public Setting(string name, string val)
    {
        Name = name;
        Value = val;
    }

}

public static class ProxyProvider
{
    public static IWebProxy GetProxy()
    {
        // 0 means no proxy, 1 means the system proxy with the current user's credentials, and 2
        // means a manual host and port. Any other value is logged and gives no proxy.
        switch (AppSettings.gd_.b)
        {
            case 0:
                return null;
            case 1:
                IWebProxy proxyType = WebRequest.DefaultWebProxy;

                if (proxyType != null)
                {
                    proxyType.Credentials = CredentialCache.DefaultNetworkCredentials;
                    return proxyType;
                }

                Diagnostics2.ErrorLogger.j(StringTable2.a(17310));
                return null;
            case 2:
                WebProxy proxy = new WebProxy(AppSettings.gd_.l.a, AppSettings.gd_.m.ga_);

                // Credentials are set only when they are turned on and a user name is given;
                // otherwise the manual proxy is used without any.
                if (AppSettings.gd_.n.gc_ && !string.IsNullOrEmpty(AppSettings.gd_.o.a))
                {
                    proxy.Credentials = new NetworkCredential(AppSettings.gd_.o.a, AppSettings.gd_.p.a, AppSettings.gd_.q.a);
                }

                return proxy;
        }
        Diagnostics2.ErrorLogger.j(StringTable2.a(17398));
        return null;
    }

    // The name the 001 part calls this by (its copy of this class, ProxyFactory, is out of the build).
    public static IWebProxy CreateWebProxy() { return GetProxy(); }
}
