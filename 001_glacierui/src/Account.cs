/*
 * Supplies Glacier account variants that differ in their region and rate tables and in where their
 * access key, secret key and session token come from. Three variants expose fixed region lists,
 * and one of them also pins the API endpoint. The IAM-role, environment-variable and config-file
 * variants subclass GlacierAccount2 and keep its region list. Their credential getters refresh the
 * cached values before returning them, so callers just read AccessKey, SecretKey or Token. The
 * config-file variant also round-trips its file path and profile name through Tag as
 * base64-encoded XML.
 */
using Ionic.Zip;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using glacier_ui;
using System.Xml.Serialization;

/// <summary>
/// Account type reporting AccountType.Glacier with the multi-region list; the three
/// credential-source accounts below inherit this list unchanged.
/// </summary>
public class GlacierAccount2 : GlacierAccount
{
    public override AccountType AccountType
    {
        get
        {
            return AccountType.Glacier;
        }
    }

    public override ChartSeries[] Regions
    {
        get { return m_regions; }
    }

    /// <summary>
    /// Each entry holds a region code, a display name and three per-region rate values. The array
    /// is created per instance and Regions returns the same array object, so changing an element
    /// through Regions changes it for this account.
    /// </summary>
    private ChartSeries[] m_regions = new ChartSeries[] {
		#region Glacier Regions
        new ChartSeries("us-east-1", "US East (N. Virginia)", new Single[] {0.03f, 0.01f, 0.0025f}),
		new ChartSeries("us-west-2", "US West (Oregon)", new Single[] {0.03f, 0.01f, 0.0025f}),
		new ChartSeries("us-west-1", "US West (N. California)", new Single[] {0.033f, 0.011f, 0.00275f}),
        new ChartSeries("eu-west-1", "EU (Ireland)", new Single[] {0.03f, 0.01f, 0.0025f}),
		new ChartSeries("eu-central-1", "EU (Frankfurt)", new Single[] {0.033f, 0.011f, 0.00275f}),
        new ChartSeries("sa-east-1", "South America (São Paulo)", new Single[] {0.03f, 0.01f, 0.0025f}),
		new ChartSeries("cn-north-1", "China (Beijing)", new Single[] {0.0315f, 0.0105f, 0.0026f}),
		new ChartSeries("ap-northeast-1", "Asia Pacific (Tokyo)", new Single[] {0.036f, 0.012f, 0.003f}),
		new ChartSeries("ap-southeast-1", "Asia Pacific (Singapore)", new Single[] {0.033f, 0.011f, 0.00275f}),
		new ChartSeries("ap-southeast-2", "Asia Pacific (Sydney)", new Single[] {0.036f, 0.012f, 0.003f}),
		new ChartSeries("us-gov-west-1", "US GovCloud", new Single[] {0.033f, 0.011f, 0.00275f}),
		new ChartSeries("us-iso-east-1", "US ISO East", new Single[] {0.036f, 0.012f, 0.003f})
		#endregion
	};
}
/// <summary>
/// Account limited to the single Beijing region, with its own rate values.
/// </summary>
public class GlacierChinaAccount : GlacierAccount
{
    public override AccountType AccountType
    {
        get
        {
            return AccountType.GlacierChina;
        }
    }

    public override ChartSeries[] Regions
    {
        get { return m_regions; }
    }

    private ChartSeries[] m_regions = new ChartSeries[] {
        new ChartSeries("cn-north-1", "China (Beijing)", new Single[] {0.039f, 0.013f, 0.00325f})
    };

    /// <summary>
    /// Ignores the region code and returns the fixed China endpoint, matching the single cn-north-1
    /// entry in this account's list.
    /// </summary>
    public override string GetApiEndpoint(string _region_code)
    {
        return "https://glacier.cn-north-1.amazonaws.com.cn/";
    }
}
/// <summary>
/// Account with one GovCloud region entry whose display name carries a plan description.
/// </summary>
public class GlacierGovCloudAccount : GlacierAccount
{
    public override AccountType AccountType
    {
        get
        {
            return AccountType.GlacierGovCloud;
        }
    }

