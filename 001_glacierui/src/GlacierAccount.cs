/*
 * Holds one storage account profile: its access and secret keys, the region table a subclass
 * supplies, per-account entries, hidden regions and lifetime upload totals. Keys live in two
 * forms: plain text in memory and ciphertext for saving, both produced by CipherSelector under the
 * current passphrase and scheme number. Load reads a profile node, picks the subclass through
 * Create and fills only the encrypted fields. TryToDecryptAccessKeys must then run, prompting for
 * a passphrase if needed, before the plain keys are usable. Save writes the same fields back as
 * XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Management;
using System.Xml;
using System.Security;
using glacier_ui;

public abstract class GlacierAccount
{
	protected GlacierAccount() {
	}

	/// <summary>
	/// Maps each known AccountType to its subclass. An unrecognised value is logged and falls back
	/// to the same class as AccountType.Glacier, so callers never receive null.
	/// </summary>
	public static GlacierAccount Create(AccountType type) {
		switch (type) {
			case AccountType.Glacier:                       return new GlacierAccount2();
			case AccountType.GlacierChina:                  return new GlacierChinaAccount();
			case AccountType.GlacierGovCloud:               return new GlacierGovCloudAccount();
			case AccountType.GlacierViaIAMRole:             return new IamRoleAccount();
			case AccountType.GlacierViaEnvironmentVariables:return new EnvironmentVariablesAccount();
			case AccountType.GlacierViaConfigFile:          return new ConfigFileAccount();
		}
		Logger.Instance.Error("Unknown account type: " + type.ToString());
		return new GlacierAccount2(); 
	}

	public virtual string AccessKey {
		get { return access_key; }
		set {
			// Null or empty values are stored unchanged and everything else is trimmed. The
			// ciphertext is refreshed at once, so Save always writes the current key.
			access_key = String.IsNullOrEmpty(value) ? value : value.Trim();
			encrypted_access_key = CipherSelector.Encrypt(access_key, Passphrase, encryption_scheme);
		}
	}

	public virtual string SecretKey {
		get { return secret_key; }
		set {
			secret_key = String.IsNullOrEmpty(value) ? value : value.Trim();
			encrypted_secret_key = CipherSelector.Encrypt(secret_key, Passphrase, encryption_scheme);
		}
	}

	/// <summary>
	/// The base class has no token: reading gives null and writing throws. Subclasses may override
	/// both.
	/// </summary>
	public virtual string Token { 
		get { return null; }
		set { throw new NotSupportedException(); }
	}

	public bool HasMissingCredentials { get { return String.IsNullOrEmpty(access_key) || String.IsNullOrEmpty(secret_key); } }

	/// <summary>
	/// Tries the current passphrase first and shows the prompt only if either key decrypts empty.
	/// Each accepted prompt sets Passphrase before decrypting again. The loop ends on success or
	/// when the dialog returns anything but OK, and a cancel makes the method return false.
	/// </summary>
	public virtual bool TryToDecryptAccessKeys() {
		bool cancelled = false;

		access_key = CipherSelector.Decrypt(encrypted_access_key, Passphrase, encryption_scheme);
		secret_key = CipherSelector.Decrypt(encrypted_secret_key, Passphrase, encryption_scheme);

		var io = new PromptForm(profilePath);
		while (HasMissingCredentials && !cancelled) {
			cancelled = io.ShowDialog() == System.Windows.Forms.DialogResult.OK ? false : true;
			if (cancelled)
				break;
			Passphrase = io.Password;

			access_key = CipherSelector.Decrypt(encrypted_access_key, Passphrase, encryption_scheme);
			secret_key = CipherSelector.Decrypt(encrypted_secret_key, Passphrase, encryption_scheme);

			if (HasMissingCredentials)
				io.SetStatusVisible(true);
		}

		bool ok = !cancelled && !HasMissingCredentials;

		// Load sets scheme 1 for profiles without a stored scheme, so such profiles move to scheme
		// 3 after their first successful decryption.
		if (ok && encryption_scheme <= 2) {  // keys decrypted; re-encrypt them with the newest scheme
			encryption_scheme = 3;

			encrypted_access_key = CipherSelector.Encrypt(access_key, Passphrase, encryption_scheme);
			encrypted_secret_key = CipherSelector.Encrypt(secret_key, Passphrase, encryption_scheme);
		}

		return ok;
	}

	// Non-encrypted password
	public string Passphrase {
		get { return _Password; }
		set {
			// Null or empty falls back to the built-in default. Keys that are already decrypted
			// and non-empty are re-encrypted under the new passphrase.
			_Password = String.IsNullOrEmpty(value) ? kDefaultPassword : value;

			if (!String.IsNullOrEmpty(access_key))
				encrypted_access_key = CipherSelector.Encrypt(access_key, _Password, encryption_scheme);

			if (!String.IsNullOrEmpty(secret_key))
				encrypted_secret_key = CipherSelector.Encrypt(secret_key, _Password, encryption_scheme);
		}
	}

	// Whether we're using a user sourced password, ie. not the default
	public bool HasCustomPassphrase { get { return Passphrase != kDefaultPassword; } }

	public virtual string Tag { get { return _Tag; } set { _Tag = value; } }

	/// <summary>
	/// Reading returns a copy taken under the lock, so callers can iterate while other threads add
	/// or remove entries. Setting null just clears the list.
	/// </summary>
	public XmlEntry[] Entries {
		get { lock (_Entries) { return _Entries.ToArray(); } }
		set { lock (_Entries) { _Entries.Clear(); if (value != null) _Entries.AddRange(value); } }
	}

	public void AddEntry(XmlEntry entry) { lock (_Entries) { _Entries.Add(entry); } }
	public void RemoveEntry(XmlEntry entry) { lock (_Entries) { _Entries.Remove(entry); } }

	public string[] HiddenRegionCodes {
		get { return _HiddenRegionCodes; } // never returns null
		// Null is replaced with an empty array. Each region's IsVisible is then set by whether its
		// Title appears in the list.
		set {
			_HiddenRegionCodes = value == null ? new string[0] : value;
			List<string> hidden = new List<string>(_HiddenRegionCodes);
			foreach (ChartSeries region in Regions)
				region.IsVisible = !hidden.Contains(region.Title);
		}
	}

	#region .aws ini file

	public abstract AccountType AccountType { get; }

	public abstract ChartSeries[] Regions { get; }

	/// <summary>
	/// Regions[0] is the default for name, code and endpoint, so these three throw if a subclass
	/// returns an empty array. A ChartSeries stores the region name in Unit, the code in Title and
	/// the endpoint in Caption.
	/// </summary>
	public string DefaultRegionName { get { return Regions[0].Unit; } }

	public string DefaultRegionCode { get { return Regions[0].Title; } }

	public string DefaultApiEndpoint { get { return Regions[0].Caption; } }

	public bool HasMultipleRegions { get { return (Regions.Length > 1); } }

	public string[] RegionNames {
		get {
			ChartSeries[] regions = Regions;
			List<string> names = new List<string>();
			foreach (ChartSeries region in regions)
				names.Add(region.Unit);
			return names.ToArray();
		}
	}

	// The region codes, in the order of Regions (the sync tool lists them in its usage).
	public string[] k {
		get {
			ChartSeries[] regions = Regions;
			List<string> codes = new List<string>();
			foreach (ChartSeries region in regions)
				codes.Add(region.Title);
			return codes.ToArray();
		}
	}

	/// <summary>
	/// Unknown names fall back to the default region's code rather than null.
	/// </summary>
	public string GetGlacierRegionCode(string region_name) {
		foreach (ChartSeries region in Regions)
			if (region_name == region.Unit)
				return region.Title;
		return DefaultRegionCode;
	}

	public string GetRegionName(string region_code) {
		foreach (ChartSeries region in Regions)
			if (region_code == region.Title)
				return region.Unit;
		return DefaultRegionName;
	}

	public virtual string GetApiEndpoint(string region_code) {
		foreach (ChartSeries region in Regions)
			if (region_code == region.Title)
				return region.Caption;
		return DefaultApiEndpoint;
	}

	/// <summary>
	/// units is cast to int and used as an index into that region's Values. An unknown code returns
	/// float.MaxValue, so the result never looks cheap.
	/// </summary>
	public float GetCostOfDownload(ResultCode units, string region_code) {
		foreach (ChartSeries region in Regions)
			if (region_code == region.Title)
				return region.Values[(int)units];
		return float.MaxValue;
	}

	#endregion

	/// <summary>
	/// Name, path, comment and tag are XML-escaped, while the encrypted keys and hidden region
	/// codes are written as they are. The element single_part stores the encryption scheme. The
	/// regions block appears only when there are entries, but hidden_regions is always written,
	/// even when empty.
	/// </summary>
	public string Save() {
		StringBuilder xml = new StringBuilder();
		xml.Append("<profile>\n");

		xml.AppendFormat("<name>{0}</name>\n", SecurityElement.Escape(label));
		xml.AppendFormat("<account_type>{0}</account_type>\n", (int)AccountType);
		xml.AppendFormat("<path>{0}</path>\n", SecurityElement.Escape(profilePath));
		xml.AppendFormat("<enabled>{0}</enabled>\n", isDefault.ToString());
		xml.AppendFormat("<enc>{0}</enc>\n", encrypted_access_key);
		xml.AppendFormat("<enc2>{0}</enc2>\n", encrypted_secret_key);
		xml.AppendFormat("<comment>{0}</comment>\n", SecurityElement.Escape(comment));
		xml.AppendFormat("<single_part>{0}</single_part>\n", encryption_scheme.ToString());
			
		if (Entries.Length > 0) {
			xml.Append("<regions>\n");
			foreach (XmlEntry entry in Entries)
				xml.Append(entry.ToXml());
			xml.Append("</regions>\n");
		}

		if (!String.IsNullOrEmpty(Tag))
			xml.AppendFormat("<tag>{0}</tag>\n", SecurityElement.Escape(Tag));

		xml.Append("<hidden_regions>\n");
		foreach (string region_code in HiddenRegionCodes)
			xml.AppendFormat("<code>{0}</code>\n", region_code);
		xml.Append("</hidden_regions>\n");

		xml.Append("</profile>\n\n");
		return xml.ToString();
	}

	public static GlacierAccount Load(System.Xml.XmlNode xml_account) {
		// A missing account_type gives default(AccountType), the enum's zero value.
		AccountType type = default(AccountType);
		XmlNode xml_type = xml_account["account_type"];
		if (xml_type != null)
			type = (AccountType)int.Parse(xml_type.InnerText);
		GlacierAccount account = Create(type);
			
		// name, path, enc, enc2 and comment are required, and a missing one throws
		// NullReferenceException. Only the encrypted fields are set here, so AccessKey and
		// SecretKey stay null until TryToDecryptAccessKeys runs.
		account.encrypted_access_key = xml_account["enc"].InnerText;
		account.encrypted_secret_key = xml_account["enc2"].InnerText;
		account.label = xml_account["name"].InnerText;
		account.profilePath = xml_account["path"].InnerText;

		// When enabled is absent, isDefault keeps its initial true. Malformed numbers or booleans
		// throw FormatException.
		if (xml_account["enabled"] != null)
			account.isDefault = bool.Parse(xml_account["enabled"].InnerText);

		account.comment = xml_account["comment"].InnerText;

		if (xml_account["single_part"] != null && !String.IsNullOrEmpty(xml_account["single_part"].InnerText))
			account.encryption_scheme = int.Parse(xml_account["single_part"].InnerText);
		else
			account.encryption_scheme = 1;
			
		if (xml_account["regions"] != null && xml_account["regions"].HasChildNodes) {
			foreach (XmlNode xml_entry in xml_account["regions"].ChildNodes)
				account.AddEntry(XmlEntry.FromXmlNode(xml_entry));
		}

		if (xml_account["tag"] != null)
			account.Tag = xml_account["tag"].InnerText;
			
		if (xml_account["hidden_regions"] != null && xml_account["hidden_regions"].HasChildNodes) {
			List<string> regions = new List<string>();
			foreach (XmlNode xml_region_code in xml_account["hidden_regions"].ChildNodes)
				regions.Add(xml_region_code.InnerText);
			account.HiddenRegionCodes = regions.ToArray();
		}

		return account;
	}

	/// <summary>
	/// Replaces, rather than adds to, the stored total for this URL, setting it to the sum of the
	/// blocks' Offset values. For example, blocks with offsets 10 and 20 leave 30 whatever was
	/// stored before.
	/// </summary>
	public void AddBytesTransferedUpLifetime(string boto_upload_url, EntryRecord[] blocks) {
		lock (_BytesUploadedInLifetime) {
			if (_BytesUploadedInLifetime.ContainsKey(boto_upload_url))
				_BytesUploadedInLifetime[boto_upload_url] = 0;
			else
				_BytesUploadedInLifetime.Add(boto_upload_url, 0);

			foreach (EntryRecord block in blocks)
				_BytesUploadedInLifetime[boto_upload_url] = _BytesUploadedInLifetime[boto_upload_url] + block.Offset;
		}
	}

	/// <summary>
	/// Sums the totals of every URL under the same lock that guards updates.
	/// </summary>
	public long BytesUploadedInLifetime {
		get {
			long bytes_uploaded = 0;
			lock (_BytesUploadedInLifetime)
				foreach (string boto_upload_url in _BytesUploadedInLifetime.Keys)
					bytes_uploaded += _BytesUploadedInLifetime[boto_upload_url];
			return bytes_uploaded;
		}
	}

	#region Fields

	// encryption
	private static readonly string kDefaultPassword = @"glacier";
	#region Names the other parts call these by
	/// <summary>
	/// These members only forward to the methods above. g turns the per-unit price into a per-byte
	/// figure by dividing by 2^30.
	/// </summary>
	public bool NeedsCredentials { get { return HasMissingCredentials; } }
	public string Label { get { return label; } set { label = value; } }
	public string GetRegionEndpoint(string region_code) { return GetApiEndpoint(region_code); }
	public string e(string region_code) { return GetRegionName(region_code); }
	public string ResolveRegion(string region_code) { return GetRegionName(region_code); }
	public string FormatKey(string region_code) { return GetRegionName(region_code); }
	public string GetTerm(string region_code) { return GetRegionName(region_code); }
	public string d(string region_name) { return GetGlacierRegionCode(region_name); }
	public string RegionNameFromDisplayName(string region_name) { return GetGlacierRegionCode(region_name); }
	public string[] k_ { get { return RegionNames; } }
	public string[] AvailableRegionNamesDisplay { get { return RegionNames; } }
	public string DisplayRegionNameFromRegionName(string region_code) { return GetRegionName(region_code); }
	public float GetRetrievalPricePerGb(string region_code) { return GetCostOfDownload(ResultCode.Warning, region_code); }
	public string lg { get { return label; } }
	public string li { get { return label; } }
	public string cmh { get { return label; } }
	public float g(string region_code) { return GetCostOfDownload(ResultCode.Warning, region_code) / 1073741824f; }
	public long l { get { return BytesUploadedInLifetime; } }
	#endregion

	private string _Password = kDefaultPassword;
	/// <summary>
	/// New accounts start at scheme 3, and Load overwrites this for stored profiles.
	/// </summary>
	private int encryption_scheme = 3;
	private string access_key;
	private string encrypted_access_key;
	private string secret_key;
	private string encrypted_secret_key;

	// Account setting
	public string label;
	public string profilePath;
	public string comment;
	public bool isDefault = true;

	// Account options
	private string _Tag;

	private List<XmlEntry> _Entries = new List<XmlEntry>();

	protected string[] _HiddenRegionCodes = new string[0];

	// Lifetime statistics
	private System.Collections.Generic.Dictionary<string, long> _BytesUploadedInLifetime =
		new System.Collections.Generic.Dictionary<string, long>();

	#endregion
}
