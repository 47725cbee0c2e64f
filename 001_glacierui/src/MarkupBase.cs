/*
 * Abstract DownloadJob base that supplies string constants for a markup made of one-letter tags,
 * plus two file paths inside the settings folder. Its constructor passes null to the base and
 * turns off resuming.
 */
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ionic.Zip;

public abstract class MarkupBase : DownloadJob
{
	protected const string OpenAngle = "<";
	protected const string CloseTagStart = "</";
	protected const string CloseAngle = ">";
	
	/// <summary>
	/// Most tags have a name, an open form and a close form built from the angle constants above.
	/// The c tag instead wraps the single-letter values d, e, f, g and y, and x has only a name.
	/// </summary>
	protected const string
		AnchorTagName = "a",
		AnchorOpenTag = "<a>",
		AnchorCloseTag = "</a>",
	
		BoldTagName = "b",
		BoldOpenTag = "<b>",
		BoldCloseTag = "</b>",
	
		CodeTagName = "c",
		CodeValueD = "d",
		CodeValueDWrapped = "<c>d</c>",
	
		CodeValueE = "e",
		CodeValueEWrapped = "<c>e</c>",
	
		CodeValueF = "f",
		CodeValueFWrapped = "<c>f</c>",
	
		CodeValueG = "g",
		CodeValueGWrapped = "<c>g</c>",
	
		HeadingTagName = "h",
		HeadingOpenTag = "<h>",
		HeadingCloseTag = "</h>",
		
		ItalicTagName = "i",
		ItalicOpenTag = "<i>",
		ItalicCloseTag = "</i>",
		
		ListItemTagName = "j",
		ListItemOpenTag = "<j>",
		ListItemCloseTag = "</j>",
	
		KeyTagName = "k",
		KeyOpenTag = "<k>",
		KeyCloseTag = "</k>",
	
		LinkTagName = "l",
		LinkOpenTag = "<l>",
		LinkCloseTag = "</l>",
	
		MarkTagName = "m",
		MarkOpenTag = "<m>",
		MarkCloseTag = "</m>",

		NoteTagName = "n",
		NoteOpenTag = "<n>",		
		NoteCloseTag = "</n>",
	
		OrderedTagName = "o",
		OrderedOpenTag = "<o>",
		OrderedCloseTag = "</o>",
	
		ParagraphTagName = "p",
		ParagraphOpenTag = "<p>",
		ParagraphCloseTag = "</p>",
	
		RowTagName = "r",
		RowOpenTag = "<r>",
		RowCloseTag = "</r>",

		SpanTagName = "s",
		SpanOpenTag = "<s>",
		SpanCloseTag = "</s>",

		TableTagName = "t",
		TableOpenTag = "<t>",
		TableCloseTag = "</t>",

		UnderlineTagName = "u",
		UnderlineOpenTag = "<u>",
		UnderlineCloseTag = "</u>",

		ValueTagName = "v",
		ValueOpenTag = "<v>",
		ValueCloseTag = "</v>",
	
		XTagName = "x",
	
		YTagName = "y",
		YTagWrapped = "<c>y</c>";
	
	/// <summary>
	/// Both paths are rebuilt from PersistentSettings.SettingsFolder on each read.
	/// </summary>
	protected string ConfigFilePath
	{
		get
		{
			return Path.Combine(PersistentSettings.SettingsFolder, "mu_outputs.txt");
		}
	}
	
	protected string StatePath
	{
		get
		{
			return Path.Combine(PersistentSettings.SettingsFolder, "ArchivesRegistry.xml");
		}
	}
	
	/// <summary>
	/// Jobs derived from this base cannot resume.
	/// </summary>
	protected MarkupBase() : base(null)
	{
		canResume = false;
	}
}
