/*
 * Base for HTTP jobs that keep a DataRecord as state, which subclasses assign to StateData.
 * Cancelling adds that record's host to IgnoreList before the base cancel.
 */
using System.Net;
using System.Reflection;

public abstract class HttpTransfer : ChecksumJobBase {
    protected DataRecord StateData;

    public DataRecord State {
        get { return StateData; }
    }

    public HttpTransfer(TextPair pair)
        : base(pair) {
    }

    protected static void AddRangeHeader(HttpWebRequest request, long offset) {
        // The header is added through a non-public method looked up by reflection.
        MethodInfo addMethod = typeof(WebHeaderCollection).GetMethod(StringTable.a(55319), BindingFlags.NonPublic | BindingFlags.Instance);
        addMethod.Invoke(request.Headers, new object[2] { StringTable.a(55402), string.Format(StringTable.a(53135), offset) });
    }

    public override void Cancel() {
        IgnoreList.Add(State.Host);
        base.Cancel();
    }
}
