using System;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System.Net;
using System.Security;
using System.Windows.Forms;
using glacier_ui;

///  A subclass of WebClient with overrideable default response timeout //
public class TimeoutWebClient : System.Net.WebClient
{ 
    private int m_ResponseTimeout;

    public int Timeout
    { 
        get { return m_ResponseTimeout; }
        set { m_ResponseTimeout = value; }
    }
    public TimeoutWebClient()
    { 
        // The timeout is in milliseconds: 10 * 60 * 1000 = 600000.
        m_ResponseTimeout = 10 * 60 * 1000; // 10 mins 
    }

    public TimeoutWebClient(int ResponseTimeout)
    { 
        m_ResponseTimeout = ResponseTimeout;
    }

    protected override WebRequest  GetWebRequest (Uri address)
    {
        WebRequest  wr =  base.GetWebRequest(address);
        // Applied to every request the client creates, replacing WebRequest's default timeout.
        wr.Timeout = m_ResponseTimeout; 
        return wr; 
    }    
}

public static class StorageTypeRegistry
{
    static Dictionary<StorageType, string> storageTypeToStringMap = new Dictionary<StorageType, string>()
    {
        { StorageType.Glacier,                Strings.StorageType_Text },
        { StorageType.GlacierChina,           Strings.StorageType_ChinaText },
        { StorageType.GlacierGovCloud,        Strings.StorageType_ParanoidText },
        { StorageType.GlacierViaIAMRole,      Strings.StorageType_IAMRoleText }
    };
    
    /// <summary>
    /// The default StorageType - Glacier
    /// </summary>
    public static StorageType DefaultStorageType
    {
        get
        {
            lock (storageTypeToStringMap)
            {
                // The first key of the map in its enumeration order.
                return StorageTypes[0];
            }
        }
    }
    
    /// <summary>
    /// The default storage type human-readable string
    /// </summary>
    public static string DefaultStorageName
    {
        get { return GetName(DefaultStorageType); }
    }

    
    /// <summary>
    /// The storage types supported by this client
    /// </summary>
    public static StorageType[] StorageTypes
    {
        get
        {
            StorageType[] storageTypes;
            lock (storageTypeToStringMap)
            {
                storageTypes = new StorageType[storageTypeToStringMap.Count];
                // Keys and values are copied under the same lock, so index i of StorageTypes pairs
                // with index i of StorageNames.
                storageTypeToStringMap.Keys.CopyTo(storageTypes, 0);
            }
            return storageTypes;
        }
    }
    
    /// <summary>
    /// The human-readable strings corresponding to the storage types
    /// </summary>
    public static string[] StorageNames
    {
        get
        {
            string[] storageTypeStrings;
            lock (storageTypeToStringMap)
            {
                storageTypeStrings = new string[storageTypeToStringMap.Count];
                storageTypeToStringMap.Values.CopyTo(storageTypeStrings, 0);
            }
            return storageTypeStrings;
        }
    }
    
    public static string GetName(StorageType a)
    {
        lock (storageTypeToStringMap)
        {
            // A type not in the map, such as StorageType.Unknown, throws KeyNotFoundException.
            return storageTypeToStringMap[a];
        }
    }
    
    public static StorageType GetStorageType(string a)
    {
        lock (storageTypeToStringMap)
        {
            foreach (var storageType in storageTypeToStringMap.Keys)
                if (a == storageTypeToStringMap[storageType])
                    return storageType;
        }
        
        // An unmatched name is logged and yields Unknown rather than throwing.
        Log.ErrorLog.log(Strings.ErrorParsingStorageType + a);
        return StorageType.Unknown;
    }   
}   // end class StorageTypeRegistry

public abstract class StorageProvider
{
    public string Label;
    public string Endpoint;
    private string accessKey;
    private string encryptedAccessKey;
    private string secretKey;
    private string encryptedSecretKey;
    public string Description;

    public abstract StorageType StorageType { get; }
    
    public abstract Dictionary<string, string> GetRegionCodeToNameMap();
    public abstract Dictionary<string, string> GetRegionCodeToApiEndpointMap();
    public abstract float GetRetrievalPricePerGb(string _region_code);

