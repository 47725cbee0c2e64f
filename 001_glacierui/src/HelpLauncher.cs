/*
 * Opens help through WinForms Help.ShowHelp with no parent control; every public method ends in
 * ShowHelpTopic.
 */
using System.Windows.Forms;

public class HelpLauncher
{
    // The name another part calls ShowHelpTopic by.
    public static void ShowHelpFile(string fileName) { ShowHelpTopic(fileName); }
    public static void a(string fileName) { ShowHelpTopic(fileName); }

    public static void ShowHelpTopic(string fileName)
    {
        Help.ShowHelp(null, fileName);
    }

    public static void ShowOnlineHelp(string webPageUrl)
    {
        // The page address is URL-encoded first so its own ? and & characters stay inside the url
        // parameter.
        ShowHelpTopic(string.Format("mitarex/www/redirectnoframe.php?url={0}", System.Web.HttpUtility.UrlEncode(webPageUrl)));
    }
}