    public override ChartSeries[] Regions
    {
        get { return m_regions; }
    }

    private ChartSeries[] m_regions = new ChartSeries[] {
        new ChartSeries("us-gov-west-1", "Enterprise (10k storage / 1k transactions / 1.5TB download)", new Single[] {0.0390f, 0.0130f, 0.325f}),
	};
}
/// <summary>
/// Gets temporary credentials over HTTP. The role name comes from the configured metadata URL, and
/// the credentials JSON comes from that URL plus the role name. Both are cached between reads.
/// </summary>
public class IamRoleAccount : GlacierAccount2
{
    private String m_role_name;
    private String m_access_key;
    private String m_secret_key;
    private String m_token;
    /// <summary>
    /// Starts at the construction time, so the first credential read finds it already within the
    /// refresh window and fetches.
    /// </summary>
    private DateTime m_time_of_expiry = DateTime.Now;
    /// <summary>
    /// Read from the application configuration on each use; the role name is concatenated straight
    /// onto this value with no separator added.
    /// </summary>
    private static string m_iam_data_url { get { return AppConfig.DefaultEntry.instanceMetadataUrl.StringValue; } }

    public override AccountType AccountType
    {
        get
        {
            return AccountType.GlacierViaIAMRole;
        }
    }

    /// <summary>
    /// There are no stored keys to decrypt, so this returns true; the environment-variable and
    /// config-file accounts do the same.
    /// </summary>
    public override Boolean TryToDecryptAccessKeys()
    {
        return true;
    }

    public override string AccessKey
    {
        get
        {
            TryGetCredentials();
            return m_access_key;
        }
        // Assignments are discarded; the value always comes from the fetched credentials.
        set
        {
        }
    }

    public override string SecretKey
    {
        get
        {
            TryGetCredentials();
            return m_secret_key;
        }
        set
        {
        }
    }

    public override string Token
    {
        get
        {
            TryGetCredentials();
            return m_token;
        }
    }

    /// <summary>
    /// Refetches once the cached credentials are within one minute of expiry. With an expiry of
    /// 12:00 UTC, a read at 11:58:30 uses the cache because 11:59:30 is earlier than 12:00, while a
    /// read at 11:59:00 fetches again. A failed fetch leaves the expiry unchanged, so the next read
    /// retries.
    /// </summary>
    private void TryGetCredentials()
    {
        if (DateTime.UtcNow.AddMinutes(1) < m_time_of_expiry.ToUniversalTime())
            return;
        ReadIamString(GetCredentialsText());
    }

    /// <summary>
    /// Walks the JSON tokens one by one. Whenever a string token equals one of the four expected
    /// names, the reader advances one token and stores that token's value. Fields absent from the
    /// text keep their earlier values.
    /// </summary>
    private void ReadIamString(String _credentials)
    {
        // GetCredentialsText returns null on any failure, so a failed fetch ends here with the
        // previous credentials left in place.
        if (String.IsNullOrEmpty(_credentials))
        {
            Logger.Instance.Fatal("IAM server not found");
            return;
        }
        using (JsonTextReader reader = new JsonTextReader(new StringReader(_credentials)))
        {
            while (reader.Read())
            {
                if (reader.Value != null)
                {
                    if (reader.Value is String)
                        switch ((String)reader.Value)
                        {
                            case "AccessKeyId":
                                // Moves from the property name to its value token.
                                reader.Read();
                                m_access_key = (String)reader.Value;
                                break;
                            case "SecretAccessKey":
                                reader.Read();
                                m_secret_key = (String)reader.Value;
                                break;
                            case "Token":
                                reader.Read();
                                m_token = (String)reader.Value;
                                break;
                            case "Expiration":
                                reader.Read();
                                // The cast relies on the JSON reader turning ISO date strings into
                                // DateTime values by default; TryGetCredentials converts the
                                // result to UTC for its expiry check.
                                m_time_of_expiry = (DateTime)reader.Value;
                                break;
                        }
                }
            }
        }
    }

