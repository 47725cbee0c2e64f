/*
 * An EntryRecord that carries an extra Details string and round-trips its first value, second
 * value and details through a small XML element. ToXml writes three escaped child elements under
 * the same root and element names that DataRecord.ToXml uses, and FromXmlNode rebuilds the entry
 * from such a node.
 */
using System.Xml;
using System.Text;
using System.Security;

public class XmlEntry : EntryRecord
{
    public string Details;

    // The names the other parts call the details by.
    public string Identifier { get { return Details; } set { Details = value; } }
    public string e { get { return Details; } }

    // ********************************************************
    public XmlEntry(string first, string second, string details) : base(first)
    {
        // Set after the base constructor; an empty second value is ignored and reads back as
        // empty.
        SecondValue = second;
        Details = details;
    }

    // ********************************************************
    public string ToXml()
    {
        // Construct and return the XML.
        StringBuilder builder = new StringBuilder();

        builder.AppendFormat(StringTable.a(22544), StringTable.a(22636));
        builder.AppendFormat(StringTable.a(22554), StringTable.a(22642), SecurityElement.Escape(FirstValue));
        // The values are escaped here and decoded again through InnerText in FromXmlNode.
        builder.AppendFormat(StringTable.a(22554), StringTable.a(22640), SecurityElement.Escape(SecondValue));
        builder.AppendFormat(StringTable.a(22554), StringTable.a(19827), SecurityElement.Escape(Details));
        builder.AppendFormat(StringTable.a(22629), StringTable.a(22636));
        return builder.ToString();
    }

    // ********************************************************
    public static XmlEntry FromXmlNode(XmlNode node)
    {
        string details = null;
        // Details is optional and stays null when its element is absent; the first and second
        // elements are required, and a missing one makes InnerText throw.
        if (node[StringTable.a(19827)] != null)
        {
            details = node[StringTable.a(19827)].InnerText;
        }

        return new XmlEntry(
            node[StringTable.a(22642)].InnerText,
            node[StringTable.a(22640)].InnerText,
            details);
    }
}
