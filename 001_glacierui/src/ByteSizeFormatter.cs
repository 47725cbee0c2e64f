/// <summary>
/// Turns a byte count into a readable string. Format picks the largest 1024-based unit the size
/// reaches, divides by it as a float and prints two decimals. The other public methods only forward
/// to Format.
/// </summary>
public static class ByteSizeFormatter
{
    static long Kilobyte = 1024;
    static long Megabyte = Kilobyte * 1024;
    static long Gigabyte = Megabyte * 1024;
    static long Terabyte = Gigabyte * 1024;

    static float ToKilobytes(long bytes)
    {
        return bytes / (float)Kilobyte;
    }

    static float ToMegabytes(long bytes)
    {
        return bytes / (float)Megabyte;
    }

    static float ToGigabytes(long bytes)
    {
        return bytes / (float)Gigabyte;
    }

    static float ToTerabytes(long bytes)
    {
        return bytes / (float)Terabyte;
    }

    public static string Format(long size, bool custom)
    {
        string readable = null;

        // Thresholds are tried from largest down, so 1572864 bytes fails TB and GB, passes MB and
        // gives "1.50 MB". With custom true it becomes "1.50 MB (1572864)".
        if (size >= Terabyte)
        {
            readable = string.Format("{0:f2} TB", ToTerabytes(size));
        }
        else if (size >= Gigabyte)
        {
            readable = string.Format("{0:f2} GB", ToGigabytes(size));
        }
        else if (size >= Megabyte)
        {
            readable = string.Format("{0:f2} MB", ToMegabytes(size));
        }
        else if (size >= Kilobyte)
        {
            readable = string.Format("{0:f2} KB", ToKilobytes(size));
        }
        else
        {
            // Sizes under 1024, including zero and negatives, return here as whole bytes, so the
            // custom suffix is never added to them.
            return string.Format("{0:d} bytes", size);
        }

        return readable + (custom ? string.Format(" ({0:d})", size) : "");
    }

    // The name another part calls it by.
    public static string FormatSize(long size, bool custom) { return Format(size, custom); }
    public static string e(long size, bool custom) { return Format(size, custom); }
    public static string FormatBytes(long size, bool custom) { return Format(size, custom); }
}
