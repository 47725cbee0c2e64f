/// <summary>
/// The window program's product texts and help topics, under the names its files use; they are
/// the same texts the other parts read from UiText.
/// </summary>
public static class ReportTexts
{
	public static string CompanyName { get { return UiText.Publisher; } }

	public static string Import { get { return UiText.Link30; } }

	public static string Export { get { return UiText.Link31; } }

	public static string Prompt(string suffix) { return UiText.BuildLinkMessage(suffix); }

	// The help topic of the one-line input dialog.
	public static string Logout { get { return UiText.Link34; } }
}