    /// <summary>
    /// Returns the raw credentials JSON, or null when the role name is unavailable or the request
    /// fails; failures are logged rather than thrown.
    /// </summary>
    private string GetCredentialsText()
    {
        if (String.IsNullOrEmpty(role_name))
        {
            Logger.Instance.Fatal("Cannot get role info");
            return null;
        }

        try
        {
            HttpWebRequest http = (HttpWebRequest)WebRequest.Create(m_iam_data_url + role_name);
            http.ContentLength = 0;
            http.Method = "GET";
            http.UserAgent = UiText.Caption;
            http.KeepAlive = false;
            // The timeout is in milliseconds, so an unreachable metadata service makes the getter
            // give up after three seconds.
            http.Timeout = 3000;
            http.Proxy = ProxyFactory.CreateWebProxy();
            using (WebResponse response = http.GetResponse())
            {
                using (Stream stream = response.GetResponseStream())
                {
                    using (StreamReader sr = new StreamReader(stream))
                        return sr.ReadToEnd();
                }
            }

        }
        catch (System.Exception ex)
        {
            // Logs the exception text with the product name, then falls through to return null.
            Logger.Instance.Fatal(String.Format("{0} problem obtaining IAM credentials {1}", UiText.ProductName, ex));
        }
        return null;
    }

    /// <summary>
    /// Fetched once and cached, with the whole response body taken as the role name without
    /// trimming. Empty or failed results are not cached, so each later read retries the request.
    /// </summary>
    private String role_name
    {
        get
        {
            if (String.IsNullOrEmpty(m_role_name))
                try
                {
                    HttpWebRequest http = (HttpWebRequest)WebRequest.Create(m_iam_data_url);
                    http.ContentLength = 0;
                    http.Method = "GET";
                    http.UserAgent = UiText.Caption;
                    http.KeepAlive = false;
                    http.Timeout = 3000;
                    http.Proxy = ProxyFactory.CreateWebProxy();
                    using (WebResponse response = http.GetResponse())
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            using (StreamReader sr = new StreamReader(stream))
                                m_role_name = sr.ReadToEnd();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Logger.Instance.Fatal(String.Format("{0} problem obtaining IAM role name {1}", UiText.ProductName, ex));
                }
            return m_role_name;
        }
    }
}
/// <summary>
/// Reads credentials from the ACCESSKEY, SECRETKEY and AWS_SECURITY_TOKEN environment variables of
/// this process, rereading them at most once every three seconds.
/// </summary>
public class EnvironmentVariablesAccount : GlacierAccount2
{
    // look in environment
    private DateTime m_time_of_last_look = DateTime.Now;
    private String m_access_key;
    private String m_secret_key;
    private String m_token;
    /// <summary>
    /// Lets only one thread at a time check the timestamp and reassign the three fields.
    /// </summary>
    private object lock_object = new object();

    public override AccountType AccountType
    {
        get
        {
            return AccountType.GlacierViaEnvironmentVariables;
        }
    }

    public override Boolean TryToDecryptAccessKeys()
    {
        return true;
    }

    public override string AccessKey
    {
        get
        {
            TryGetCredentials();
            return m_access_key;
        }
        set
        {
        }
    }

    public override string SecretKey
    {
        get
        {
            TryGetCredentials();
            return m_secret_key;
        }
        set
        {
        }
    }

    public override string Token
    {
        get
        {
            TryGetCredentials();
            return m_token;
        }
    }

