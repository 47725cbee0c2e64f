/*
 * Shifts times of day toward a reference clock. ParseBaseTime records a base date plus the hour
 * and minute differences from the local clock, and ApplyOffset applies them to later times until a
 * shift runs out of range. The remaining methods convert local times to UTC text in fixed
 * invariant-culture formats and parse the compact form back to local time.
 */
using System;

public static class TimeConverter
{
  private static bool hasBaseTime;
  private static DateTime baseTime;
  private static int hourOffset;
  private static int minuteOffset;

  /// <summary>
  /// If parsing fails, the error is logged and the earlier base state is kept unchanged.
  /// </summary>
  public static void ParseBaseTime(string text)
  {
    DateTime now = default;
    try
    {
      DateTime parsed = DateTime.Parse(text);
      now = DateTime.Now;
      hasBaseTime = true;
      baseTime = parsed;
      // Hours and minutes are differenced separately, with no borrow, so base 14:50 against local
      // 12:10 gives offsets +2 and +40.
      hourOffset = parsed.Hour - now.Hour;
      minuteOffset = parsed.Minute - now.Minute;
    }
    catch (Exception ex)
    {
      Diagnostics2.Instance.Error(StringTable2.a(24403) + ex.ToString());
    }
  }

  public static DateTime ApplyOffset(DateTime time)
  {
    if (!hasBaseTime)
    {
      return time;
    }
    DateTime baseDate = baseTime;
    int hour = time.Hour + hourOffset;
    int minute = time.Minute + minuteOffset;
    // An out-of-range result keeps the original component and zeroes that offset for all later
    // calls. With offsets +2 and +40, 12:30 becomes 14:30, because 70 minutes fails the check and
    // the minute offset is dropped.
    if (hour < 0 || hour > 23)
    {
      hour = time.Hour;
      hourOffset = 0;
    }
    if (minute < 0 || minute > 59)
    {
      minute = time.Minute;
      minuteOffset = 0;
    }
    // The date comes from the base time, not from the argument, and seconds are set to zero.
    return new DateTime(baseDate.Year, baseDate.Month, baseDate.Day, hour, minute, 0);
  }

  public static string FormatUtcStamp(DateTime time)
  {
    // Rebuilding with Local kind makes ToUniversalTime treat the input as local time, whatever its
    // original Kind.
    return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Millisecond, DateTimeKind.Local).ToUniversalTime().ToString(StringTable2.a(24432), System.Globalization.CultureInfo.InvariantCulture);
  }

  public static string FormatUtcCompact(DateTime time)
  {
    return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Millisecond, DateTimeKind.Local).ToUniversalTime().ToString(StringTable2.a(24475), System.Globalization.CultureInfo.InvariantCulture);
  }

  public static DateTime ParseCompactStamp(string text)
  {
    // Reads the format written by FormatUtcCompact; the parsed value carries no zone, so
    // ToLocalTime treats it as UTC.
    return DateTime.ParseExact(text, StringTable2.a(24475), System.Globalization.CultureInfo.InvariantCulture).ToLocalTime();
  }

  public static string FormatUtcRoundTrip(DateTime time)
  {
    return time.ToUniversalTime().ToString(StringTable2.a(24462), System.Globalization.CultureInfo.InvariantCulture);
  }

  // The names another part calls these by.
  public static void SyncServerTime(string value) { ParseBaseTime(value); }
  public static DateTime ApplyServerOffset(DateTime time) { return ApplyOffset(time); }
  public static DateTime ParseUtcCompact(string value) { return ParseCompactStamp(value); }
}