    public virtual string AccessKey
    {
        get { return accessKey; }
        set
        {
            // Surrounding whitespace is trimmed, and null or empty is kept as given. The encrypted
            // form is refreshed at once, so ToXml always writes the current key.
            accessKey = String.IsNullOrEmpty(value) ? value : value.Trim();
            encryptedAccessKey = Cipher.Encrypt(accessKey, Passphrase, UserAccountEncryptionFlag);
        }
    }

    public virtual string SecretKey
    {
        get { return secretKey; }
        set
        {
            secretKey = String.IsNullOrEmpty(value) ? value : value.Trim();
            encryptedSecretKey = Cipher.Encrypt(secretKey, Passphrase, UserAccountEncryptionFlag);
        }
    }

    public virtual String Token
    {
        // The base provider has no session token. Subclasses that support one override both
        // accessors.
        get
        { 
            return null;
        }
        set
        { 
            throw new NotSupportedException();
        }
    }
    
    // Encryption level used for the stored keys
    private int UserAccountEncryptionFlag = 2;

    /// <summary>
    /// True when either key is null or empty. This is also how a failed decrypt is detected.
    /// </summary>
    public bool IsCredentialsMissing{ get { return (String.IsNullOrEmpty(accessKey) || String.IsNullOrEmpty(secretKey)); } }
    
    /// <summary>
    /// Decrypts the stored keys; while they cannot be decrypted, prompts the 
    /// user for the passphrase until it is correct or the user cancels.
    /// </summary>
    /// <returns>
    /// A <see cref="System.Boolean"/>, true when the keys were decrypted
    /// </returns>
    public virtual bool TryToDecryptAccessKeys()
    {
        // The first attempt uses the current passphrase (the default one unless a custom one was
        // set), so accounts without a custom passphrase decrypt without ever showing the dialog.
        // Both plain keys stay encrypted-only until this runs.
        accessKey = Cipher.Decrypt(encryptedAccessKey, Passphrase, UserAccountEncryptionFlag);
        secretKey = Cipher.Decrypt(encryptedSecretKey, Passphrase, UserAccountEncryptionFlag);
        
        bool userCancelled = false;
        CredentialsDialog credWindow = new CredentialsDialog(Endpoint);
        
        // Loop until both keys decrypt to non-empty text or the user cancels. A wrong passphrase
        // shows up as an empty key, so the prompt is marked invalid and shown again.
        while (IsCredentialsMissing && !userCancelled)
        {
            if (DialogResult.OK != credWindow.ShowDialog())
            {
                userCancelled = true;
                break;
            }
            // Setting Passphrase also re-encrypts any non-empty plain keys, so the stored
            // ciphertext follows the passphrase just entered.
            Passphrase = credWindow.Password;
            
            accessKey = Cipher.Decrypt(encryptedAccessKey, Passphrase, UserAccountEncryptionFlag);
            secretKey = Cipher.Decrypt(encryptedSecretKey, Passphrase, UserAccountEncryptionFlag);
            
            if (IsCredentialsMissing)
                credWindow.SetPasswordPromptAsInvalid(true);
        }
        
        // On cancel, false is returned and the keys keep whatever the last attempt produced,
        // possibly empty.
        bool decrypted = !userCancelled && !IsCredentialsMissing;
        
        // Settings loaded without an encryption level are read as level 1. After the first
        // successful decrypt they are re-encrypted at level 2, so the next ToXml writes the newer
        // form.
        if (UserAccountEncryptionFlag == 1 && decrypted)
        {                   
            UserAccountEncryptionFlag = 2;
            encryptedAccessKey = Cipher.Encrypt(accessKey, Passphrase, UserAccountEncryptionFlag);
            encryptedSecretKey = Cipher.Encrypt(secretKey, Passphrase, UserAccountEncryptionFlag);
        }
        
        return decrypted;
    }

    public string Passphrase
    {
        get { return passphrase; }
        set
        {
            // A null or empty value falls back to the default passphrase, so HasCustomPassphrase
            // reads false afterwards.
            passphrase = String.IsNullOrEmpty(value) ? DefaultPassphrase : value;
            
            // Empty keys are skipped, leaving their existing encrypted form as it was.
            if (!String.IsNullOrEmpty(accessKey))
                encryptedAccessKey = Cipher.Encrypt(accessKey, passphrase, UserAccountEncryptionFlag);
            
            if (!String.IsNullOrEmpty(secretKey))
                encryptedSecretKey = Cipher.Encrypt(secretKey, passphrase, UserAccountEncryptionFlag);
        }
    }

