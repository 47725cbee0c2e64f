using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Starts the program's executables under Mono and waits for them.
/// </summary>
public static class Apps
{
    public static readonly string Window = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GlacierWindow.exe");

    public static int Run(string exe, params string[] args)
    {
        string output;
        return Run(exe, out output, args);
    }

    public static int Run(string exe, out string output, params string[] args)
    {
        ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
        start.UseShellExecute = false;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        using (Process process = Process.Start(start))
        {
            output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            if (!process.WaitForExit(120000))
            {
                process.Kill();
                throw new TimeoutException(exe + " did not end: " + output);
            }
            return process.ExitCode;
        }
    }
}
