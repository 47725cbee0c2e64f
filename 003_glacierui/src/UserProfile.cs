/*
 * Holds a user record and converts it to and from an encrypted text form. Serialize writes the
 * fields as XML and encrypts it with CryptoDispatcher method 2 under the key field. It then
 * Base64-encodes the ASCII bytes of the result and inserts a separator after every 40 characters.
 * Deserialize reverses the Base64 and the decryption with the same key and reads the fields back
 * by the same element names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;
using Newtonsoft.Json;

public class UserProfile
{
	/// <summary>
	/// Serialize and Deserialize share these names, so renaming one breaks reading previously
	/// written data.
	/// </summary>
	private static readonly string RootElement = StringResources.GetString(31161);
	private static readonly string NameElement = StringResources.GetString(31143);
	private static readonly string AliasElement = StringResources.GetString(31141);
	private static readonly string ItemsElement = StringResources.GetString(31665);
	private static readonly string ItemElement = StringResources.GetString(31669);
	private static readonly string TagElement = StringResources.GetString(31667);
	private static readonly string NoteElement = StringResources.GetString(31679);
	private static readonly string TimestampElement = StringResources.GetString(12601);
	private readonly string key = StringResources.GetString(56403);
	public string Name = string.Empty;
	public string Alias = string.Empty;
	public string[] Items = new string[0];
	public string Tag = string.Empty;
	public string Note = string.Empty;
	/// <summary>
	/// MaxValue means no timestamp: Serialize omits the element, and Deserialize keeps this value
	/// when the element is absent.
	/// </summary>
	public DateTime Timestamp = DateTime.MaxValue;
	
	/// <summary>
	/// Deserialize creates the profile with this constructor and then fills it; it also needs the
	/// key field initialized here.
	/// </summary>
	private UserProfile()
	{
	}
	
	public UserProfile(string name, string alias, string[] items, string tag, string note, DateTime timestamp)
	{
		Name = name;
		Alias = alias;
		Items = items;
		Tag = tag;
		Note = note;
		Timestamp = timestamp;
	}
	
	public virtual string Serialize()
	{
		StringBuilder builder = new StringBuilder();
		
		builder.AppendFormat(StringResources.GetString(30789), RootElement);
		
		builder.AppendFormat(StringResources.GetString(30792), NameElement, SecurityElement.Escape(Name));
		
		// Alias, Tag, Note and Timestamp are written only when set, while Name is always written.
		if (!string.IsNullOrEmpty(Alias))
		{
			builder.AppendFormat(StringResources.GetString(30792), AliasElement, SecurityElement.Escape(Alias));
		}
		
		builder.AppendFormat(StringResources.GetString(30789), ItemsElement);
		
		// Items must be non-null; each item becomes one escaped child element inside the items
		// element.
		foreach (var item in Items)
		{
			builder.AppendFormat(StringResources.GetString(30792), ItemElement, SecurityElement.Escape(item));
		}
		
		builder.AppendFormat(StringResources.GetString(30799), ItemsElement);
		
		if (!string.IsNullOrEmpty(Tag))
		{
			builder.AppendFormat(StringResources.GetString(30792), TagElement, SecurityElement.Escape(Tag));
		}
		
		if (!string.IsNullOrEmpty(Note))
		{
			builder.AppendFormat(StringResources.GetString(30792), NoteElement, SecurityElement.Escape(Note));
		}
		
		if (DateTime.MaxValue != Timestamp)
		{
			// ToBinary keeps the DateTime Kind, so FromBinary in Deserialize restores the same
			// value.
			builder.AppendFormat(StringResources.GetString(30792), TimestampElement, SecurityElement.Escape(Timestamp.ToBinary().ToString()));
		}
		
		builder.AppendFormat(StringResources.GetString(30799), RootElement);
		
		var encoded = Convert.ToBase64String(new ASCIIEncoding().GetBytes(CryptoDispatcher.Encrypt(builder.ToString(), key, 2)));
		
		string result = null;
		
		int column = 0;
		
		for (int index = 0; index < encoded.Length; index++)
		{
			char character = encoded[index];
			
			result += character.ToString();
			
			// The comparison happens before the increment, so the separator follows index 39 and
			// then every further 40 characters; an 80-character string gets two separators.
			if (column++ == 39)
			{
				result += StringResources.GetString(31572);
				
				column = 0;
			}
		}
		
		return result;
	}
	
	public static UserProfile Deserialize(string text)
	{
		UserProfile profile = new UserProfile();
		
		XmlDocument document = new XmlDocument();
		
		string xml = string.Empty;
		
		xml = new ASCIIEncoding().GetString(Convert.FromBase64String(text));
		
		// A cipher rejection returns null here instead of throwing.
		xml = CryptoDispatcher.Decrypt(xml, profile.key, 2);
		
		document.LoadXml(xml);
		
		// Name has no null check, so the XML must contain a name element.
		profile.Name = document.DocumentElement[NameElement].InnerText;
		
		if (document.DocumentElement[AliasElement] != null)
		{
			profile.Alias = document.DocumentElement[AliasElement].InnerText;
		}
		
		var items = new List<string>();
		
		// Every child of the items element counts as an item, whatever its element name.
		foreach (XmlNode node in document.DocumentElement[ItemsElement])
		{
			items.Add(node.InnerText);
		}
		
		profile.Items = items.ToArray();
		
		if (document.DocumentElement[TagElement] != null)
		{
			profile.Tag = document.DocumentElement[TagElement].InnerText;
		}
		
		if (document.DocumentElement[NoteElement] != null)
		{
			profile.Note = document.DocumentElement[NoteElement].InnerText;
		}
		
		if (document.DocumentElement[TimestampElement] != null)
		{
			profile.Timestamp = DateTime.FromBinary(long.Parse(document.DocumentElement[TimestampElement].InnerText));
		}
		
		return profile;
	}
}
