/*
 * Text box that rewrites its text after each paste: the fragment after a fixed marker is swapped
 * for ReplacementText, then SanitizeText removes or renames fixed substrings and re-indents lines
 * by bracket depth. SetSanitizedText applies only the second step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Security.Permissions;

public class PlainTextBox : TextBox
{
    private const int WM_PASTE = 0x0302;

    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m)
    {
        // The base handler runs first, so the pasted text is already in Text when it is rewritten
        // below.
        base.WndProc(ref m);
        
        switch (m.Msg)
        {
            case WM_PASTE:
                Text = PlainTextBox.ReplaceFragment(Text, ReplacementText);
                Text = SanitizeText(Text);
                break;
            default:
                break;
        }
        
	}
	
	public void SetSanitizedText(string text) {
		this.Text = SanitizeText(text);
    }
	
	//  WM_PASTE
	private static string ReplaceFragment(string text, string replacement)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}

        int start = text.IndexOf(Marker);
		if (start < 0)
		{
			return text;
		}
		start += Marker.Length;
		// The fragment ends at the next double quote. If there is no quote, or the fragment is
		// empty, the text is unchanged; otherwise every occurrence of the fragment is replaced.
		int end = text.IndexOf('"', start);
		if (end <= start)
		{
			return text;
		}
		string fragment = text.Substring(start, end - start);
		return text.Replace(fragment, replacement);
	}
	
	public static string SanitizeText(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}

        // Order matters: "BusyText2" becomes "Down2" and survives, because Down2 was removed
        // earlier.
        string[] lines = text.Replace("ErroneousStatus", "")
            .Replace("ItemCreationDate", "")
            .Replace("ItemID", "")
            .Replace("Down2", "")
            .Replace("BusyText", "Down")
            .Replace("UnitTest_OI_01", "Down")
            .Replace("UnitTest_OI_02", "Down")
            .Replace("UnitTest_MBZ_03", "MBeZ")
            .Replace("UnitTest_MBZ_04", "MBeZ")
            .Replace("UnitTest_OI_03", "Down").Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
		
		for (int num = 0; num < lines.Length; num++)
		{
			// An opening bracket indents every later line by two spaces; a closing one removes two
			// from its own line and all later lines, so "{","a","}" ends as "{","  a","}".
			if (lines[num].IndexOfAny(new char[] { '{', '[' }) != -1)
			{
				for (int y = num + 1; y < lines.Length; y++)
				{
					lines[y] = lines[y].Insert(0, "  ");
				}
			}
			if (lines[num].IndexOfAny(new char[] { '}', ']' }) != -1)
			{
				for (int z = num; z < lines.Length; z++)
				{
					if (lines[z].Length > 2 && lines[z].StartsWith("  "))
					{
						lines[z] = lines[z].Remove(0, 2);
					}
				}
			}
		}
		StringBuilder stringBuilder = new StringBuilder();
		foreach (string item in lines)
		{
			stringBuilder.AppendLine(item);
		}
		// Drops the newline that the last AppendLine added.
		return stringBuilder.ToString(0, stringBuilder.Length - Environment.NewLine.Length);
	}
	
	public string ReplacementText = string.Empty;

	private static readonly string Marker = "-------------------------";
}
