/*
 * Holds one storage account's settings and credentials and converts them to and from XML. Keys are
 * kept both in plain form and encrypted through CryptoDispatcher, with Region and an encryption
 * mode as inputs, so changing a key or Region re-encrypts the stored copy that ToXmlString writes.
 * FromXml restores only the encrypted copies, so TryToDecryptAccessKeys must run before the plain
 * keys can be used. Subclasses, chosen by CreateForAccountType, supply the region table that the
 * lookup helpers search, and the archive list and vault sizes are guarded by locks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using glacier_ui;

public abstract class GlacierAccount
{
	protected GlacierAccount() { }

	public string Description;
	public string AccountId;
	public string ProfileName;

	/// <summary>
	/// Fixed per subclass; its integer value is what ToXmlString writes and FromXml passes to
	/// CreateForAccountType.
	/// </summary>
	public abstract AccountType AccountType { get; }

	/// <summary>
	/// Region table searched by the lookup helpers below; entry 0 is treated as the primary region,
	/// so an empty table makes the Primary* properties throw.
	/// </summary>
	public abstract ValueEntry[] Regions { get; }

	private string accessKey;
	private string encryptedAccessKey;
	public virtual string AccessKey
	{
		get
		{
			return accessKey;
		}
		set
		{
			// Null and empty values are stored unchanged; anything else is trimmed before
			// encryption, so " abc " is stored and encrypted as "abc".
			accessKey = string.IsNullOrEmpty(value) ? value : value.Trim();
			encryptedAccessKey = CryptoDispatcher.Encrypt(accessKey, Region, encryptionMode);
		}
	}

	private string secretKey;
	private string encryptedSecretKey;
	public virtual string SecretKey
	{
		get
		{
			return secretKey;
		}
		set
		{
			secretKey = string.IsNullOrEmpty(value) ? value : value.Trim();
			encryptedSecretKey = CryptoDispatcher.Encrypt(secretKey, Region, encryptionMode);
		}
	}

	/// <summary>
	/// Token is unsupported in the base class: it reads as null and setting it throws, so only a
	/// subclass that overrides it can store one.
	/// </summary>
	public virtual string Token
	{
		get
		{
			return null;
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	// code identifying the scheme used to encrypt the stored keys. See CryptoDispatcher.Encrypt().
	private int encryptionMode = 3;
	public bool NeedsCredentials
	{
		get
		{
			// Accounts read by FromXml start with both plain keys null, so this stays true until
			// TryToDecryptAccessKeys succeeds or the keys are set directly.
			return string.IsNullOrEmpty(accessKey) || string.IsNullOrEmpty(secretKey);
		}
	}
	/// <summary>
	/// Returns true only when both keys decrypt to non-empty values; a cancelled dialog returns
	/// false and leaves whatever the last decryption attempt produced.
	/// </summary>
	public virtual bool TryToDecryptAccessKeys()
	{
		// First tries the current Region; the dialog opens only if that leaves a key empty.
		accessKey = CryptoDispatcher.Decrypt(encryptedAccessKey, Region, encryptionMode);
		secretKey = CryptoDispatcher.Decrypt(encryptedSecretKey, Region, encryptionMode);

		var success = false;

		var form = new CredentialsForm(AccountId);

		while (NeedsCredentials && success == false)
		{
			if (DialogResult.OK != form.ShowDialog())
			{
				// Cancel is recorded as success only to end the loop; the decrypted flag below
				// turns it into a false result.
				success = true;
				break;
			}

			// The entered value goes through the Region setter, which falls back to DefaultRegion
			// for an empty entry before the retry below uses it.
			Region = form.Password;

			accessKey = CryptoDispatcher.Decrypt(encryptedAccessKey, Region, encryptionMode);
			secretKey = CryptoDispatcher.Decrypt(encryptedSecretKey, Region, encryptionMode);

			if (NeedsCredentials)
			{
				// force the user to enter secret keys again...
				form.RequireKeys(true);
			}
		}

		var decrypted = success == false && NeedsCredentials == false;

		// Keys stored under mode 1 or 2 are re-encrypted under mode 3 once they are readable, so
		// the next ToXmlString saves them in the newer scheme.
		if (encryptionMode <= 2 && decrypted)
		{
			encryptionMode = 3;
			encryptedAccessKey = CryptoDispatcher.Encrypt(accessKey, Region, encryptionMode);
			encryptedSecretKey = CryptoDispatcher.Encrypt(secretKey, Region, encryptionMode);
		}
		return decrypted;
	}

	public bool IsEnabled = true; // NOTE: backward compat: defaults true because older versions didn't have a setting to enable/disable

	public string Region
	{
		get
		{
			return region;
		}
		set
		{
			// Setting null or empty restores DefaultRegion; because Region feeds the encryption,
			// each held key is re-encrypted so the stored copies match the new value.
			region = string.IsNullOrEmpty(value) ? DefaultRegion : value;
			if (string.IsNullOrEmpty(accessKey) == false)
			{
				encryptedAccessKey = CryptoDispatcher.Encrypt(accessKey, region, encryptionMode);
			}
			if (string.IsNullOrEmpty(secretKey) == false)
			{
				encryptedSecretKey = CryptoDispatcher.Encrypt(secretKey, region, encryptionMode);
			}
		}
	}
	private string region = DefaultRegion;
	public bool HasCustomRegion
	{
		get
		{
			return Region != DefaultRegion;
		}
	}

	private string tag;
	public virtual string Tag
	{
		get
		{
			return this.tag;
		}
		set
		{
			this.tag = value;
		}
	}

	private List<ManifestEntry> archives = new List<ManifestEntry>();
	/// <summary>
	/// Reading returns a copy taken under the lock, so callers may enumerate it while other threads
	/// add or remove entries; setting null just clears the list.
	/// </summary>
	public ManifestEntry[] Archives
	{
		get
		{
			lock (archives) return this.archives.ToArray();
		}
		set
		{
			lock (this.archives)
			{
				this.archives.Clear();
				if (value != null)
					this.archives.AddRange(value);
			}
		}
	}
	public void AddArchive(ManifestEntry archive)
	{
		lock (archives) this.archives.Add(archive);
	}
	public void RemoveArchive(ManifestEntry archive)
	{
		lock (archives) this.archives.Remove(archive);
	}

	public static GlacierAccount CreateForAccountType(AccountType accountType)
	{
		switch (accountType)
		{
		case AccountType.Glacier: return new GlacierAccount2();
		case AccountType.GlacierChina: return new GlacierChinaAccount();
		case AccountType.GlacierGovCloud: return new GlacierGovCloudAccount();
		case AccountType.GlacierViaIAMRole: return new IamRoleAccount();
		case AccountType.GlacierViaEnvironmentVariables: return new EnvironmentVariableAccount();
		case AccountType.GlacierViaConfigFile: return new ConfigFileAccount();
		}
		// An unknown type is logged and falls back to the standard account rather than failing the
		// load.
		Logger.Logger.Error(StringResources.GetString(28964) + accountType.ToString());
		return new GlacierAccount2();
	}

	public string PrimaryRegionName
	{
		get { return Regions[0].Title; }
	}
	public string PrimaryRegionCode
	{
		get { return Regions[0].Name; }
	}
	public string PrimaryEndpoint
	{
		get { return Regions[0].DisplayName; }
	}
	public bool HasMultipleRegions
	{
		get { return Regions.Length > 1; }
	}

	public string[] RegionNames
	{
		get
		{
			List<string> strs = new List<string>();
			for (int i = 0; i < Regions.Length; i++)
			{
				ValueEntry r = Regions[i];
				strs.Add(r.Title);
			}
			return strs.ToArray();
		}
	}

	/// <summary>
	/// These lookups fall back to the primary region's value when nothing matches, so an unknown or
	/// null input never yields null.
	/// </summary>
	public string GetRegionCodeByName(string regionName)
	{
		for (int i = 0; i < Regions.Length; i++)
		{
			ValueEntry r = Regions[i];
			if (regionName == r.Title)
				return r.Name;
		}
		return PrimaryRegionCode;
	}

	public string GetRegionNameByCode(string regionCode)
	{
		for (int i = 0; i < Regions.Length; i++)
		{
			ValueEntry r = Regions[i];
			if (regionCode == r.Name)
				return r.Title;
		}
		return PrimaryRegionName;
	}

	public virtual string GetApiEndpoint(string _region_code)
	{
		for (int i = 0; i < Regions.Length; i++)
		{
			ValueEntry r = Regions[i];
			if (_region_code == r.Name)
				return r.DisplayName;
		}
		return PrimaryEndpoint;
	}

	/// <summary>
	/// The Availability value indexes the entry's Values array directly; an unknown region code
	/// gives float.MaxValue.
	/// </summary>
	public float GetRegionRate(Availability availability, string regionCode)
	{
		for (int i = 0; i < Regions.Length; i++)
		{
			ValueEntry r = Regions[i];
			if (regionCode == r.Name)
				return r.Values[(int)availability];
		}
		return float.MaxValue;
	}

	public string[] EnabledRegionCodes
	{
		get
		{
			return enabledRegionCodes;
		}
		set
		{
			// Null becomes an empty array, so the getter and ToXmlString never see null.
			enabledRegionCodes = value == null ? new string[0] : value;
			List<string> codes = new List<string>(enabledRegionCodes);
			// Each region's IsEnabled flag is recomputed from the code list on every assignment.
			for (int i = 0; i < Regions.Length; i++)
			{
				ValueEntry r = Regions[i];
				r.IsEnabled = codes.Contains(r.Name) == false;
			}
		}
	}
	private string[] enabledRegionCodes = new string[0];

	public string ToXmlString()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(StringResources.GetString(29045));
		// Text fields pass through SecurityElement.Escape; the encrypted keys and numeric values
		// are written without escaping.
		sb.AppendFormat(StringResources.GetString(29406), SecurityElement.Escape(Description));
		sb.AppendFormat(StringResources.GetString(29007), (int)AccountType);
		sb.AppendFormat(StringResources.GetString(29051), SecurityElement.Escape(AccountId));
		sb.AppendFormat(StringResources.GetString(29320), IsEnabled.ToString());
		sb.AppendFormat(StringResources.GetString(29433), encryptedAccessKey);
		sb.AppendFormat(StringResources.GetString(29331), encryptedSecretKey);
		sb.AppendFormat(StringResources.GetString(29034), SecurityElement.Escape(ProfileName));
		sb.AppendFormat(StringResources.GetString(29374), encryptionMode.ToString());
		// The archive section and the tag are written only when present, while the region-code
		// section is always written, even when empty.
		if (Archives.Length > 0)
		{
			sb.Append(StringResources.GetString(29377));
			ManifestEntry[] entries = Archives;
			for (int i = 0; i < entries.Length; i++)
			{
				ManifestEntry entry = entries[i];
				sb.Append(entry.ToXml());
			}
			sb.Append(StringResources.GetString(29232));
		}
		if (string.IsNullOrEmpty(Tag) == false)
		{
			sb.AppendFormat(StringResources.GetString(29230), SecurityElement.Escape(Tag));
		}

		sb.Append(StringResources.GetString(29215));
		var ss = EnabledRegionCodes;
		for (int i = 0; i < ss.Length; i++)
		{
			string s = ss[i];
			sb.AppendFormat(StringResources.GetString(29197), s);
		}
		sb.Append(StringResources.GetString(29308));

		sb.Append(StringResources.GetString(29289));
		return sb.ToString();
	}

	public static GlacierAccount FromXml(XmlNode node)
	{
		// A missing type element leaves the enum's default value, which CreateForAccountType then
		// maps.
		glacier_ui.AccountType accountType = default(glacier_ui.AccountType);
		XmlNode typeNode = node[StringResources.GetString(29278)];
		if (typeNode != null)
			accountType = (glacier_ui.AccountType)System.Int32.Parse(typeNode.InnerText);
		GlacierAccount account = GlacierAccount.CreateForAccountType(accountType);
		// These elements are required: a missing one throws NullReferenceException, and a
		// malformed number or boolean throws FormatException.
		account.encryptedAccessKey = node[StringResources.GetString(29273)].InnerText; // encrypted access key
		account.encryptedSecretKey = node[StringResources.GetString(29622)].InnerText; // encrypted secret key
		account.Description = node[StringResources.GetString(29628)].InnerText; // description
		account.AccountId = node[StringResources.GetString(29263)].InnerText; // name
		if (node[StringResources.GetString(29258)] != null)
		{
			account.IsEnabled = System.Boolean.Parse(node[StringResources.GetString(29258)].InnerText);
		}
		account.ProfileName = node[StringResources.GetString(29625)].InnerText;

		if (node[StringResources.GetString(29615)] != null && string.IsNullOrEmpty(node[StringResources.GetString(29615)].InnerText) == false)
		{
			account.encryptionMode = int.Parse(node[StringResources.GetString(29615)].InnerText);
		}
		else
		{
			// special case for backwards compatibility...
			account.encryptionMode = 1;
		}

		if (node[StringResources.GetString(29589)] != null && node[StringResources.GetString(29589)].HasChildNodes == true)
			foreach (XmlNode child in node[StringResources.GetString(29589)].ChildNodes)
				account.AddArchive(ManifestEntry.FromXmlNode(child));

		if (node[StringResources.GetString(29574)] != null)
			account.Tag = node[StringResources.GetString(29574)].InnerText;

		if (null != node[StringResources.GetString(29570)] && node[StringResources.GetString(29570)].HasChildNodes == true)
		{
			List<string> ls = new List<string>();
			foreach (XmlNode child in node[StringResources.GetString(29570)].ChildNodes)
			{
				ls.Add(child.InnerText);
			}
			// Assigned through the property so the region flags are refreshed; without a populated
			// element the account keeps its empty array.
			account.EnabledRegionCodes = ls.ToArray();
		}
		return account;
	}

	private Dictionary<string, long> vaultSizes = new Dictionary<string, long>();
	public void RecordVaultSizes(string vaultName, SyncRecord[] records)
	{
		lock (vaultSizes)
		{
			// Each call replaces the vault's previous total rather than adding to it, so recording
			// the same vault twice does not double count.
			if (this.vaultSizes.ContainsKey(vaultName) == false)
				this.vaultSizes.Add(vaultName, 0);
			else
				this.vaultSizes[vaultName] = 0;
			foreach (SyncRecord record in records)
			{
				string key = vaultName;
				this.vaultSizes[key] += record.Revision;
			}
		}
	}
	/// <summary>
	/// Sums every recorded vault under the same lock that RecordVaultSizes uses, so a partly
	/// rebuilt total is never read.
	/// </summary>
	public long TotalArchiveSize
	{
		get
		{
			long total = 0;
			lock (vaultSizes)
			{
				foreach (string key in this.vaultSizes.Keys)
				{
					total += this.vaultSizes[key];
				}
			}
			return total;
		}
	}
	static readonly string DefaultRegion = StringResources.GetString(29682);
}
