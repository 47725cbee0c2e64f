using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

/// <summary>
/// Starts the program's starts: as a process under Mono, or through their Main in this process,
/// which shares the stores (accounts, settings) that the tests fill.
/// </summary>
public static class Apps
{
    public static readonly string Window = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GlacierWindow.exe");

    public static readonly string Upload = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GlacierUpload.exe");

    public static readonly string Sync = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GlacierSync.exe");

    private static readonly object consoleLock = new object();

    public static int Run(string exe, params string[] args)
    {
        ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
        start.UseShellExecute = false;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        using (Process process = Process.Start(start))
        {
            System.Threading.Tasks.Task<string> stdout = process.StandardOutput.ReadToEndAsync();
            if (!process.WaitForExit(180000))
            {
                process.Kill();
                throw new TimeoutException(exe + " did not end: " + stdout.Result);
            }
            return process.ExitCode;
        }
    }

    /// <summary>
    /// Runs the code and returns the log entries that the logger handed on to its listeners, as
    /// to the console, while it ran.
    /// </summary>
    public static System.Collections.Generic.List<Diagnostics2.LogEntry> HandedOn(Action run)
    {
        var handed = new System.Collections.Generic.List<Diagnostics2.LogEntry>();
        Diagnostics2.ConsoleLine listener = entries => { lock (handed) handed.AddRange(entries); };
        Diagnostics2.Instance.LogEntriesAdded += listener;
        try
        {
            run();
        }
        finally
        {
            Diagnostics2.Instance.LogEntriesAdded -= listener;
        }
        return handed;
    }

    /// <summary>
    /// Calls the start's Main with the arguments and returns its exit code; the console output,
    /// including the log lines it prints, is handed back in output.
    /// </summary>
    public static int Main(string exe, out string output, params string[] args)
    {
        MethodInfo main = Assembly.LoadFrom(exe).EntryPoint;
        lock (consoleLock)
        {
            TextWriter console = Console.Out;
            StringWriter captured = new StringWriter();
            Console.SetOut(captured);
            try
            {
                // Read at once, as a process that ends: the logger's own thread hands lines on only about once a second.
                return (int)main.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
                output = captured.ToString();
            }
        }
    }
}
