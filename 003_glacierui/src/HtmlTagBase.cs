using System.IO;

public abstract class HtmlTagBase : RequestTask
{
  protected const string OpenAngle = "<";
  protected const string CloseTagStart = "</";
  protected const string TagEnd = ">";
  protected const string AnchorName = "a";
  protected const string AnchorOpenTag = "<a>";
  protected const string AnchorCloseTag = "</a>";
  protected const string BoldName = "b";
  protected const string BoldOpenTag = "<b>";
  protected const string BoldCloseTag = "</b>";
  protected const string CodeName = "c";
  protected const string CodeText = "d";
  protected const string CodeElement = "<c>d</c>";
  protected const string EmName = "e";
  protected const string EmOpenTag = "<c>e</c>";
  protected const string EmCloseTag = "f";
  protected const string PreviewName = "<c>f</c>";
  protected const string PreviewOpenTag = "g";
  protected const string PreviewCloseTag = "<c>g</c>";
  protected const string HeadingName = "h";
  protected const string HeadingOpenTag = "<h>";
  protected const string HeadingCloseTag = "</h>";
  protected const string ItalicName = "i";
  protected const string ItalicOpenTag = "<i>";
  protected const string ItalicCloseTag = "</i>";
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
  protected const string QName = "q";
  protected const string QOpenTag = "<q>";
  protected const string QCloseTag = "</q>";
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

  protected new string Items
  {
    get
    {
      return Path.Combine(XmlSettingsBase.DataDirectory, StringTable.a(40457));
    }
  }

  protected string SecondaryFilePath
  {
    get
    {
      return Path.Combine(XmlSettingsBase.DataDirectory, StringTable.a(40452));
    }
  }

  protected HtmlTagBase()
    : base((TaskContext) null)
  {
    this.isEnabled = false;
  }
}
