/*
 * Converts an entry built on SyncRecord, which adds a Digest string, to and from a small XML
 * fragment. ToXml writes three escaped child values through resource format strings, and
 * FromXmlNode reads the same three names back from a node.
 */
using System.Text;
using System.Xml;
using System.Security;

public class ManifestEntry : SyncRecord
{
	public string Digest;

	public ManifestEntry(string id, string name, string digest) : base( id )
	{
		this.b = name;
		this.Digest = digest;
	}

	public string ToXml()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat( StringResources.GetString( 30789 ), StringResources.GetString( 31161 ) );
		stringBuilder.AppendFormat( StringResources.GetString( 30792 ), StringResources.GetString( 31143 ), SecurityElement.Escape( this.a ) );
		stringBuilder.AppendFormat( StringResources.GetString( 30792 ), StringResources.GetString( 31141 ), SecurityElement.Escape( this.b ) );
		stringBuilder.AppendFormat( StringResources.GetString( 30792 ), StringResources.GetString( 31665 ), SecurityElement.Escape( this.Digest ) );
		stringBuilder.AppendFormat( StringResources.GetString( 30799 ), StringResources.GetString( 31161 ) );
		return stringBuilder.ToString();
	}

	/// <summary>
	/// The children named by ids 31143 and 31141 are required: if either is missing, the indexer
	/// returns null and InnerText throws. The child named by 31665 is optional, and Digest stays
	/// null when it is absent.
	/// </summary>
	public static ManifestEntry FromXmlNode(XmlNode node)
	{
		string text = null;
		if ( node[ StringResources.GetString( 31665 ) ] != null )
		{
			text = node[ StringResources.GetString( 31665 ) ].InnerText;
		}
		return new ManifestEntry( node[ StringResources.GetString( 31143 ) ].InnerText, node[ StringResources.GetString( 31141 ) ].InnerText, text );
	}
}
