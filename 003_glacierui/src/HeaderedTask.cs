using System.Net;
using System.Reflection;

public abstract class HeaderedTask : CacheBase
{
    protected PageDescriptor record;

    public PageDescriptor Record
    {
        get
        {
            return record;
        }
    }

    public HeaderedTask(AppContext context) : base(context)
    {
    }

    /// <summary>
    /// Adds a header through a non-public WebHeaderCollection method found by reflection, instead
    /// of the public header API.
    /// </summary>
    protected static void AddHeaderUnchecked(HttpWebRequest request, long value)
    {
        MethodInfo method = typeof(WebHeaderCollection).GetMethod(StringResources.GetString(61858), BindingFlags.Instance | BindingFlags.NonPublic);
        string name = StringResources.GetString(61855);
        string text = string.Format(StringResources.GetString(63802), value);
        method.Invoke(request.Headers, new object[] { name, text });
    }

    /// <summary>
    /// Cancel reads Record.Description, so record must be set before Cancel is called.
    /// </summary>
    public override void Cancel()
    {
        StartupTasks.c(Record.Description);
        base.Cancel();
    }
}
