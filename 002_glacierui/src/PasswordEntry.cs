/// <summary>
/// Holds a password choice that tasks can share and asks the UI for one through static events.
/// Request serialises every prompt on one static lock, logs and returns false when no handler is
/// attached, and copies the answer into Settings and Password only when the handler sets
/// applyToAll.
/// </summary>
public class PasswordEntry
{
    public int Settings;
    private static readonly object syncRoot = new object();
    public string Password;

    public static event PasswordRequestHandler ExtractPasswordRequested;
    public static event PasswordRequestHandler SavePasswordRequested;

    public bool RequestPassword(string file, ref int settings, ref string password)
    {
        return Request(ExtractPasswordRequested, file, ref settings, ref password);
    }

    public bool RequestSavedPassword(string file, ref int settings, ref string password)
    {
        return Request(SavePasswordRequested, file, ref settings, ref password);
    }

    private bool Request(PasswordRequestHandler handler, string file, ref int settings, ref string password)
    {
        lock (syncRoot)
        {
            if (handler == null)
            {
                Diagnostics2.Instance.Error(string.Format(StringTable2.a(50332), file));
                return false;
            }
            bool applyToAll = false;
            handler(file, ref settings, ref applyToAll, ref password);
            if (applyToAll)
            {
                Settings = settings;
                Password = password;
            }
        }
        // True whenever a handler ran, even if it left the password empty; callers validate the
        // answer.
        return true;
    }

    public delegate void PasswordRequestHandler(string _file, ref int _settings, ref bool _apply_to_all, ref string _user_defined_password);
}
