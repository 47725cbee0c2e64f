/*
 * Holds one entry's settings (enabled flag, entry name, title, comment, Ionic.Zlib compression
 * level and tag) and converts them to and from an XML fragment. It also derives a command argument
 * string and a display line from them. ToXml writes each field as a child element under a root
 * element, and FromXml reads the same child names back, so both depend on the names set once in
 * the static constructor. The level travels as its integer value and the enabled flag as its bool
 * text.
 */
using System;
using System.Text;
using System.Xml;

public class PhoneNumberMatch
{
  public string EntryName;
  public string Title;
  public string Comment;
  public Ionic.Zlib.CompressionLevel Level;
  public string Tag;
  /// <summary>
  /// ToXml and FromXml share these element names, so changing one changes both the XML that is
  /// written and the XML that is expected.
  /// </summary>
  private static readonly string RootElement;
  private static readonly string EnabledElement;
  private static readonly string EntryNameElement;
  private static readonly string TitleElement;
  private static readonly string CommentElement;
  private static readonly string LevelElement;
  private static readonly string TagElement;
  /// <summary>
  /// Defaults to true for entries built with the parameterless constructor.
  /// </summary>
  public bool Enabled = true;
  public PhoneNumberMatch()
  {
  }

  public PhoneNumberMatch(bool enabled, string entryName, string title, string comment, Ionic.Zlib.CompressionLevel level, string tag)
  {
    Enabled = enabled;
    EntryName = entryName;
    this.Title = title;
    this.Comment = comment;
    this.Level = level;
    this.Tag = tag;
  }

  public string ToXml()
  {
    StringBuilder builder = new StringBuilder();
    builder.AppendFormat(StringTable2.a(20280), RootElement);
    builder.AppendFormat(StringTable2.a(20286), EnabledElement, Enabled);
    // Text fields are escaped so XML special characters in them survive the round trip; the flag
    // and the level need no escaping.
    builder.AppendFormat(StringTable2.a(20286), EntryNameElement, System.Security.SecurityElement.Escape(EntryName));
    builder.AppendFormat(StringTable2.a(20286), TitleElement, System.Security.SecurityElement.Escape(this.Title));
    builder.AppendFormat(StringTable2.a(20286), CommentElement, System.Security.SecurityElement.Escape(this.Comment));
    builder.AppendFormat(StringTable2.a(20286), LevelElement, (int)this.Level);
    builder.AppendFormat(StringTable2.a(20286), TagElement, System.Security.SecurityElement.Escape(this.Tag));
    builder.AppendFormat(StringTable2.a(20269), RootElement);
    return builder.ToString();
  }

  public static PhoneNumberMatch FromXml(XmlNode node)
  {
    // Each child is looked up by name, so a missing element makes the indexer return null and the
    // InnerText access throws. A non-integer level or flag text other than true or false also
    // throws from Parse.
    return new PhoneNumberMatch(bool.Parse(node[EnabledElement].InnerText), node[EntryNameElement].InnerText, node[TitleElement].InnerText, node[CommentElement].InnerText, (Ionic.Zlib.CompressionLevel)int.Parse(node[LevelElement].InnerText), node[TagElement].InnerText);
  }

  public string CommandArguments
  {
    get
    {
      string arguments = string.Empty;
      // Only a level above zero adds the first piece. The tag's value itself is never inserted;
      // only whether it is empty decides the second piece, and with neither present the result is
      // an empty string.
      if ((int)this.Level > 0)
      {
        arguments += StringTable2.a(24454);
      }
      if (!string.IsNullOrEmpty(this.Tag))
      {
        arguments += StringTable2.a(24499);
      }
      return arguments.Trim();
    }
  }

  public override string ToString()
  {
    string format = StringTable2.a(24480);
    object[] values = new object[4];
    // Fills the four placeholders of the format text in order: enabled label, title, comment, then
    // the derived arguments.
    values[0] = Enabled ? StringTable2.a(24513) : StringTable2.a(24520);
    values[1] = this.Title;
    values[2] = this.Comment;
    values[3] = CommandArguments;
    return string.Format(format, values);
  }

  /// <summary>
  /// Runs before any member of the class is used, so the element names are set before ToXml or
  /// FromXml read them.
  /// </summary>
  static PhoneNumberMatch()
  {
    RootElement = StringTable2.a(20263);
    EnabledElement = StringTable2.a(20307);
    EntryNameElement = StringTable2.a(20305);
    TitleElement = StringTable2.a(20309);
    CommentElement = StringTable2.a(20313);
    LevelElement = StringTable2.a(20317);
    TagElement = StringTable2.a(20319);
  }
}
