/*
 * A text box that cleans its content after every paste and offers the same cleanup for text set in
 * code. After a paste, the segment between a marker character and the next double quote is
 * replaced throughout by ReplacementText. NormalizeLines then removes or swaps fixed substrings
 * and re-indents lines by bracket depth.
 */
using System;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;

public class PasteSanitizingTextBox : TextBox {
  public string ReplacementText = string.Empty;
  private static readonly string PasteMarker = "\x260F";

  [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
  protected override void WndProc(ref Message m) {
    base.WndProc(ref m);
    // The base control inserts the pasted text first, and only then is the paste message (0x302)
    // handled on the resulting Text.
    switch (m.Msg) {
    case 0x302:
      Text = ReplaceMarkedSegment(Text, ReplacementText);
      Text = NormalizeLines(Text);
      break;
    }
  }

  public void SetCleanText(string text) {
    Text = NormalizeLines(text);
  }

  private static string ReplaceMarkedSegment(string text, string replacement) {
    if (string.IsNullOrEmpty(text))
      return text;

    int startIndex = text.IndexOf(PasteMarker);
    if (startIndex < 0)
      return text;

    // The segment starts after the one-character marker and stops before the next quote; the
    // marker and the quote both stay. A quote right after the marker gives endIndex == startIndex,
    // which leaves the text unchanged.
    startIndex++;
    int endIndex = text.IndexOf('"', startIndex);
    if (endIndex <= startIndex)
      return text;

    string value = text.Substring(startIndex, endIndex - startIndex);
    // Every occurrence of the segment is replaced, not only the one after the marker. With the
    // default empty ReplacementText, the segment is deleted.
    return text.Replace(value, replacement);
  }

  public static string NormalizeLines(string text) {
    if (string.IsNullOrEmpty(text))
      return string.Empty;

    string value = text;
    value = value.Replace(StringTable2.a(10739), "");
    value = value.Replace(StringTable2.a(31684), "");
    value = value.Replace(StringTable2.a(10730), "");
    value = value.Replace(StringTable2.a(24025), "");
    value = value.Replace(StringTable2.a(10741), StringTable2.a(10743));
    value = value.Replace(StringTable2.a(9752), StringTable2.a(9754));
    value = value.Replace(StringTable2.a(10732), StringTable2.a(10734));
    value = value.Replace(StringTable2.a(10750), StringTable2.a(10736));
    value = value.Replace(StringTable2.a(9757), StringTable2.a(9759));
    value = value.Replace(StringTable2.a(10721), StringTable2.a(10724));

    string[] lines = value.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);

    // Each line with an opening bracket indents all later lines by two characters. Each line with
    // a closing bracket drops two indent spaces from itself and all later lines. For example,
    // "a{\nb\n}" becomes "a{", "  b", "}".
    for (int i = 0; i < lines.Length; i++) {
      if (-1 != lines[i].IndexOfAny(new char[] { '{', '[' }))
        for (int j = i + 1; j < lines.Length; j++)
          lines[j] = lines[j].Insert(0, "  ");
      
      if (-1 != lines[i].IndexOfAny(new char[] { '}', ']' })) {
        for (int j = i; j < lines.Length; j++) {
          // Lines of two characters or fewer keep their indent, so a line that is exactly two
          // spaces is never trimmed.
          if (lines[j].Length > 2 && lines[j].StartsWith("  "))
            lines[j] = lines[j].Remove(0, 2);
        }
      }
    }

    StringBuilder result = new StringBuilder();

    // AppendLine ends every line; the break after the last one is cut off again.
    foreach (string line in lines) {
      result.AppendLine(line);
    }

    return result.ToString(0, result.Length - Environment.NewLine.Length);
  }
}