    public bool HasCustomPassphrase{ get { return Passphrase != DefaultPassphrase; } }
    
    protected StorageProvider()
    {
    }
    
    private string passphrase = DefaultPassphrase;
    private static readonly string DefaultPassphrase = Strings.DefaultPassphrase;
    
    // the main data structure to manage jobs
    private List<EntryResult> listOfCurrentJobs = new List<EntryResult>();

    public EntryResult[] Items
    {
        // Returns a copy, so callers can iterate it while jobs are added or removed on other
        // threads.
        get
        {
            EntryResult[] array;
            lock(listOfCurrentJobs)
            {
                array = listOfCurrentJobs.ToArray();
            }                
            return array;
        }
        set
        {
            lock(listOfCurrentJobs)
            {
                listOfCurrentJobs.Clear();
                // Assigning null clears the list.
                if (value != null)
                    listOfCurrentJobs.AddRange(value);
            }
        }
    }

    public void AddItem(EntryResult job)
    {
        lock(listOfCurrentJobs)
        {
            listOfCurrentJobs.Add(job);
        }
    }

    public void RemoveItem(EntryResult job)
    {
        lock(listOfCurrentJobs)
        {
            listOfCurrentJobs.Remove(job);
        }
    }
    
    /// <summary>
    /// Given a StorageType, return a new instance of the corresponding StorageProvider subclass.
    /// </summary>
    /// <param name="a">
    /// A <see cref="StorageType"/>
    /// </param>
    /// <returns>
    /// A <see cref="StorageProvider"/>
    /// </returns>
    public static StorageProvider Create(StorageType a)
    {
        switch (a)
        {
            case StorageType.Glacier:
                return new GlacierProvider();
            
            case StorageType.GlacierChina:
                return new GlacierChinaSettings();
            
            case StorageType.GlacierGovCloud:
                return new GlacierGovCloudSettings();
            
            case StorageType.GlacierViaIAMRole:
                return new GlacierIamRoleProvider();
            
            // Unknown types, including StorageType.Unknown from GetStorageType, log an error and
            // get the standard provider, so loading never fails on the type alone.
            default:
                Log.ErrorLog.log(Strings.ErrorParsingRegionType + a.ToString());
                
                return new GlacierProvider();
        }
    }
    
    private Dictionary<string, string> regionCodeToNameCache = new Dictionary<string, string>();
    private Dictionary<string, string> regionCodeToApiEndpointCache = new Dictionary<string, string>();
    
    /// <summary>
    /// Return a map of regions (e.g. us-east-1) to their human-readable names (e.g. US East (N. Virginia))
    /// </summary>
    /// <value>
    /// A <see cref="System.Collections.Generic.Dictionary`2"/>
    /// </value>
    private Dictionary<string, string> regionCodeToNameMap
    {
        get
        {
            Dictionary<string, string> a;
            lock (regionCodeToNameCache)
            {
                // The map is filled on first use. If a subclass returns an empty map, it is
                // fetched again on every access.
                if (regionCodeToNameCache.Count < 1)
                    regionCodeToNameCache = GetRegionCodeToNameMap();
                
                a = regionCodeToNameCache;
            }
            return a;
        }
    }
    
    /// <summary>
    /// Return a map of regions (e.g. us-east-1) to their Glacier API endpoints (e.g. glacier.us-east-1.amazonaws.com).
    /// </summary>
    /// <value>
    /// A <see cref="System.Collections.Generic.Dictionary`2"/>
    /// </value>
    private Dictionary<string, string> regionCodeToApiEndpointMap
    {
        get
        {
            Dictionary<string, string> a;
            lock (regionCodeToApiEndpointCache)
            {
                if (regionCodeToApiEndpointCache.Count < 1)
                    regionCodeToApiEndpointCache = GetRegionCodeToApiEndpointMap();
                
                a = regionCodeToApiEndpointCache;
            }
            return a;
        }
    }
    
    /// <summary>
    /// The first human-readable region name for this StorageType
    /// </summary>
    public string DefaultRegion{ get { return RegionNames[0]; } }
    
    /// <summary>
    /// The region code corresponding to the default region
    /// </summary>
    public string DefaultRegionName{ get { return GetRegionCode(DefaultRegion); } }
    
