/// <summary>
/// The window program's product texts and help topics, under the names its files use; they are
/// the same texts the other parts read from UiText.
/// </summary>
public static class ReportTexts
{
	// The help topic of the one-line input dialog.
	public static string Logout { get { return UiText.Link34; } }
}
