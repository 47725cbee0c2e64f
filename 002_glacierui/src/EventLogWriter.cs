/// <summary>
/// Writes error messages to the Windows event log under a source named from the product name,
/// registering the source first when it is missing and silently ignoring any failure, including the
/// lack of rights needed to create a source.
/// </summary>
public static class EventLogWriter
{
    public static readonly string EventSourceName = ReportStrings.ProductName + StringTable2.a(17306);

    public static void WriteErrorLog(string message)
    {
        try
        {
            if (!System.Diagnostics.EventLog.SourceExists(EventSourceName))
            {
                System.Diagnostics.EventLog.CreateEventSource(EventSourceName, EventSourceName);
            }

            if (System.Diagnostics.EventLog.SourceExists(EventSourceName))
            {
                System.Diagnostics.EventLog.WriteEntry(EventSourceName, message, System.Diagnostics.EventLogEntryType.Error, 0, 0);
            }
        }
        catch
        {
        }
    }
}
