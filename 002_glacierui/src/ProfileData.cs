/*
 * Holds profile fields and turns them into an encrypted, colon-separated text block. Serialize
 * writes the fields as XML elements whose names come from static fields, encrypts that XML through
 * CipherFacade with method 2 and the instance outerKey, Base64-encodes the ASCII bytes of the
 * result, and inserts a colon after every 40 characters. Deserialize Base64-decodes its input,
 * decrypts it with the same key and method, and reads the elements back. Fields whose elements are
 * absent keep their defaults. Both methods depend on the same element names.
 */
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// ProfileData.
/// </summary>
public class ProfileData
{
	public string Name = string.Empty;
	public string Label = string.Empty;
	public string[] Tags = new string[0];
	public string Email = string.Empty;
	public string Website = string.Empty;
	public DateTime Expires = DateTime.MaxValue;

	/// <summary>
	/// The element names are set once in the static constructor and are shared by Serialize and
	/// Deserialize, so a change here changes both the written format and the expected one.
	/// </summary>
	private static readonly string root;
	private static readonly string vaultNameKey;
	private static readonly string accessKeyKey;
	private static readonly string secretKeysKey;
	private static readonly string secretKeyKey;
	private static readonly string tokenKey;
	private static readonly string presharedKeyKey;
	private static readonly string maxDateKey;
	/// <summary>
	/// Because this key is an instance field, Deserialize must create an empty profile before it
	/// can decrypt.
	/// </summary>
	private readonly string outerKey = "OUTER_KEY_PLACEHOLDER";

	static ProfileData()
	{
		root = "Root";
		vaultNameKey = "VaultName";
		accessKeyKey = "AccessKey";
		secretKeysKey = "SecretKeys";
		secretKeyKey = "SecretKey";
		tokenKey = "Token";
		presharedKeyKey = "PresharedKey";
		maxDateKey = "MaxDate";
	}

	/// <summary>
	/// Constructor.
	/// </summary>
	private ProfileData()
	{
	}

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="label">Label.</param>
	/// <param name="tags">Tags.</param>
	/// <param name="email">Email.</param>
	/// <param name="website">Website.</param>
	/// <param name="expires">Expiry date.</param>
	public ProfileData( string name, string label, string[] tags, string email, string website, DateTime expires )
	{
		this.Name = name;
		this.Label = label;
		// The caller's array is stored as given, not copied.
		this.Tags = tags;
		this.Email = email;
		this.Website = website;
		this.Expires = expires;
	}

	/// <summary>
	/// Serialize.
	/// </summary>
	/// <returns>Encoded text.</returns>
	public virtual string Serialize()
	{
		System.Text.StringBuilder xml = new System.Text.StringBuilder();

		xml.AppendFormat( "<{0}>", root );
		{
			// The name element is always written, even when Name is empty; Escape turns characters
			// such as & and < into entities.
			xml.AppendFormat( "<{0}>{1}</{0}>", vaultNameKey, System.Security.SecurityElement.Escape( Name ) );

			// Empty optional fields are left out, and Deserialize then keeps their default values.
			if ( !string.IsNullOrEmpty( Label ) )
			{
				xml.AppendFormat( "<{0}>{1}</{0}>", accessKeyKey, System.Security.SecurityElement.Escape( Label ) );
			}
			// The SecretKeys wrapper is written even when there are no tags, because Deserialize
			// enumerates it unconditionally.
			xml.AppendFormat( "<{0}>", secretKeysKey );
			{
				for ( int i = 0; i < this.Tags.Length; i++ )
				{
					string secretKey = this.Tags[i];
					xml.AppendFormat( "<{0}>{1}</{0}>", secretKeyKey, System.Security.SecurityElement.Escape( secretKey ) );
				}
			}
			xml.AppendFormat( "</{0}>", secretKeysKey );

			if ( !string.IsNullOrEmpty( Email ) )
			{
				xml.AppendFormat( "<{0}>{1}</{0}>", tokenKey, System.Security.SecurityElement.Escape( Email ) );
			}
			if ( !string.IsNullOrEmpty( Website ) )
			{
				xml.AppendFormat( "<{0}>{1}</{0}>", presharedKeyKey, System.Security.SecurityElement.Escape( Website ) );
			}
			// DateTime.MaxValue means no expiry and is omitted; any other value is stored as the
			// signed decimal of ToBinary, which keeps its DateTimeKind.
			if ( this.Expires != DateTime.MaxValue )
			{
				xml.AppendFormat( "<{0}>{1}</{0}>", maxDateKey, System.Security.SecurityElement.Escape( this.Expires.ToBinary().ToString() ) );
			}
		}
		xml.AppendFormat( "</{0}>", root );

		string encryptedBase64String = Convert.ToBase64String( new System.Text.ASCIIEncoding().GetBytes( CipherFacade.Encrypt( xml.ToString(), outerKey, 2 ) ) );

		string result = null;
		// A colon follows every 40th character, so a 100-character string becomes 40, colon, 40,
		// colon, 20. A length that is an exact multiple of 40 ends with a colon, and an empty
		// string leaves result null.
		int column = 0;
		for ( int index = 0; index < encryptedBase64String.Length; index++ )
		{
			result = result + encryptedBase64String[index];
			if ( column++ == 39 )
			{
				result += ":";
				column = 0;
			}
		}

		return result;
	}

	/// <summary>
	/// Deserialize.
	/// </summary>
	/// <param name="source">Source.</param>
	/// <returns>ProfileData.</returns>
	public static ProfileData Deserialize( string source )
	{
		ProfileData profile = new ProfileData();

		string xmlString = CipherFacade.Decrypt( new System.Text.ASCIIEncoding().GetString( Convert.FromBase64String( source ) ), profile.outerKey, 2 );

		System.Xml.XmlDocument xml = new XmlDocument();
		// With no resolver, LoadXml fetches no external DTDs or entities.
		xml.XmlResolver = null;
		xml.LoadXml( xmlString );

		// This element is required, because a missing one makes the indexer return null and
		// InnerText throw.
		profile.Name = xml.DocumentElement[ProfileData.vaultNameKey].InnerText;

		if ( xml.DocumentElement[ProfileData.accessKeyKey] != null )
		{
			profile.Label = xml.DocumentElement[ProfileData.accessKeyKey].InnerText;
		}

		List<string> secretkeys = new List<string>();
		// Every child node is taken as a tag regardless of its element name, in document order.
		foreach ( XmlNode secretkeyNode in xml.DocumentElement[ProfileData.secretKeysKey] )
		{
			secretkeys.Add( secretkeyNode.InnerText );
		}
		profile.Tags = secretkeys.ToArray();

		if ( xml.DocumentElement[ProfileData.tokenKey] != null )
		{
			profile.Email = xml.DocumentElement[ProfileData.tokenKey].InnerText;
		}
		if ( xml.DocumentElement[ProfileData.presharedKeyKey] != null )
		{
			profile.Website = xml.DocumentElement[ProfileData.presharedKeyKey].InnerText;
		}
		if ( xml.DocumentElement[ProfileData.maxDateKey] != null )
		{
			// FromBinary reverses ToBinary and restores the stored DateTimeKind.
			profile.Expires = DateTime.FromBinary( long.Parse( xml.DocumentElement[ProfileData.maxDateKey].InnerText ) );
		}

		return profile;
	}
}
