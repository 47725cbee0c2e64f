/*
 * Holds one storage account profile: label, user, vault, recorded entries, a region code and the
 * access and secret keys in both plaintext and encrypted form. Subclasses supply region maps and
 * prices, and CreateProvider picks the subclass. The key and region setters re-encrypt through
 * CipherFacade with the current region code and key version, and ToXml writes only the encrypted
 * forms. FromXml restores only ciphertext, so TryToDecryptAccessKeys must succeed before the keys
 * are usable.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml;

public abstract class StorageProvider
{
	public string Label;
	public string Username;
	private string accessKey;
	private string encryptedAccessKey;
	private string secretKey;
	private string encryptedSecretKey;
	public string VaultName;

	public abstract glacier_ui.StorageType StorageType{get;}
	public abstract Dictionary<string, string> GetRegionCodeToNameMap();
	public abstract Dictionary<string, string> GetRegionCodeToApiEndpointMap();
	public abstract float GetRetrievalPricePerGb(string _region_code);

	public virtual string AccessKey
	{
		get{return accessKey;}
		set
		{
			// Non-empty values are trimmed first; unlike the RegionCode setter, this encrypts even
			// a null or empty value.
			accessKey = string.IsNullOrEmpty(value) ? value : value.Trim();
			// Encrypts with the key version this profile currently holds.
			encryptedAccessKey = CipherFacade.Encrypt(accessKey, RegionCode, keyVersion);
		}
	}

	public virtual string SecretKey
	{
		get{return secretKey;}
		set
		{
			secretKey = string.IsNullOrEmpty(value) ? value : value.Trim();
			encryptedSecretKey = CipherFacade.Encrypt(secretKey, RegionCode, keyVersion);
		}
	}

	/// <summary>
	/// The base profile has no token: reading gives null, and setting throws unless a subclass
	/// overrides it.
	/// </summary>
	public virtual string Token
	{
		get{return null;}
		set{throw new NotSupportedException();}
	}
	
	/// <summary>
	/// True when either plaintext key is null or empty, which is also how a failed decryption is
	/// detected below.
	/// </summary>
	public bool NeedsCredentials {get{return (string.IsNullOrEmpty(accessKey) || string.IsNullOrEmpty(secretKey));}}

	/// <summary>
	/// Tries the stored region code first, then shows the password dialog until both keys decrypt
	/// to non-empty text or the user cancels. On success a legacy version 1 profile is re-encrypted
	/// under version 2.
	/// </summary>
	public virtual bool TryToDecryptAccessKeys()
	{
		accessKey = CipherFacade.Decrypt(encryptedAccessKey, RegionCode, keyVersion);
		secretKey = CipherFacade.Decrypt(encryptedSecretKey, RegionCode, keyVersion);

		bool cancelled = false;
		PasswordDialog dialog = new PasswordDialog(Username);   //allow the user to login

		while(NeedsCredentials && !cancelled)
		{
			if(DialogResult.OK != dialog.ShowDialog())
			{
				cancelled = true;
				break;
			}

			// Goes through the property setter, so an empty password becomes the default region
			// code before decryption is retried.
			RegionCode = dialog.Password;

			accessKey = CipherFacade.Decrypt(encryptedAccessKey, RegionCode, keyVersion);
			secretKey = CipherFacade.Decrypt(encryptedSecretKey, RegionCode, keyVersion);

			if(NeedsCredentials)
			{
				dialog.SetErrorVisible(true);   //decryption failed
			}
		}

		bool returnCode = !cancelled && !NeedsCredentials;

		if(returnCode && keyVersion == LegacyKeyVersion)
		{
			keyVersion = CurrentKeyVersion;
			encryptedAccessKey = CipherFacade.Encrypt(accessKey, RegionCode, keyVersion);
			encryptedSecretKey = CipherFacade.Encrypt(secretKey, RegionCode, keyVersion);
		}

		return returnCode;
	}

	/// <summary>
	/// Null or empty input resets to the default code, and any non-empty plaintext key is
	/// re-encrypted under the new code so the ciphertext matches it.
	/// </summary>
	public string RegionCode {get{return regionCode;} set{regionCode = string.IsNullOrEmpty(value) ? DefaultRegionCode:value;
												if(string.IsNullOrEmpty(accessKey) == false)encryptedAccessKey = CipherFacade.Encrypt(accessKey, regionCode, keyVersion);
												if(string.IsNullOrEmpty(secretKey) == false)encryptedSecretKey = CipherFacade.Encrypt(secretKey, regionCode, keyVersion);}}

	public bool HasRegionOverride {get{return RegionCode != DefaultRegionCode;}}
	/// <summary>
	/// Reading returns a copy taken under the lock, so callers can iterate it while other threads
	/// add or remove entries; setting null just clears the list.
	/// </summary>
	public Entry[] Entries {get{Entry[] r; lock(entryList){r = entryList.ToArray();} return r;}
					  set{lock(entryList){entryList.Clear(); if(value != null)entryList.AddRange(value);}}}

	public void AddEntry(Entry operation) {lock(entryList) entryList.Add(operation);}

	public void RemoveEntry(Entry operation) {lock(entryList) entryList.Remove(operation);}


	
	//this factory method is the only entry point for object construction
	public static StorageProvider CreateProvider(glacier_ui.StorageType storageType)
	{
		switch(storageType)
		{
		case glacier_ui.StorageType.Glacier: return new Arguments();
		case glacier_ui.StorageType.GlacierChina: return new GlacierChinaProfile();
		case glacier_ui.StorageType.GlacierGovCloud: return new GlacierGovCloudProfile();
		case glacier_ui.StorageType.GlacierViaIAMRole: return new GlacierIamRoleStorage();
		}

		// Storage types other than the four handled above are logged here and fall back to a new
		// Arguments, as Glacier does.
		Diagnostics2.ErrorLogger.j(StringTable2.a(19564) + storageType.ToString());

		return new Arguments();
	}

	/// <summary>
	/// Loads the subclass map on first use; a subclass returning an empty map is asked again on
	/// every read.
	/// </summary>
	private Dictionary<string, string> RegionNames {get{ Dictionary<string, string> r; lock(regionNameMap){if(regionNameMap.Count < 1)regionNameMap = GetRegionCodeToNameMap(); r = regionNameMap;} return r;}}
	private Dictionary<string, string> RegionEndpoints {get{ Dictionary<string, string> r; lock(regionEndpointMap){if(regionEndpointMap.Count < 1)regionEndpointMap = GetRegionCodeToApiEndpointMap(); r = regionEndpointMap;} return r;}}
	/// <summary>
	/// Yields the first display name in the map's enumeration order; DefaultRegionName maps it back
	/// to its code.
	/// </summary>
	public string FirstRegionCode {get{return RegionDisplayNames[0];}}
	public string DefaultRegionName {get{return FindRegionCodeByName(FirstRegionCode);}}
	public bool HasMultipleRegions {get{return RegionNames.Count > 1;}}
	public string[] RegionDisplayNames {get{var r = new string[RegionNames.Count]; RegionNames.Values.CopyTo(r, 0); return r;}}
	public string[] RegionCodes {get{var r = new string[RegionNames.Count]; RegionNames.Keys.CopyTo(r, 0); return r;}}

	/// <summary>
	/// Linear search over display names; an unknown name returns the first region's code instead of
	/// failing.
	/// </summary>
	public string FindRegionCodeByName(string _region_name)
	{
		foreach(string key in RegionNames.Keys)
		{
			if(_region_name==RegionNames[key])
			{
				return key;
			}
		}

		return DefaultRegionName;  //default to the first/default
	}

	public string GetRegionNameOrDefault(string _region_code)
	{
		// A null, empty or unknown code, judged by the endpoint map, yields the first display
		// name.
		if(string.IsNullOrEmpty(_region_code))return FirstRegionCode;
		if(RegionEndpoints.ContainsKey(_region_code)==false){return FirstRegionCode;}
		return RegionNames[_region_code];
	}

	public string GetRegionEndpoint(string _region_code)
	{
		return RegionEndpoints[_region_code];
	}

	public float GetRetrievalPricePerByte(string _region_code)
	{
		// 1073741824 is 2^30 bytes, so a price of 0.01 per GB gives about 9.31e-12 per byte.
		return GetRetrievalPricePerGb(_region_code) / 1073741824f;  //convert per-GB retrieval pricing info to per-byte
	}

	//this outputs a bunch of XML which is broadly human readable, suitable for saving the vital elements of a
	//StorageProvider object to disk such that the object can if need be re-constructed from that file
	public string ToXml()
	{
		Entry op;
		Entry[] ops;
		int j;

		StringBuilder sb = new StringBuilder(); //BEGIN outputting a bunch of XML
		sb.Append(StringTable2.a(19726));
		// Label, Username and VaultName are escaped for XML; the encrypted keys and version number
		// are written as they stand.
		sb.AppendFormat(StringTable2.a(19753), SecurityElement.Escape(Label));
		sb.AppendFormat(StringTable2.a(19741), (int)StorageType);
		sb.AppendFormat(StringTable2.a(19649), SecurityElement.Escape(Username));
		sb.AppendFormat(StringTable2.a(19622), encryptedAccessKey);
		sb.AppendFormat(StringTable2.a(19698), encryptedSecretKey);
		sb.AppendFormat(StringTable2.a(19750), SecurityElement.Escape(VaultName));
		sb.AppendFormat(StringTable2.a(19643), keyVersion.ToString());

		// The entries section is left out when there are none, and FromXml accepts its absence.
		if(Entries.Length > 0)
		{
			sb.Append(StringTable2.a(19768));
			ops = Entries;
			for(j = 0;j < ops.Length; ++j)
			{
				op = ops[j];
				sb.Append(op.a());
			}
			sb.Append(StringTable2.a(19777));
		}

		sb.Append(StringTable2.a(19827));  //END outputting a bunch of XML

		return sb.ToString();
	}

	//this static method is the preferred way to convert the contents of a file object to a StorageProvider
	public static StorageProvider FromXml(XmlNode xmlNode)
	{
		// A missing storage type element gives the enum default, but the key, label, user and
		// vault elements must exist or InnerText on a null element throws. Fields are set
		// directly, bypassing the setters, so nothing is re-encrypted and the region code stays at
		// its default.
		glacier_ui.StorageType storageType = default(glacier_ui.StorageType);
		XmlElement csXmlNode = xmlNode[StringTable2.a(19822)];
		if(csXmlNode != null)storageType = (glacier_ui.StorageType)int.Parse(csXmlNode.InnerText);

		StorageProvider r = StorageProvider.CreateProvider(storageType);

		r.encryptedAccessKey = xmlNode[StringTable2.a(19811)].InnerText;
		r.encryptedSecretKey = xmlNode[StringTable2.a(19869)].InnerText;
		r.Label = xmlNode[StringTable2.a(19841)].InnerText;
		r.Username = xmlNode[StringTable2.a(19902)].InnerText;
		r.VaultName = xmlNode[StringTable2.a(19844)].InnerText;
		if(xmlNode[StringTable2.a(19863)] != null && !string.IsNullOrEmpty(xmlNode[StringTable2.a(19863)].InnerText))
		{
			r.keyVersion = int.Parse(xmlNode[StringTable2.a(19863)].InnerText);
		}
		else
		{
			// Files without a version count as legacy, so the next successful
			// TryToDecryptAccessKeys re-encrypts them under the current version.
			r.keyVersion = LegacyKeyVersion;
		}
		if(xmlNode[StringTable2.a(19891)] != null)
		{
			if(xmlNode[StringTable2.a(19891)].HasChildNodes)
			{
				foreach(XmlNode operationXml in xmlNode[StringTable2.a(19891)].ChildNodes)
				{
					r.AddEntry(Entry.b(operationXml));
				}
			}
		}
		return r;
	}

	/// <summary>
	/// Replaces the stored total for bucketName: it is reset to zero, then each given Result's d
	/// value is added, so repeating a call with the same files does not double it.
	/// </summary>
	public void RecordUsage(string bucketName, Result[] _localVersionFile)
	{
		lock(usageByName)
		{
			if(false == usageByName.ContainsKey(bucketName))
			{
				usageByName.Add(bucketName, 0);
			}
			else
			{
				usageByName[bucketName] = 0;
			}

			foreach(Result file in _localVersionFile)
			{
				usageByName[bucketName] += file.d;
			}        
		}
	}

	/// <summary>
	/// Sums every bucket's total under the same lock RecordUsage uses.
	/// </summary>
	public long TotalUsage
	{
		get
		{
			long bytesTotalForAllBuckets = 0;
			lock(usageByName)
			{
				foreach(string key in usageByName.Keys)
				{
					bytesTotalForAllBuckets += usageByName[key];
				}
			}
			return bytesTotalForAllBuckets;
		}
	}

	private static readonly string DefaultRegionCode = StringTable2.a(19874);
	private const int LegacyKeyVersion = 1;
	private const int CurrentKeyVersion = LegacyKeyVersion+1;
	/// <summary>
	/// New profiles start at the current version; FromXml overwrites this from the file.
	/// </summary>
	private int keyVersion = CurrentKeyVersion;
	private string regionCode = DefaultRegionCode;
	private List<Entry> entryList = new List<Entry>(); //this is a container for recording operations
	private Dictionary<string,string> regionNameMap = new Dictionary<string,string>(); //map of available regions
	private Dictionary<string,string> regionEndpointMap = new Dictionary<string,string>(); //map of region endpoints
	private Dictionary<string,long> usageByName = new Dictionary<string,long>();
}
