/*
 * A TextBox that rewrites its own text. SetSanitizedText and the handling of window message 770
 * both pass text through SanitizeText. SanitizeText deletes or swaps a set of resource-defined
 * substrings, then re-indents lines by bracket nesting. After message 770, the quoted value after
 * ValueMarker is first replaced by ReplacementText.
 */
using System;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;

public class SanitizedTextBox : TextBox
{
	public string ReplacementText = string.Empty;

	private static readonly string ValueMarker = StringResources.GetString(20444);

	[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
	protected override void WndProc(ref Message m)
	{
		base.WndProc(ref m);
		// The base handler runs first, so the rewrite sees the text as the message left it. The
		// replacement is applied before sanitizing.
		if (770 == m.Msg)
		{
			this.Text = SanitizedTextBox.ReplaceQuotedValue(this.Text, this.ReplacementText);
			this.Text = SanitizedTextBox.SanitizeText(this.Text);
		}
	}

	public void SetSanitizedText(string text)
	{
		this.Text = SanitizedTextBox.SanitizeText(text);
	}

	private static string ReplaceQuotedValue(string text, string replacement)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		int start = text.IndexOf(SanitizedTextBox.ValueMarker);
		if (start < 0)
		{
			return text;
		}
		// The value begins one character past where the marker starts and runs up to the next
		// double quote.
		start++;
		int end = text.IndexOf('"', start);
		// An empty value is left alone, since string.Replace throws on an empty old value.
		if (end <= start)
		{
			return text;
		}
		string value = text.Substring(start, end - start);
		// Every occurrence of the value is replaced, not only the one after the marker.
		return text.Replace(value, replacement);
	}

	public static string SanitizeText(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			// Null and empty input both give an empty string, so SetSanitizedText(null) clears the
			// box.
			return string.Empty;
		}
		string[] lines = text.Replace(StringResources.GetString(20467), "").Replace(StringResources.GetString(20465), "").Replace(StringResources.GetString(20479), "").Replace(StringResources.GetString(20477), "").Replace(StringResources.GetString(20475), StringResources.GetString(20473)).Replace(StringResources.GetString(28909), StringResources.GetString(20454)).Replace(StringResources.GetString(20451), StringResources.GetString(20449)).Replace(StringResources.GetString(20462), StringResources.GetString(20460)).Replace(StringResources.GetString(28887), StringResources.GetString(20457)).Replace(StringResources.GetString(20438), StringResources.GetString(20435)).Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
		// An opener line indents all following lines. A closer line drops the indent from itself
		// and all following lines, skipping lines of two characters or fewer. Cost grows
		// with the square of the line count.
		int i = 0;
		while (i < lines.Length)
		{
			if (-1 != lines[i].IndexOfAny(new char[]
			{
				'{',
				'['
			}))
			{
				for (int j = i + 1; j < lines.Length; j++)
				{
					lines[j] = lines[j].Insert(0, StringResources.GetString(20447));
				}
			}
			// A line holding both an opener and a closer, such as "{}", first indents the
			// following lines. It then strips that indent again from those longer than two
			// characters.
			if (-1 != lines[i].IndexOfAny(new char[]
			{
				'}',
				']'
			}))
			{
				for (int j = i; j < lines.Length; j++)
				{
					if (lines[j].Length > 2 && lines[j].StartsWith(StringResources.GetString(20447)))
					{
						lines[j] = lines[j].Remove(0, 2);
					}
				}
			}
			i++;
		}
		StringBuilder stringBuilder = new StringBuilder();
		// AppendLine ends every line; the break after the last one is cut off again.
		foreach (string line in lines)
		{
			stringBuilder.AppendLine(line);
		}
		return stringBuilder.ToString(0, stringBuilder.Length - Environment.NewLine.Length);
	}
}