    /// <summary>
    /// Boolean indicator that at least two regions exist for this StorageType
    /// </summary>
    public bool HasMultipleRegions{ get { return regionCodeToNameMap.Count > 1; } }
    
    /// <summary>
    /// All the human-readable region names for this StorageType (e.g. US East (N. Virginia) Region)
    /// </summary>
    public string[] RegionNames
    {
        get
        {
            string[] regionNames = new string[regionCodeToNameMap.Count];
            regionCodeToNameMap.Values.CopyTo(regionNames, 0);
            return regionNames;
        }
    }
    
    /// <summary>
    /// All the region codes for this StorageType (e.g. us-east-1)
    /// </summary>
    public string[] RegionCodes
    {
        get
        {
            string[] regionCodes = new string[regionCodeToNameMap.Count];
            regionCodeToNameMap.Keys.CopyTo(regionCodes, 0);
            return regionCodes;
        }
    }
    
    /// <summary>
    /// Return the region code corresponding to a region name
    /// </summary>
    /// <param name="regionName">
    /// A <see cref="System.String"/>
    /// </param>
    /// <returns>
    /// A <see cref="System.String"/>
    /// </returns>
    public string GetRegionCode(string regionName)
    {
        foreach (string regionCode in regionCodeToNameMap.Keys)
            if (regionName == regionCodeToNameMap[regionCode])
                return regionCode;
        
        // An unknown region name maps to the default region's code, not to null.
        return DefaultRegionName;
    }
    
    /// <summary>
    /// Return the region name corresponding to a region code
    /// </summary>
    /// <param name="regionCode">
    /// A <see cref="System.String"/>
    /// </param>
    /// <returns>
    /// A <see cref="System.String"/>
    /// </returns>
    public string ResolveRegion(string regionCode)
    {
        if (String.IsNullOrEmpty(regionCode))
            return DefaultRegion;
        
        // Membership is checked in the endpoint map but the name is read from the name map. Every
        // code in the endpoint map must also be a key of the name map, or this throws
        // KeyNotFoundException.
        if ( ! regionCodeToApiEndpointMap.ContainsKey(regionCode))
            return DefaultRegion;
        
        return regionCodeToNameMap[regionCode];
    }
    
    /// <summary>
    /// Return the API Endpoint corresponding to a region code
    /// </summary>
    /// <param name="regionCode">
    /// A <see cref="System.String"/>
    /// </param>
    /// <returns>
    /// A <see cref="System.String"/>
    /// </returns>
    public string GetEndpoint(string regionCode)
    {
        // An unknown region code throws KeyNotFoundException.
        return regionCodeToApiEndpointMap[regionCode];
    }
    
    /// <summary>
    /// Return the per-byte price of a glacier retrieval request for the given region
    /// </summary>
    /// <param name="_region_code">
    /// A <see cref="System.String"/>
    /// </param>
    /// <returns>
    /// A <see cref="System.Single"/>
    /// </returns>
    public float GetRetrievalPrice(string _region_code)
    {
        // Converts a per-GB price to per-byte by dividing by 2^30 = 1073741824. For example, 0.01
        // per GB gives about 9.31e-12 per byte.
        return GetRetrievalPricePerGb(_region_code) / (1024.0F*1024.0F*1024.0F);
    }
    
    /// <summary>
    /// Save various settings to be included as part of the XML document written to the config filepath.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/>
    /// </returns>
    public string ToXml()
    {
        var sb = new StringBuilder();
        sb.Append(Strings.XmlSettingsStart);
        sb.AppendFormat(Strings.XmlLabelFormat, SecurityElement.Escape(Label));
        // Written as the enum's integer so that FromXml can cast it back.
        sb.AppendFormat(Strings.XmlStorageTypeFormat, (int)StorageType);
        sb.AppendFormat(Strings.XmlEndpointFormat, SecurityElement.Escape(Endpoint));
        sb.AppendFormat(Strings.XmlEncryptedAccessKeyFormat, encryptedAccessKey);
        sb.AppendFormat(Strings.XmlEncryptedSecretKeyFormat, encryptedSecretKey);
        sb.AppendFormat(Strings.XmlDescriptionFormat, SecurityElement.Escape(Description));
        sb.AppendFormat(Strings.XmlEncryptionLevelFormat, UserAccountEncryptionFlag.ToString());
        
        // The jobs element is only written when there are jobs; FromXml treats its absence as an
        // empty list.
        if (Items.Length > 0)
        {
            sb.Append(Strings.XmlJobsStart);
            foreach (var job in Items)
                sb.Append(job.ToXML());
            sb.Append(Strings.XmlJobsEnd);
        }
        
        sb.Append(Strings.XmlSettingsEnd);
        return sb.ToString();
    }
    
