/*
 * OpenHelpUrl URL-encodes a topic into a string-table format and opens the result through
 * Help.ShowHelp with no parent control.
 */
using System.Windows.Forms;
using System.Web;

public class HelpLauncher
{
	public static void ShowHelpTopic(string url)
	{
		Help.ShowHelp(null, url);
	}

	public static void OpenHelpUrl(string topic)
	{
		HelpLauncher.ShowHelpTopic(string.Format(StringTable.a(41800), HttpUtility.UrlEncode(topic)));
	}
}
