/*
 * Keeps an hour and minute difference between a server-reported time and the local clock, and
 * converts between local DateTime values and UTC strings using StringTable formats. SyncServerTime
 * must succeed first; until then ApplyServerOffset returns its input unchanged. All state is
 * static and shared by every caller, with no locking.
 */
using System;

public static class ServerTime {
    private static bool isSynced;
    private static System.DateTime serverDate;
    private static int hourOffset;
    private static int minuteOffset;
    public static void SyncServerTime(string value) {
        try {
            System.DateTime serverTime = System.DateTime.Parse(value);
            System.DateTime now = System.DateTime.Now;
            ServerTime.isSynced = true;
            ServerTime.serverDate = serverTime;
            // Only the hour and minute differences are kept, and the server's date is stored
            // separately. Example: server 14:05 and local 12:50 give hourOffset 2 and minuteOffset
            // -45.
            ServerTime.hourOffset = serverTime.Hour - now.Hour;
            ServerTime.minuteOffset = serverTime.Minute - now.Minute;
        }
        catch (System.Exception ex) {
            Logger.Instance.Warning(StringTable.Get(19865) + ex.ToString());
        }
    }
    public static System.DateTime ApplyServerOffset(System.DateTime time) {
        if (!ServerTime.isSynced)
            return time;
        System.DateTime date = ServerTime.serverDate;
        // Hour and minute are shifted separately with no carry between them. With offsets 2 and
        // -45, local 12:50 gives 14:05. Local 12:30 gives minute -15, so the minute stays 30 and
        // minuteOffset is reset to 0 for all later calls, giving 14:30.
        int num = time.Hour + ServerTime.hourOffset;
        int minute = time.Minute + ServerTime.minuteOffset;
        if (num < 0) {
            num = time.Hour;
            ServerTime.hourOffset = 0;
        }
        if (num > 23) {
            num = time.Hour;
            ServerTime.hourOffset = 0;
        }
        if (minute < 0) {
            minute = time.Minute;
            ServerTime.minuteOffset = 0;
        }
        if (minute > 59) {
            minute = time.Minute;
            ServerTime.minuteOffset = 0;
        }
        // The date comes from the synced server date, not from time, and seconds are always zero.
        return new System.DateTime(date.Year, date.Month, date.Day, num, minute, 0);
    }
    public static string FormatUtcStamp(System.DateTime time) {
        // Rebuilding with DateTimeKind.Local makes ToUniversalTime treat the value as local
        // whatever Kind the input had.
        System.DateTime dateTime = new System.DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Millisecond, System.DateTimeKind.Local);
        // If the conversion throws, the local value is formatted unchanged.
        try {
            dateTime = dateTime.ToUniversalTime();
        }
        catch (System.Exception) {
        }
        return dateTime.ToString(StringTable.Get(19962), System.Globalization.CultureInfo.InvariantCulture);
    }
    public static string FormatUtcCompact(System.DateTime time) {
        System.DateTime dateTime = new System.DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Millisecond, System.DateTimeKind.Local);
        // Same as FormatUtcStamp with another format, but a conversion exception here reaches the
        // caller.
        dateTime = dateTime.ToUniversalTime();
        return dateTime.ToString(StringTable.Get(19921), System.Globalization.CultureInfo.InvariantCulture);
    }
    public static System.DateTime ParseUtcCompact(string value) {
        // Reverses FormatUtcCompact. ParseExact yields Kind Unspecified, which ToLocalTime treats
        // as UTC before shifting it to local time.
        return System.DateTime.ParseExact(value, StringTable.Get(19921), System.Globalization.CultureInfo.InvariantCulture).ToLocalTime();
    }
    public static string FormatUtcRoundTrip(System.DateTime time) {
        // Uses the input's own Kind: a Utc value is kept as is, and a Local or Unspecified value
        // is converted from local time.
        return time.ToUniversalTime().ToString(StringTable.Get(19748), System.Globalization.CultureInfo.InvariantCulture);
    }
    static ServerTime() {
    }
}
