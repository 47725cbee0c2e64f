/*
 * Abstract base for ApiRequest subclasses that build angle-bracket markup. It supplies
 * single-letter element names, open and close tags for most of them, samples that wrap a letter
 * inside the c element, and two paths under the application data folder. The constructor passes
 * null to the ApiRequest base and clears Initialized.
 */
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

public abstract class MarkupTextItem : ApiRequest
{
	protected const string OpenAngle = "<";
	protected const string CloseTagOpen = "</";
	protected const string CloseAngle = ">";
	protected const string AnchorName = "a";

	protected const string AnchorOpenTag = "<a>";
	protected const string AnchorCloseTag = "</a>";
	protected const string BoldName = "b";

	protected const string BoldOpenTag = "<b>";
	protected const string BoldCloseTag = "</b>";
	protected const string CodeName = "c";

	protected const string CodeDefinitionName = "d";

	/// <summary>
	/// Unlike the paired tag constants, each Sample string is a whole c element whose content is
	/// another letter; this one is the c element holding d.
	/// </summary>
	protected const string CodeTagSample = "<c>d</c>";
	protected const string EmName = "e";

	protected const string EmTagSample = "<c>e</c>";
	protected const string FName = "f";

	protected const string FTagSample = "<c>f</c>";
	protected const string GName = "g";

	protected const string GTagSample = "<c>g</c>";
	protected const string HName = "h";

	protected const string HOpenTag = "<h>";
	protected const string HCloseTag = "</h>";

	protected const string IName = "i";
	protected const string IOpenTag = "<i>";
	protected const string ICloseTag = "</i>";

	protected const string JName = "j";
	protected const string JOpenTag = "<j>";
	protected const string JCloseTag = "</j>";

	protected const string KName = "k";
	protected const string KOpenTag = "<k>";
	protected const string KCloseTag = "</k>";

	protected const string LName = "l";
	protected const string LOpenTag = "<l>";
	protected const string LCloseTag = "</l>";

	protected const string MName = "m";
	protected const string MOpenTag = "<m>";
	protected const string MCloseTag = "</m>";

	protected const string NName = "n";
	protected const string NOpenTag = "<n>";
	protected const string NCloseTag = "</n>";

	protected const string OName = "o";
	protected const string OOpenTag = "<o>";
	protected const string OCloseTag = "</o>";

	protected const string PName = "p";
	protected const string POpenTag = "<p>";
	protected const string PCloseTag = "</p>";

	protected const string RName = "r";
	protected const string ROpenTag = "<r>";
	protected const string RCloseTag = "</r>";

	protected const string SName = "s";
	protected const string SOpenTag = "<s>";
	protected const string SCloseTag = "</s>";

	protected const string TName = "t";
	protected const string TOpenTag = "<t>";
	protected const string TCloseTag = "</t>";

	protected const string UName = "u";
	protected const string UOpenTag = "<u>";
	protected const string UCloseTag = "</u>";

	protected const string VName = "v";
	protected const string VOpenTag = "<v>";
	protected const string VCloseTag = "</v>";

	protected const string XName = "x";

	protected const string YName = "y";
	protected const string YTagSample = "<c>y</c>";

	/// <summary>
	/// Inside this class and its subclasses this string property hides the ItemKind-valued Entries
	/// that DownloadListItem reads through ApiRequest, so code here needs base.Entries or a cast to
	/// reach that one.
	/// </summary>
	protected string Entries
	{
		get
		{
			// The path is recombined on every read, so it follows changes to AppDataFolder; the
			// file name comes from the string resources.
			return Path.Combine(PersistentSettings.AppDataFolder, StringResources.GetString(53756));
		}
	}

	protected string LogPath
	{
		get
		{
			return Path.Combine(PersistentSettings.AppDataFolder, StringResources.GetString(53743));
		}
	}

	protected MarkupTextItem() : base(null)
	{
		this.Initialized = false;
	}
}
