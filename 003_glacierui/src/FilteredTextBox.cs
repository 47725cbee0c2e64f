/*
 * Filters text in a Windows Forms text box. After a paste is handled normally, WndProc replaces a
 * quoted segment that follows a marker with ReplacementText and then runs CleanLines. CleanLines
 * applies fixed substitutions and re-indents lines by their brackets. SetCleanText applies
 * CleanLines alone.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Security.Permissions;

public class FilteredTextBox : System.Windows.Forms.TextBox
{
    /// <summary>
    /// When left empty, a found segment is deleted rather than replaced.
    /// </summary>
    public string ReplacementText = string.Empty;
    public FilteredTextBox() : base() { }
    private static readonly string _marker = StringTable.a(149);
    const int WM_PASTE = 0x302;
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m)
    {
        // The base call runs first so that Text already holds the pasted content when it is
        // filtered.
        base.WndProc(ref m);
        switch (m.Msg) {
            case WM_PASTE:
                Text = StripAfterMarker(Text, ReplacementText);
                Text = CleanLines(Text);
                break;
            default:
                break;
        }
    }

    public void SetCleanText(string rawresponse)
    {
        Text = CleanLines(rawresponse);
    }

    static private string StripAfterMarker(string text, string replacement)
    {
        if (String.IsNullOrEmpty(text))
            return text;
        int markerstart = text.IndexOf(_marker);
        if (markerstart < 0)
            return text;
        // The segment starts one character past the marker's first character. With the marker at 4
        // and the next double quote at 9, characters 5 to 8 form the segment.
        markerstart++;
        int endofsegment = text.IndexOf('"', markerstart);
        // With no quote (-1), or a quote right at the start, the segment would be empty, which
        // Replace rejects, so the text is returned unchanged.
        if (endofsegment <= markerstart)
            return text;
        string stringtoremove = text.Substring(markerstart, endofsegment - markerstart);
        // Every occurrence of the segment in the whole text is replaced, not only the one after
        // the marker.
        return text.Replace(stringtoremove, replacement);
    }

    static public string CleanLines(string text)
    {
        if (String.IsNullOrEmpty(text))
            return String.Empty;
        string cleaned = text;
        // The substitutions run in order, so each one sees the output of those before it.
        cleaned = cleaned.Replace(StringTable.a(228), "");
        cleaned = cleaned.Replace(StringTable.a(1742), "");
        cleaned = cleaned.Replace(StringTable.a(252), "");
        cleaned = cleaned.Replace(StringTable.a(1928), "");
        cleaned = cleaned.Replace(StringTable.a(225), StringTable.a(231));
        cleaned = cleaned.Replace(StringTable.a(242), StringTable.a(240));
        cleaned = cleaned.Replace(StringTable.a(157), StringTable.a(147));
        cleaned = cleaned.Replace(StringTable.a(238), StringTable.a(236));
        cleaned = cleaned.Replace(StringTable.a(154), StringTable.a(152));
        cleaned = cleaned.Replace(StringTable.a(245), StringTable.a(234));
        // "\r\n" is listed first so that a CRLF pair gives one break rather than an extra empty
        // line.
        String[] resultArray = cleaned.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
        for (int i = 0; i < resultArray.Length; i+=1) {
            // An opening bracket indents every later line. A closing bracket drops the indent
            // from its own line and every later line longer than two.
            if (resultArray[i].IndexOfAny(new char[] { '{', '[' }) != -1)
                for (int j = i + 1; j < resultArray.Length; j++)
                    resultArray[j] = resultArray[j].Insert(0, StringTable.a(144));
            if (resultArray[i].IndexOfAny(new char[] { '}', ']' }) != -1)
                for (int j = i; j < resultArray.Length; j++)
                    if (resultArray[j].Length > 2 && resultArray[j].StartsWith(StringTable.a(144)))
                        resultArray[j] = resultArray[j].Remove(0, 2);
        }
        var resultToString = new StringBuilder();
        // AppendLine ends every line; the break after the last one is cut off again.
        foreach (string s in resultArray) resultToString.AppendLine(s);
        // Text that the substitutions empty still splits into one empty line, so this length never
        // drops below zero.
        return resultToString.ToString(0, resultToString.Length - Environment.NewLine.Length);
    }
}
