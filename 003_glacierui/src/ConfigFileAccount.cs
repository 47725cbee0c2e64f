/*
 * Reads an access key, a secret key and an optional token for one named profile from an INI-style
 * credentials file, and packs the file path and profile name into a Base64 tag. Each key getter
 * first calls VerifyCredential. It reparses the file under a lock only when the file's last write
 * time differs from the cached one, so edits are picked up on the next access. Setting
 * CredentialsFilePath or ProfileName2 rebuilds the IniFile and resets the cached time to
 * DateTime.MinValue, which forces that reload. Tag get and set round-trip through
 * ConstructTagFromData and ConstructDataFromTag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using glacier_ui;
using glacier_ui.Properties;
using System.Xml;
using System.Security;

public class ConfigFileAccount : GlacierAccount2
{
    private IniFile _awsProfileFileCredentialsManage;
    private string myConfigurationFilePath;
    public string profileNameValue;
    private string myAccessKey;
    private string mySecretKey;
    private string myToken;

    public override AccountType AccountType { get { return AccountType.GlacierViaConfigFile; } }

    public override bool TryToDecryptAccessKeys()
    {
        return true;
    }

    public override string Tag
    {
        get
        {
            return ConstructTagFromData();
        }
        set
        {
            ConstructDataFromTag(value);
        }
    }

    public string CredentialsFilePath 
    {
        get
        {
            return myConfigurationFilePath;
        }

        set
        {
            myConfigurationFilePath = value;
            // A null or empty path falls back to the AWS_CONFIG_FILE environment variable, which
            // may itself be null.
            if (string.IsNullOrEmpty(myConfigurationFilePath))
            {
                myConfigurationFilePath = Environment.GetEnvironmentVariable(KHOME);
            }
            _awsProfileFileCredentialsManage = new IniFile(myConfigurationFilePath);
            // Resetting the cached time makes the next VerifyCredential see a mismatch and reload
            // the keys from the new file.
            myLastConfigFileTime = DateTime.MinValue;
        }
    }

    public string ProfileName2 
    {
        get
        {
            // The default profile name is stored, not just returned, so an unset profile stays the
            // default from then on.
            if (string.IsNullOrEmpty(profileNameValue))
            {
                profileNameValue = PreferenceManager.DefaultAWSProfileName;
            }
            return profileNameValue;
        }

        set
        {
            profileNameValue = value;
            if (string.IsNullOrEmpty(profileNameValue))
            {
                profileNameValue = PreferenceManager.DefaultAWSProfileName;
            }
            // The file is rebuilt and the time reset so the next key access reads the new
            // profile's section.
            _awsProfileFileCredentialsManage = new IniFile(myConfigurationFilePath);
            myLastConfigFileTime = DateTime.MinValue;
        }
    }

    /// <summary>
    /// The setters discard their value; keys come only from the file.
    /// </summary>
    public override string AccessKey { get { VerifyCredential(); return myAccessKey; } set { } }
    public override string SecretKey { get { VerifyCredential(); return mySecretKey; } set { } }
    public override string Token { get { VerifyCredential(); return myToken; } }

    private void VerifyCredential()
    {
        lock (syncRoot)
        {
            // An unchanged write time means the cached keys are reused without reparsing.
            if (FileSystemUtil.GetLastWriteTime(CredentialsFilePath) == myLastConfigFileTime)
            {
                return;
            }
            _awsProfileFileCredentialsManage = new IniFile(myConfigurationFilePath);
            // The time is recorded before the profile is validated, so a missing profile or key is
            // not looked up again until the file changes.
            myLastConfigFileTime = FileSystemUtil.GetLastWriteTime(CredentialsFilePath);

            List<string> allP = new List<string>(_awsProfileFileCredentialsManage.SectionNames);
            // Lookup order: section ProfilePrefix + name is preferred, and the bare name is tried
            // only when the prefixed section is absent.
            string pName = PreferenceManager.ProfilePrefix + ProfileName2;
            if (!allP.Contains(pName))
            {
                pName = ProfileName2;
            }
            if (!allP.Contains(pName))
            {
                // Neither section form exists, so the keys from any earlier load are left as they
                // were.
                Logger.Logger.HandleUnrecoverableError(string.Format(Resources.ErrorSpecifiedProfileNameIsNotFound, ProfileName2, CredentialsFilePath));
                return;
            }

            myAccessKey = _awsProfileFileCredentialsManage.GetValue(pName, CommandLineArguments.AccessKeyPropertyName, null /* optionalPropertyName */);
            if (myAccessKey == null)
            {
                // A null access key is reported here; the secret key is still read next.
                Logger.Logger.HandleUnrecoverableError(AWS_Access_Key_Property_Missing_In_Profile_Prefix + CredentialsFilePath);
            }
            mySecretKey = _awsProfileFileCredentialsManage.GetValue(pName, CommandLineArguments.SecretKeyPropertyName, null /* optionalPropertyName */);
            if (mySecretKey == null)
            {
                Logger.Logger.HandleUnrecoverableError(AWS_Secret_Key_Property_Missing_In_Profile_Prefix + CredentialsFilePath);
            }
            // The token is optional: "AccessKeyToken" is tried first, then a second key name from
            // the string resources, and it stays null if neither is present.
            myToken = _awsProfileFileCredentialsManage.GetValue(pName, "AccessKeyToken", null /* optionalPropertyName */);
            if (myToken == null)
            {
                myToken = _awsProfileFileCredentialsManage.GetValue(pName, StringResources.GetString(30824), null /* optionalPropertyName */);
            }
        }
    }

    private string ConstructTagFromData()
    {
        // Produces Base64 of the UTF-8 text
        // <Data><ConfigurationFile>path</ConfigurationFile><Profile>name</Profile></Data>, with
        // both values escaped and wrapped in CDATA. Reading ProfileName2 here substitutes the
        // default profile when none is set.
        StringBuilder sbSerializedData = new StringBuilder();

        sbSerializedData.Append(string.Format("<{0}>", KData));

        sbSerializedData.AppendFormat("<{0}><![CDATA[{1}]]></{0}>", KConfigFileName, SecurityElement.Escape(this.CredentialsFilePath));

        sbSerializedData.AppendFormat("<{0}><![CDATA[{1}]]></{0}>", KProfileName, SecurityElement.Escape(this.ProfileName2));

        sbSerializedData.Append(string.Format("</{0}>", KData));

        return Convert.ToBase64String((new UTF8Encoding()).GetBytes(sbSerializedData.ToString()));
    }

    private void ConstructDataFromTag(string s)
    {
        XmlDocument xmlDoc = null;
        // A null or empty tag leaves the current path and profile untouched.
        if (string.IsNullOrEmpty(s))
        {
            return;
        }

        string typeTagValue = (new UTF8Encoding()).GetString(Convert.FromBase64String(s));

        xmlDoc = new XmlDocument();
        // With no resolver, parsing fetches no external entities or DTDs.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(typeTagValue);
        // A missing element leaves its value unchanged; an assignment goes through the property
        // setter, which rebuilds the IniFile and forces a reload.
        if (xmlDoc.DocumentElement[KConfigFileName] != null)
        {
            CredentialsFilePath = xmlDoc.DocumentElement[KConfigFileName].InnerText;
        }

        if (xmlDoc.DocumentElement[KProfileName] != null)
        {
            ProfileName2 = xmlDoc.DocumentElement[KProfileName].InnerText;
        }
    }

    private DateTime myLastConfigFileTime = DateTime.MinValue;

    /// <summary>
    /// Serializes VerifyCredential so concurrent key reads do not interleave a reload.
    /// </summary>
    private object syncRoot = new Object();

    const string AWS_Access_Key_Property_Missing_In_Profile_Prefix = "Missing property aws_access_key_id in config file: ";
    const string AWS_Secret_Key_Property_Missing_In_Profile_Prefix = "Missing property aws_secret_access_key or secret_key in config file: ";    
    // credential tag
    private const string KHOME = "AWS_CONFIG_FILE";
    private static readonly string KData = "Data";
    private static readonly string KConfigFileName = "ConfigurationFile";
    private static readonly string KProfileName = "Profile";
}