    private void TryGetCredentials()
    {
        lock (lock_object)
        {
            // The initial value is the construction time, so the first read normally falls through
            // and loads the variables.
            if (DateTime.Now < m_time_of_last_look)
                return;
            m_access_key = Environment.GetEnvironmentVariable("ACCESSKEY");
            m_secret_key = Environment.GetEnvironmentVariable("SECRETKEY");
            m_token = Environment.GetEnvironmentVariable("AWS_SECURITY_TOKEN");
            // Missing keys are only logged; the getters still return whatever was read, which may
            // be null.
            if (String.IsNullOrEmpty(m_access_key))
                Logger.Instance.Error("ACCESSKEY environment variable not set, operation will fail");
            if (String.IsNullOrEmpty(m_secret_key))
                Logger.Instance.Error("SECRETKEY environment variable not set, operation will fail");
            m_time_of_last_look = DateTime.Now.AddSeconds(3);     // wait at least 3 seconds before trying this again
        }
    }
}
/// <summary>
/// Reads credentials from an INI-style file, by default .aws\credentials under USERPROFILE. It
/// picks the section by profile name and rereads only when the file's last-write time differs from
/// the one recorded.
/// </summary>
public class ConfigFileAccount : GlacierAccount2
{
    private static readonly string APP_SETTINGS_ROOT = "appSettings";
    private static readonly string APP_SETTINGS_CONFIG = "Config";
    private static readonly string APP_SETTINGS_USERNAME = "UserName";

    /// <summary>
    /// Rebuilt when the path or profile is set and again on each reread in TryGetCredentials.
    /// </summary>
    private IniFile m_credentials;
    private string m_config_file;
    public string profileName;
    private String m_access_key;
    private String m_secret_key;
    private String m_token;
    /// <summary>
    /// MinValue marks the file as not yet read; the path and profile setters reset it so the next
    /// credential read loads the file again.
    /// </summary>
    private DateTime m_time_of_last_read_of_file = DateTime.MinValue;
    private object lock_object = new object();

    public override AccountType AccountType
    {
        get
        {
            return AccountType.GlacierViaConfigFile;
        }
    }

    public override Boolean TryToDecryptAccessKeys()
    {
        return true;
    }

    /// <summary>
    /// Carries this account's settings as the base64 XML built by MyConfiguration; assigning it
    /// applies them through Configure.
    /// </summary>
    public override string Tag
    {
        get
        {
            return MyConfiguration;
        }
        set
        {
            Configure(value);
        }
    }

    public string FilePath
    {
        get { return m_config_file; }
        set
        {
            m_config_file = value;
            // An empty path falls back to the credentials file under the USERPROFILE directory.
            if (String.IsNullOrEmpty(m_config_file))
            {
                string user_profile = Environment.GetEnvironmentVariable("USERPROFILE");
                // When USERPROFILE is missing, the path stays null or empty instead of being
                // combined. For example, a USERPROFILE of C:\Users\x gives
                // C:\Users\x\.aws\credentials.
                m_config_file = String.IsNullOrEmpty(user_profile) ? user_profile : Path.Combine(user_profile, Path.Combine(".aws", "credentials"));
            }
            m_credentials = new IniFile(m_config_file);
            m_time_of_last_read_of_file = DateTime.MinValue;
        }
    }

    public string ProfileName
    {
        get
        {
            // The getter writes "default" back into the field, so it is filled in after the first
            // read.
            if (String.IsNullOrEmpty(profileName))
                profileName = "default";
            return profileName;
        }
        set
        {
            profileName = value;
            if (String.IsNullOrEmpty(profileName))
                profileName = "default";
            // Assigning the public profileName field directly skips this reset, so such a change
            // is picked up only after the file's timestamp next changes.
            m_credentials = new IniFile(m_config_file);
            m_time_of_last_read_of_file = DateTime.MinValue;
        }
    }

    public override String AccessKey
    {
        get
        {
            TryGetCredentials();
            return m_access_key;
        }
        set
        {
        }
    }

    public override String SecretKey
    {
        get
        {
            TryGetCredentials();
            return m_secret_key;
        }
        set
        {
        }
    }

