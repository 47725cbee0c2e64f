/*
 * Holds two strings inherited from PageModel and TaskContext, plus a title, and converts them to
 * and from a small XML fragment. ToXml wraps three child elements in one outer element and escapes
 * each value with SecurityElement.Escape. FromXml reads the children back by element name; the
 * title may be absent, but the other two elements must be present.
 */
using System.Security;
using System.Text;
using System.Xml;

public class EntryResult : PageModel
{
	public string Title;

	public EntryResult(string primary, string secondary, string title) : base(primary)
	{
		// This goes through the TaskContext setter, which ignores a null or empty value, so in
		// that case Secondary reads back as string.Empty.
		this.Secondary = secondary;
		this.Title = title;
	}

	public string ToXml()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat(StringTable.a(16204), StringTable.a(16237));
		stringBuilder.AppendFormat(StringTable.a(16198), StringTable.a(16159), SecurityElement.Escape(this.Primary));
		stringBuilder.AppendFormat(StringTable.a(16198), StringTable.a(16155), SecurityElement.Escape(this.Secondary));
		stringBuilder.AppendFormat(StringTable.a(16198), StringTable.a(16229), SecurityElement.Escape(this.Title));
		stringBuilder.AppendFormat(StringTable.a(16247), StringTable.a(16237));
		return stringBuilder.ToString();
	}

	public static EntryResult FromXml(XmlNode node)
	{
		string text = null;
		// A missing title element leaves Title null instead of failing.
		if (node[StringTable.a(16229)] != null)
		{
			text = node[StringTable.a(16229)].InnerText;
		}
		// These two lookups are not null-checked, so if either element is absent the InnerText
		// access throws NullReferenceException.
		return new EntryResult(node[StringTable.a(16159)].InnerText, node[StringTable.a(16155)].InnerText, text);
	}
}
