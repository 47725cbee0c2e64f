/*
 * Describes a span of bytes by start offset, length and label, and builds one from a deserialized
 * dictionary whose range text gives inclusive start and end offsets.
 */
using System;
using System.Collections.Generic;

public class ByteRange
{
    public long Start;
    public long Length;
    public string Label;

    private ByteRange()
    {
    }

    public ByteRange(long start, long length, string label)
    {
        Start = start;
        Length = length;
        Label = label;
    }

    public static ByteRange FromDictionary(object data)
    {
        ByteRange range = new ByteRange();
        Dictionary<string, object> dict = data as Dictionary<string, object>;

        // The range text is split at its first dash into an inclusive start and end, so "100-199"
        // gives Start 100 and Length 199 - 100 + 1 = 100; text without a dash throws.
        if (dict[StringResources.GetString(13439)] != null)
        {
            string text = dict[StringResources.GetString(13439)].ToString();
            int dash = text.IndexOf('-');
            if (dash == -1)
            {
                throw new Exception(StringResources.GetString(13410) + text);
            }
            range.Start = long.Parse(text.Substring(0, dash));
            range.Length = long.Parse(text.Substring(dash + 1)) - range.Start + 1L;
        }
        if (dict[StringResources.GetString(12372)] != null)
        {
            range.Label = dict[StringResources.GetString(12372)].ToString();
        }
        return range;
    }
}