    /// <summary>
    /// Create a StorageProvider from the settings XML node.
    /// </summary>
    /// <param name="a">
    /// A <see cref="XmlNode"/>
    /// </param>
    /// <returns>
    /// A <see cref="StorageProvider"/>
    /// </returns>
    public static StorageProvider FromXml(XmlNode a)
    {
        StorageType newStorageType = default(StorageType);
        // A missing type element leaves default(StorageType); Create logs any type it does not
        // know and falls back to GlacierProvider. A non-numeric value makes int.Parse throw.
        XmlElement node = a[@"userAccountType"];
        if (node != null)
            newStorageType = (StorageType)int.Parse(node.InnerText);
        
        StorageProvider newRGS = Create(newStorageType);

        // Fields are assigned directly rather than through the setters, so the stored ciphertext
        // is kept and not re-encrypted from empty plain keys. Each of these elements must exist,
        // or the indexer returns null and InnerText throws.
        newRGS.encryptedAccessKey = a[@"encryptedAccessKey"].InnerText;
        newRGS.encryptedSecretKey = a[@"encryptedSecretKey"].InnerText;
        newRGS.Label              = a[@"name"              ].InnerText;
        newRGS.Endpoint           = a[@"region"            ].InnerText;
        newRGS.Description        = a[Strings.XmlDescriptionKey].InnerText;
        
        // An absent or empty level is read as 1; see the upgrade in TryToDecryptAccessKeys.
        if (a[@"symmetricEncryptionAlgorithmBitStrength"] != null
            && ! string.IsNullOrEmpty(a[@"symmetricEncryptionAlgorithmBitStrength"].InnerText))
            newRGS.UserAccountEncryptionFlag = int.Parse(a[@"symmetricEncryptionAlgorithmBitStrength"].InnerText);
        else
            newRGS.UserAccountEncryptionFlag = 1;
        
        if (a[@"jobs"] != null)
            if (a[@"jobs"].HasChildNodes)
                foreach (XmlNode jobNode in a["jobs"].ChildNodes)
                    newRGS.AddItem(EntryResult.ParseXML(jobNode));
        
        return newRGS;
    }
    
    /// <summary>
    /// Running total of the data transported per session
    /// </summary>
    Dictionary<string, long> currentSpentOnTransportInBytes_dictionaryOfSessionIdToBytesUploaded = new Dictionary<string,long>();
    
    public void RecordUsage(string session_id, PageModel[] partsUploaded)
    {
        lock (currentSpentOnTransportInBytes_dictionaryOfSessionIdToBytesUploaded)
        {
            if (!currentSpentOnTransportInBytes_dictionaryOfSessionIdToBytesUploaded.ContainsKey(session_id))
                currentSpentOnTransportInBytes_dictionaryOfSessionIdToBytesUploaded.Add(session_id, 0);
            else
                currentSpentOnTransportInBytes_dictionaryOfSessionIdToBytesUploaded[session_id] = 0;

            // The session total is reset just above before summing, so each call replaces that
            // session's figure rather than adding to it. For example, parts of 1000 and 2500 bytes
            // give 3500 however often the same array is recorded. A null array throws.
            for (var i = 0; i < partsUploaded.Length; i++)
                currentSpentOnTransportInBytes_dictionaryOfSessionIdToBytesUploaded[session_id] += partsUploaded[i].bytes;
        }
    }
    
    /// <summary>
    /// Return the total number of bytes recorded across all sessions
    /// </summary>
    public Int64 TotalBytes
    {
        get
        {
            Int64 a = 0;

            lock (currentSpentOnTransportInBytes_dictionaryOfSessionIdToBytesUploaded)
            {
                // Sums the latest recorded total of every session under the same lock RecordUsage
                // takes.
                foreach (string key in currentSpentOnTransportInBytes_dictionaryOfSessionIdToBytesUploaded.Keys)
                {
                    a += currentSpentOnTransportInBytes_dictionaryOfSessionIdToBytesUploaded[key];
                }
            }

            return a;
        }
    }
}   // end class StorageProvider
