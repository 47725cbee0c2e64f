/*
 * Describes one page of content and converts it between three forms: a deserialized JSON
 * dictionary (FromDictionary), a JSON string (ToJson) and an XML fragment (ToXml and FromXml). A
 * range is held as Start plus Count, both -1 when absent, and both writers check HasRange before
 * they emit it. Each reader starts from the field defaults and overwrites only the values it
 * finds, so a missing key or element keeps its default.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Security;

public class PageDescriptor
{
	public string KindName;
	public string Name;
	public long Length;
	public string Author;
	public bool IsActive;
	public long Version;
	public string Description;
	public string Range;
	public string Category;
	public string Label;
	public string Note;
	public string Source;
	public ContentKind Kind = ContentKind.b;
	/// <summary>
	/// Meta is non-null after construction, and ToXml appends Meta.a() on every call.
	/// </summary>
	public MetaBlock Meta = new MetaBlock(null, new AppContext2(null));
	public Availability Status = Availability.d;
	public DateTime Timestamp = DateTime.MinValue;
	public long Start = -1L;
	public long Count = -1L;

	/// <summary>
	/// True only when Start is at least 0 and Count at least 1. For example, Start 0 with Count 10
	/// is a range, while the -1 defaults or a Count of 0 are not.
	/// </summary>
	public bool HasRange
	{
		get
		{
			return this.Start >= 0L && this.Count > 0L;
		}
	}

	/// <summary>
	/// data must be a Dictionary&lt;string, object&gt;; any other object makes the as-cast null,
	/// and the first ContainsKey then throws. Each value is read only when its key is present and
	/// non-null, and it goes through ToString before parsing. The long, bool and DateTime parses
	/// throw on malformed text; only the meta parse is caught.
	/// </summary>
	public static PageDescriptor FromDictionary(object data)
	{
		PageDescriptor descriptor = new PageDescriptor();
		Dictionary<string, object> dictionary = data as Dictionary<string, object>;
		if ( dictionary.ContainsKey( StringResources.GetString( 28580 ) ) && dictionary[ StringResources.GetString( 28580 ) ] != null )
		{
			descriptor.KindName = dictionary[ StringResources.GetString( 28580 ) ].ToString();
			// KindName is compared with its own pair of resource strings. On no match the name is
			// still kept in KindName, and Kind stays at its default ContentKind.b.
			if ( StringResources.GetString( 20321 ) == descriptor.KindName )
			{
				descriptor.Kind = ContentKind.a;
			}
			else if ( StringResources.GetString( 20304 ) == descriptor.KindName )
			{
				descriptor.Kind = ContentKind.b;
			}
			else
			{
				Logger.Logger.j( string.Format( StringResources.GetString( 20301 ), descriptor.KindName ) );
			}
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 12436 ) ) && dictionary[ StringResources.GetString( 12436 ) ] != null )
		{
			descriptor.Name = dictionary[ StringResources.GetString( 12436 ) ].ToString();
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 12442 ) ) && dictionary[ StringResources.GetString( 12442 ) ] != null )
		{
			descriptor.Length = long.Parse( dictionary[ StringResources.GetString( 12442 ) ].ToString() );
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 12535 ) ) && dictionary[ StringResources.GetString( 12535 ) ] != null )
		{
			descriptor.Author = dictionary[ StringResources.GetString( 12535 ) ].ToString();
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 12513 ) ) && dictionary[ StringResources.GetString( 12513 ) ] != null )
		{
			descriptor.IsActive = bool.Parse( dictionary[ StringResources.GetString( 12513 ) ].ToString() );
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 20272 ) ) && dictionary[ StringResources.GetString( 20272 ) ] != null )
		{
			descriptor.Timestamp = DateTime.Parse( dictionary[ StringResources.GetString( 20272 ) ].ToString() );
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 12503 ) ) && dictionary[ StringResources.GetString( 12503 ) ] != null )
		{
			descriptor.Version = long.Parse( dictionary[ StringResources.GetString( 12503 ) ].ToString() );
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 12482 ) ) && dictionary[ StringResources.GetString( 12482 ) ] != null )
		{
			string text = dictionary[ StringResources.GetString( 12482 ) ].ToString();
			// If MetaBlock.b throws, the exception is caught and Meta keeps its initializer value,
			// so one bad meta value does not abort the whole read.
			try
			{
				descriptor.Meta = MetaBlock.b( text );
			}
			catch ( Exception ex )
			{
				Logger.Logger.j( string.Format( StringResources.GetString( 12339 ), text, ex.ToString() ) );
			}
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 12413 ) ) && dictionary[ StringResources.GetString( 12413 ) ] != null )
		{
			descriptor.Description = dictionary[ StringResources.GetString( 12413 ) ].ToString();
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 12391 ) ) && dictionary[ StringResources.GetString( 12391 ) ] != null )
		{
			descriptor.Range = dictionary[ StringResources.GetString( 12391 ) ].ToString();
			// The text is split on '-' into an inclusive first and last position. Example:
			// "100-199" gives Start 100 and Count 199 - 100 + 1 = 100. Without a second part, or
			// with non-numeric parts, this throws. Length is read earlier, so the check below can
			// use it.
			string[] array = descriptor.Range.Split( new char[]
			{
				'-'
			} );
			descriptor.Start = long.Parse( array[ 0 ] );
			descriptor.Count = long.Parse( array[ 1 ] ) - descriptor.Start + 1L;
			// A range that starts at 0 and covers all Length positions is cleared to -1/-1, so
			// HasRange becomes false. Example: Length 500 with "0-499" gives Count 500, which
			// matches Length and is reset. Range keeps the original text.
			if ( descriptor.Start == 0L && descriptor.Count == descriptor.Length )
			{
				descriptor.Count = ( descriptor.Start = -1L );
			}
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 12372 ) ) && dictionary[ StringResources.GetString( 12372 ) ] != null )
		{
			descriptor.Category = dictionary[ StringResources.GetString( 12372 ) ].ToString();
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 12357 ) ) && dictionary[ StringResources.GetString( 12357 ) ] != null )
		{
			descriptor.Label = dictionary[ StringResources.GetString( 12357 ) ].ToString();
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 12362 ) ) && dictionary[ StringResources.GetString( 12362 ) ] != null )
		{
			descriptor.Note = dictionary[ StringResources.GetString( 12362 ) ].ToString();
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 20340 ) ) && dictionary[ StringResources.GetString( 20340 ) ] != null )
		{
			descriptor.Source = dictionary[ StringResources.GetString( 20340 ) ].ToString();
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 12732 ) ) && dictionary[ StringResources.GetString( 12732 ) ] != null )
		{
			descriptor.Status = KindNames.ParseKind( dictionary[ StringResources.GetString( 12732 ) ].ToString() );
		}
		return descriptor;
	}

	/// <summary>
	/// Kind is always added. Name, Meta, the range and Status are added only when set, and fields
	/// such as Length, Author and Timestamp are not included. The dictionary is serialized with
	/// JavaScriptSerializer.
	/// </summary>
	public string ToJson()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add( StringResources.GetString( 29278 ), KindToString( this.Kind ) );
		if ( !string.IsNullOrEmpty( this.Name ) )
		{
			dictionary.Add( StringResources.GetString( 12436 ), this.Name );
		}
		if ( this.Meta != null )
		{
			dictionary.Add( StringResources.GetString( 12711 ), this.Meta.a() );
		}
		if ( this.HasRange )
		{
			// This is the inverse of the range parse: Start 100 with Count 100 gives 100 and 199
			// through format 12715.
			dictionary.Add( StringResources.GetString( 12391 ), string.Format( StringResources.GetString( 12715 ), this.Start, this.Start + this.Count - 1L ) );
		}
		if ( Availability.d != this.Status )
		{
			dictionary.Add( StringResources.GetString( 12732 ), KindNames.ToText( this.Status ) );
		}
		return new System.Web.Script.Serialization.JavaScriptSerializer().Serialize( dictionary );
	}

	/// <summary>
	/// Children sit between formats 30789 and 30799, both given the name from id 31161, and each
	/// child goes through format 30792 as name then value. Text values are escaped; numbers and the
	/// Meta.a() text are appended as they are. Empty strings and a zero Length or Version are
	/// skipped. Timestamp, IsActive, Label, Note, Source and Range are never written, so FromXml
	/// returns their defaults.
	/// </summary>
	public string ToXml()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat( StringResources.GetString( 30789 ), StringResources.GetString( 31161 ) );
		stringBuilder.AppendFormat( StringResources.GetString( 30792 ), StringResources.GetString( 31143 ), KindToString( this.Kind ) );
		stringBuilder.Append( this.Meta.a() );
		if ( !string.IsNullOrEmpty( this.Name ) )
		{
			stringBuilder.AppendFormat( StringResources.GetString( 30792 ), StringResources.GetString( 31141 ), SecurityElement.Escape( this.Name ) );
		}
		if ( this.Length != 0L )
		{
			stringBuilder.AppendFormat( StringResources.GetString( 30792 ), StringResources.GetString( 31665 ), this.Length );
		}
		if ( !string.IsNullOrEmpty( this.Author ) )
		{
			stringBuilder.AppendFormat( StringResources.GetString( 30792 ), StringResources.GetString( 31669 ), SecurityElement.Escape( this.Author ) );
		}
		if ( !string.IsNullOrEmpty( this.Description ) )
		{
			stringBuilder.AppendFormat( StringResources.GetString( 30792 ), StringResources.GetString( 31667 ), SecurityElement.Escape( this.Description ) );
		}
		if ( !string.IsNullOrEmpty( this.Category ) )
		{
			stringBuilder.AppendFormat( StringResources.GetString( 30792 ), StringResources.GetString( 31679 ), SecurityElement.Escape( this.Category ) );
		}
		if ( this.HasRange )
		{
			stringBuilder.AppendFormat( StringResources.GetString( 30792 ), StringResources.GetString( 12601 ), this.Start );
			stringBuilder.AppendFormat( StringResources.GetString( 30792 ), StringResources.GetString( 25083 ), this.Count );
		}
		if ( Availability.d != this.Status )
		{
			// Status is written as its integer, which FromXml casts back with int.Parse.
			stringBuilder.AppendFormat( StringResources.GetString( 30792 ), StringResources.GetString( 12583 ), ( int )this.Status );
		}
		if ( this.Version != 0L )
		{
			stringBuilder.AppendFormat( StringResources.GetString( 30792 ), StringResources.GetString( 12581 ), this.Version );
		}
		stringBuilder.AppendFormat( StringResources.GetString( 30799 ), StringResources.GetString( 31161 ) );
		return stringBuilder.ToString();
	}

	public static PageDescriptor FromXml(string xml)
	{
		XmlDocument xmlDocument = new XmlDocument();
		// With no resolver, LoadXml does not fetch external entities or DTDs named in the input.
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml( xml );
		PageDescriptor descriptor = new PageDescriptor();
		// The kind child is required: without it the indexer returns null and InnerText throws.
		// Every later child is optional.
		descriptor.Kind = PageDescriptor.ParseKind( xmlDocument.DocumentElement[ StringResources.GetString( 31143 ) ].InnerText );
		if ( xmlDocument.DocumentElement[ MetaBlock.bp_ ] != null )
		{
			// The whole element, tags included (OuterXml), is passed to MetaBlock.b.
			descriptor.Meta = MetaBlock.b( xmlDocument.DocumentElement[ MetaBlock.bp_ ].OuterXml );
		}
		if ( xmlDocument.DocumentElement[ StringResources.GetString( 31141 ) ] != null )
		{
			descriptor.Name = xmlDocument.DocumentElement[ StringResources.GetString( 31141 ) ].InnerText;
		}
		if ( xmlDocument.DocumentElement[ StringResources.GetString( 31665 ) ] != null )
		{
			descriptor.Length = long.Parse( xmlDocument.DocumentElement[ StringResources.GetString( 31665 ) ].InnerText );
		}
		if ( xmlDocument.DocumentElement[ StringResources.GetString( 31669 ) ] != null )
		{
			descriptor.Author = xmlDocument.DocumentElement[ StringResources.GetString( 31669 ) ].InnerText;
		}
		if ( xmlDocument.DocumentElement[ StringResources.GetString( 31667 ) ] != null )
		{
			descriptor.Description = xmlDocument.DocumentElement[ StringResources.GetString( 31667 ) ].InnerText;
		}
		if ( xmlDocument.DocumentElement[ StringResources.GetString( 31679 ) ] != null )
		{
			descriptor.Category = xmlDocument.DocumentElement[ StringResources.GetString( 31679 ) ].InnerText;
		}
		if ( xmlDocument.DocumentElement[ StringResources.GetString( 12601 ) ] != null )
		{
			// Start and Count are taken as written, unlike FromDictionary, which derives Count
			// from a first-last pair. HasRange then decides whether they form a range.
			descriptor.Start = long.Parse( xmlDocument.DocumentElement[ StringResources.GetString( 12601 ) ].InnerText );
		}
		if ( xmlDocument.DocumentElement[ StringResources.GetString( 25083 ) ] != null )
		{
			descriptor.Count = long.Parse( xmlDocument.DocumentElement[ StringResources.GetString( 25083 ) ].InnerText );
		}
		if ( xmlDocument.DocumentElement[ StringResources.GetString( 12583 ) ] != null )
		{
			descriptor.Status = ( Availability )int.Parse( xmlDocument.DocumentElement[ StringResources.GetString( 12583 ) ].InnerText );
		}
		if ( xmlDocument.DocumentElement[ StringResources.GetString( 12581 ) ] != null )
		{
			descriptor.Version = long.Parse( xmlDocument.DocumentElement[ StringResources.GetString( 12581 ) ].InnerText );
		}
		return descriptor;
	}

	/// <summary>
	/// ContentKind.a and ContentKind.b map to the two strings that ParseKind accepts back. Any
	/// other value, such as ContentKind.c, calls Logger.Logger.j and returns null.
	/// </summary>
	public static string KindToString(ContentKind kind)
	{
		if ( ContentKind.a == kind )
		{
			return StringResources.GetString( 12691 );
		}
		if ( ContentKind.b == kind )
		{
			return StringResources.GetString( 12673 );
		}
		Logger.Logger.j( StringResources.GetString( 12797 ) );
		return null;
	}

	/// <summary>
	/// Text matching neither string, null included, calls Logger.Logger.j and returns
	/// ContentKind.c. These ids differ from the pair FromDictionary uses for KindName.
	/// </summary>
	public static ContentKind ParseKind(string text)
	{
		if ( StringResources.GetString( 12691 ) == text )
		{
			return ContentKind.a;
		}
		if ( StringResources.GetString( 12673 ) == text )
		{
			return ContentKind.b;
		}
		Logger.Logger.j( StringResources.GetString( 12763 ) );
		return ContentKind.c;
	}
}
