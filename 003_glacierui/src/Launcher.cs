/// <summary>
/// The start checks of the window program. The program needs administrator rights: without them it
/// starts itself again elevated (ElevationHelper) and this run ends.
/// </summary>
public static class Launcher
{
    public static bool a()
    {
        return ElevationHelper.IsAdministrator;
    }

    public static void b()
    {
        ElevationHelper.RestartAsAdmin();
    }

    /// <summary>
    /// After the main window has closed: the log is written out before the process ends.
    /// </summary>
    public static void c()
    {
        Log.ErrorLog.Flush();
    }
}
