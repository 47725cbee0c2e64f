/// <summary>
/// Passes a per-file query to one of two static events under one static lock, so only one handler
/// runs at a time across all instances. The handler can rewrite settings and password in place.
/// </summary>
public class Notifier
{
	public int LastCode;

	public string LastMessage;

	private static object syncRoot = new object();

	public static event FileEventHandler Primary;

	public static event FileEventHandler Secondary;

	public bool RaisePrimary(string file, ref int settings, ref string password)
	{
		return Raise(Primary, file, ref settings, ref password);
	}

	public bool RaiseSecondary(string file, ref int settings, ref string password)
	{
		return Raise(Secondary, file, ref settings, ref password);
	}

	private bool Raise(FileEventHandler handler, string file, ref int settings, ref string password)
	{
		lock (syncRoot)
		{
			if (handler == null)
			{
				// With no subscriber, the failure is logged and false is returned, leaving the ref
				// arguments untouched.
				Log.ErrorLog.Write(string.Format(StringTable.Get(46108), file));
				return false;
			}
			// applyToAll is reset on every call, so LastCode and LastMessage change only when the
			// handler sets it.
			bool applyToAll = false;
			handler(file, ref settings, ref applyToAll, ref password);
			if (applyToAll)
			{
				LastCode = settings;
				LastMessage = password;
			}
		}
		return true;
	}

	public delegate void FileEventHandler(string _file, ref int _settings, ref bool _apply_to_all, ref string _user_defined_password);
}
