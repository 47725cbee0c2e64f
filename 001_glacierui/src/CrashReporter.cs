using System;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Text;


public class CrashReporter {

  public static string
  LogDirectory {
    get {
      string directory = Path.Combine(Logger.EntriesFlushed, StringTable.a(17008));
      // Created on every access if missing, so callers can write into it straight away.
      if (!FileSystemHelper.DirectoryExists(directory)) FileSystemHelper.CreateDirectoryTree(directory);
      return directory; } }
  
  public static string
  CrashLogPath {
    get {
      DateTime now = DateTime.Now;
      // The timestamp goes down to milliseconds, so reports written in the same second still get
      // distinct names.
      return Path.Combine(LogDirectory, string.Format(
        StringTable.a(17023), new object[] {
          now.Year,
          now.Month,
          now.Day,
          now.Hour,
          now.Minute,
          now.Second,
          now.Millisecond }));
    }
  }
  
  /// <summary>
  /// ThreadException covers exceptions on the Windows Forms UI thread. UnhandledException covers
  /// the remaining threads.
  /// </summary>
  public static void Register() {
    System.Windows.Forms.Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);
    AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
  }
  
  private static void OnThreadException(object sender, ThreadExceptionEventArgs e) { WriteCrashReport(e.Exception); }
  
  private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e) { WriteCrashReport((Exception)e.ExceptionObject); }
  
  public static void WriteCrashReport(Exception exception) {
    StringBuilder report = new StringBuilder();
    report.AppendFormat(StringTable.a(16991),
      UiText.ProductName, UiText.Publisher, UiText.Edition);
    report.AppendFormat(StringTable.a(16790), exception.GetType());
    report.AppendFormat(StringTable.a(16819), exception.Message);
    report.AppendFormat(StringTable.a(16770), exception.StackTrace);
    
    if (exception.InnerException != null)
      report.AppendFormat(StringTable.a(16871), exception.InnerException.ToString());
    
    // When the logger itself fails, the event log is used so the failure is still recorded
    // somewhere.
    try { 
      Logger.Instance.Error(report.ToString()); 
    } catch(Exception ex) { 
      EventLogWriter.WriteEvent(ex.ToString()); 
    }

    // The system report is appended after logging, so it reaches the file and dialog but not the
    // log.
    report.AppendFormat(StringTable.a(16892), SystemReporter.BuildReport(false));
    
    try {
      File.WriteAllText(CrashLogPath, report.ToString());
    } catch(Exception ex) { 
      EventLogWriter.WriteEvent(ex.ToString()); 
    }
    
    if (Environment.UserInteractive) 
      ShowReportDialog(report.ToString());
  }
  
  private static void ShowReportDialog(string report) {
    DialogResult result;
    try {
      DetailsDialog dialog = new DetailsDialog(report.ToString());
      result = dialog.ShowDialog();
    } catch { 
      ClipboardHelper.CopyToClipboard(report.ToString());
      
      result = MessageBox.Show(
        glacier_ui.Properties.Resources.Text003 +
        StringTable.a(16838) + 
        string.Format(glacier_ui.Properties.Resources.Text002, StringTable.a(16837)) +
        StringTable.a(16851) +
        string.Format(glacier_ui.Properties.Resources.Text004, UiText.ProductName),
        glacier_ui.Properties.Resources.Text001,
        MessageBoxButtons.OKCancel, 
        MessageBoxIcon.Exclamation);
    }
    
    // The report is uploaded only when the user confirms with OK.
    if (DialogResult.OK != result) return;
      
    new BytePayloadPost(report.ToString()).Do();
  }
}
