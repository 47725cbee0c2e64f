using System;

/// <summary>
/// The console the tools write to.
/// </summary>
public static class ConsoleState
{
    /// <summary>
    /// True when the output goes to a file or a pipe, where the cursor can't be moved back: the
    /// overwritable status line is then left out.
    /// </summary>
    public static bool gw_
    {
        get { return Console.IsOutputRedirected; }
    }
}
