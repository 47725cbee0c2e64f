using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Starts the program's executables under Mono, with the tests' own home folder, and waits for them.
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
        start.EnvironmentVariables["HOME"] = Home.Folder;
        start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Home.Folder, ".config");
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

/// <summary>
/// One home folder for the whole test run, so that the settings the tests write stay out of the user's.
/// </summary>
public static class Home
{
    public static readonly string Folder = Create();

    private static string Create()
    {
        string folder = Path.Combine(Path.GetTempPath(), "glacierui-tests-" + Process.GetCurrentProcess().Id);
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("HOME", folder);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, ".config"));
        return folder;
    }
}
