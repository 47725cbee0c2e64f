/// <summary>
/// Runs one of two static handler events under a single global lock. When a handler marks the call
/// handled, its result and error are cached on this instance as LastResult and ErrorMessage.
/// TryResolve raises Resolved and TryFallback raises Fallback. With no subscriber, the path is
/// logged and false is returned; otherwise the result is true whether or not the call was handled.
/// </summary>
public class PathResolver
{
    public fh LastResult;
    /// <summary>
    /// Static, so handler calls are serialized across every resolver instance, not just per
    /// instance.
    /// </summary>
    private static readonly object syncRoot = new object();
    public string ErrorMessage;

    public static event ResolveHandler Resolved;

    public static event ResolveHandler Fallback;

    public bool TryResolve(string path, ref fh result, ref string error)
    {
        return this.RunHandler(Resolved, path, ref result, ref error);
    }
    public bool TryFallback(string path, ref fh result, ref string error)
    {
        return this.RunHandler(Fallback, path, ref result, ref error);
    }
    private bool RunHandler(ResolveHandler handler, string path, ref fh result, ref string error)
    {
        lock (syncRoot)
        {
            if (handler == null)
            {
                Logger.Logger.j(string.Format(StringResources.GetString(64162), path));
                return false;
            }
            var handled = false;
            handler(path, ref result, ref handled, ref error);
            // An unhandled call leaves the cached result and message from the last handled call
            // untouched.
            if (handled)
            {
                LastResult = result;
                this.ErrorMessage = error;
            }
        }
        return true;
    }
    public delegate void ResolveHandler(string path, ref fh result, ref bool handled, ref string error);
}
