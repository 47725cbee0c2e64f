/*
 * Holds a Result-based entry with an extra Identifier and converts it to and from an XML element
 * whose children carry the key, value and identifier. FromXml takes an already parsed node while
 * ToXml returns text, so callers parse that text before reading it back.
 */
using System.Text;
using System.Xml;

    public class Entry : Result
    {
        public Entry(string key, string value, string identifier) : base(key)
        {
            this.Value = value;
            this.Identifier = identifier;
        }

        /// <summary>
        /// Key and value children are required: a missing one makes the indexer return null and
        /// InnerText throw. The identifier child is optional and leaves Identifier null when
        /// absent.
        /// </summary>
        public static Entry FromXml(XmlNode xmlNode)
        {
            string innerXml = null;
            if (xmlNode[StringTable2.a(20309)] != null)
            {
                innerXml = xmlNode[StringTable2.a(20309)].InnerText;
            }
            return new Entry(xmlNode[StringTable2.a(20307)].InnerText, xmlNode[StringTable2.a(20305)].InnerText, innerXml);
        }

        public string ToXml()
        {
            System.Text.StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat(StringTable2.a(20280), StringTable2.a(20263));
            stringBuilder.AppendFormat(StringTable2.a(20286), StringTable2.a(20307), System.Security.SecurityElement.Escape(this.Key));
            stringBuilder.AppendFormat(StringTable2.a(20286), StringTable2.a(20305), System.Security.SecurityElement.Escape(this.Value));
            stringBuilder.AppendFormat(StringTable2.a(20286), StringTable2.a(20309), System.Security.SecurityElement.Escape(this.Identifier));
            stringBuilder.AppendFormat(StringTable2.a(20269), StringTable2.a(20263));
            return stringBuilder.ToString();
        }

        public string Identifier;
    }