    public override string Token
    {
        get
        {
            TryGetCredentials();
            return m_token;
        }
    }

    private void TryGetCredentials()
    {
        lock (lock_object)
        {
            // Equal timestamps mean nothing changed since the last load, so cached values are
            // kept. This also holds after a failed profile lookup, which is not retried until the
            // file changes or a setter resets the timestamp.
            if (FileSystemHelper.GetLastWriteTime(FilePath) == m_time_of_last_read_of_file)     // no change since last use
                return;
            m_credentials = new IniFile(m_config_file);
            m_time_of_last_read_of_file = FileSystemHelper.GetLastWriteTime(FilePath);
            // Section lookup tries "user:" plus the profile first, then the bare profile; for
            // ProfileName "work" it looks for "user:work", then "work".
            List<string> user_names = new List<string>(m_credentials.SectionNames);
            String user = "user:" + ProfileName;
            if (!user_names.Contains(user))
                user = ProfileName;
            // The timestamp was already updated above, so an unknown profile keeps any previously
            // loaded keys.
            if (!user_names.Contains(user))
            {
                Logger.Instance.Error(String.Format("User {0} not found in the configuration file {1}", ProfileName, FilePath));
                return;
            }
            m_access_key = m_credentials.GetValue(user, "aws_access_key_id", null);
            if (m_access_key == null)
                Logger.Instance.Error("No access key found in Configuration file " + FilePath);
            m_secret_key = m_credentials.GetValue(user, "aws_secret_access_key", null);
            if (m_secret_key == null)
                Logger.Instance.Error("No secret key found in Configuration file " + FilePath);
            // aws_session_token takes precedence; aws_security_token is read only when the first
            // is absent.
            m_token = m_credentials.GetValue(user, "aws_session_token", null);
            if (m_token == null)
                m_token = m_credentials.GetValue(user, "aws_security_token", null);
        }
    }

    /// <summary>
    /// Builds base64 of UTF-8 XML shaped as an appSettings root holding Config (the file path) and
    /// UserName (the profile name), each XML-escaped; Configure reads the same shape back.
    /// </summary>
    private string MyConfiguration
    {
        get
        {
            StringBuilder encoding = new StringBuilder();
            encoding.Append(string.Format("<{0}>", APP_SETTINGS_ROOT));
            encoding.AppendFormat("<{0}>{1}</{0}>", APP_SETTINGS_CONFIG, System.Security.SecurityElement.Escape(FilePath));
            encoding.AppendFormat("<{0}>{1}</{0}>", APP_SETTINGS_USERNAME, System.Security.SecurityElement.Escape(ProfileName));
            encoding.Append(string.Format("</{0}>", APP_SETTINGS_ROOT));
            return Convert.ToBase64String(new UTF8Encoding().GetBytes(encoding.ToString()));
        }
    }

    /// <summary>
    /// Reverses MyConfiguration, and an empty tag leaves the settings unchanged. FilePath is
    /// applied before ProfileName, and each setter resets the reread timestamp.
    /// </summary>
    private void Configure(string _credentials)
    {
        if (String.IsNullOrEmpty(_credentials))
            return;
        string xml = new UTF8Encoding().GetString(Convert.FromBase64String(_credentials));
        XmlDocument xml_doc = new XmlDocument();
        // A null resolver keeps LoadXml from fetching external DTDs or entities referenced in the
        // tag text.
        xml_doc.XmlResolver = null;
        xml_doc.LoadXml(xml);
        // Absent elements leave the current value alone, so a tag holding only a file path keeps
        // the existing profile.
        if (xml_doc.DocumentElement[APP_SETTINGS_CONFIG] != null)
            FilePath = xml_doc.DocumentElement[APP_SETTINGS_CONFIG].InnerText;
        if (xml_doc.DocumentElement[APP_SETTINGS_USERNAME] != null)
            ProfileName = xml_doc.DocumentElement[APP_SETTINGS_USERNAME].InnerText;
    }
}
