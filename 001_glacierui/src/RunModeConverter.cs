/*
 * Converts ChunkState values to and from text held in StringTable, so both methods must use the
 * same keys for each state to round-trip. Anything unrecognised logs an error and falls back to
 * Unknown.
 */
using Newtonsoft.Json;

public static class RunModeConverter
{
    public static string ToText(ChunkState state)
    {
        switch (state)
        {
            case ChunkState.Pending:
                return StringTable.a(55908);

            case ChunkState.Uploading:
                return StringTable.a(55926);

            case ChunkState.Uploaded:
                return StringTable.a(55933);
            case ChunkState.Unknown:
                return StringTable.a(22425);
            // An enum value not listed here, such as a cast integer, logs an error and then
            // returns Unknown's text below.
            default:
                Logger.Instance.Error(StringTable.a(55881));
                break;
        }
        return StringTable.a(22425);
    }

    public static ChunkState FromText(string text)
    {
        if (text == StringTable.a(55908))
        {
            return ChunkState.Pending;
        }
        if (text == StringTable.a(55926))
        {
            return ChunkState.Uploading;
        }
        if (text == StringTable.a(55933))
        {
            return ChunkState.Uploaded;
        }
        if (text == StringTable.a(22425))
        {
            return ChunkState.Unknown;
        }
        // Unmatched text is logged and mapped to Unknown instead of throwing.
        Logger.Instance.Error(StringTable.a(55687) + text);
        return ChunkState.Unknown;
    }
}
