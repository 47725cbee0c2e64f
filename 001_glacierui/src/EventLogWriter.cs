using System.Diagnostics;


public static class EventLogWriter {
	public static readonly string
	EventSourceName = UiText.ProductName + StringTable.a(16854);

	/// <summary>
	/// Creating an event source can fail without sufficient rights. Every failure is swallowed so
	/// this never throws.
	/// </summary>
	public static void WriteEvent(string message) {
		try {
			if (!EventLog.SourceExists(EventSourceName)) EventLog.CreateEventSource(EventSourceName, EventSourceName);
			if (EventLog.SourceExists(EventSourceName)) 
				EventLog.WriteEntry(EventSourceName, message, EventLogEntryType.Error);
		} catch { }
	}
}
