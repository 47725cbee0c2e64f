/// <summary>
/// Display labels for the queue filters
/// </summary>
public static class FilterLabels
{
    /// <summary>
    /// Returns the label for a filter
    /// </summary>
    /// <param name="level">The filter</param>
    /// <returns>The label to show</returns>
    public static string Label(LogLevel level)
    {
        // Only the five levels used as queue filters have labels; any other value is logged with
        // its numeric value and gets a fallback label rather than throwing.
        switch (level)
        {
            case LogLevel.Trace:
                return StringTable.Get(10713);
            case LogLevel.Debug:
                return StringTable.Get(10529);
            case LogLevel.Information:
                return StringTable.Get(10536);
            case LogLevel.Warning:
                return StringTable.Get(26750);
            case LogLevel.Critical:
                return StringTable.Get(26952);
        }
        Logger.Instance.Error(StringTable.Get(10544) + ((int)level).ToString());
        return StringTable.Get(22425);
    }
}
