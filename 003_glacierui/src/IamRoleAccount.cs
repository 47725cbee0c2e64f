/*
 * Obtains temporary keys over HTTP from the fixed endpoint in IAM_Role_EndPoint. PickIAMRole
 * fetches and caches a role name from the endpoint root. GetRefreshedCredential then requests the
 * endpoint plus that name, and RefreshCredential scans the JSON reply for AccessKeyId,
 * SecretAccessKey, Token and Expiration. Each key getter calls VerifyCredential, which refreshes
 * once less than a minute remains before the stored expiration.
 */
using System;
using System.IO;
using System.Net;
using glacier_ui;
using glacier_ui.Properties;
using Newtonsoft.Json;

public class IamRoleAccount : GlacierAccount2
{
    public override AccountType AccountType { get { return AccountType.GlacierViaIAMRole; } }

    public override bool TryToDecryptAccessKeys()
    {
        return true;
    }

    public override string AccessKey { get { VerifyCredential(); return myAccessKey; } set { } }
    public override string SecretKey { get { VerifyCredential(); return mySecretKey; } set { } }
    public override string Token { get { VerifyCredential(); return myToken; } }

    private void VerifyCredential()
    {
        DateTime now = DateTime.UtcNow;
        // Example: with an expiration of 12:00:00 UTC, an access at 11:59:30 gives 12:00:30 >=
        // 12:00:00, so the keys are refreshed.
        if (now.AddMinutes(1) >= myCredentialExpirationTime)
        {
            RefreshCredential(GetRefreshedCredential());
        }
    }

    private void RefreshCredential(string refreshedCredential)
    {
        // An empty or null reply is reported and the previously cached keys and expiration stay in
        // place.
        if (string.IsNullOrEmpty(refreshedCredential))
        {
            Logger.Logger.HandleUnrecoverableInternalError(Resources.GlacierAccountInfoRefreshAccessKeyError);
            return;
        }

        using (var reader = new JsonTextReader(new StringReader(refreshedCredential)))
        {
            while (reader.Read())
            {
                // A property name matching one of the four keys advances the reader one token to
                // read its value; other tokens are skipped.
                if (reader.Value != null)
                {
                    if (reader.Value is string)
                    {
                        string t = reader.Value as string;
                        if (t == "AccessKeyId")
                        {
                            reader.Read();
                            myAccessKey = (string)reader.Value;
                        }
                        else if (t == "SecretAccessKey")
                        {
                            reader.Read();
                            mySecretKey = (string)reader.Value;
                        }
                        else if (t == "Token")
                        {
                            reader.Read();
                            myToken = (string)reader.Value;
                        }
                        else if (t == "Expiration")
                        {
                            reader.Read();
                            // The cast relies on Json.NET's default date handling, which yields a
                            // DateTime for an ISO-formatted date string.
                            myCredentialExpirationTime = (DateTime)reader.Value;
                        }
                    }
                }
            }
            reader.Close();
        }
    }

    /// <summary>
    /// The root lists the role name; appending that name gives the URL of its credentials document.
    /// </summary>
    private static string IAM_Role_EndPoint = "http://169.254.169.254/latest/meta-data/iam/security-credentials/";

    private string _iamRoleName;

    private string myAccessKey;
    private string mySecretKey;
    private string myToken;
    /// <summary>
    /// Set to construction time so the first key access always fetches credentials.
    /// </summary>
    private DateTime myCredentialExpirationTime = DateTime.UtcNow;

    private string GetRefreshedCredential()
    {
        // This first call fetches and caches the role name; the later call inside the URL returns
        // the cached value.
        if (string.IsNullOrEmpty(PickIAMRole()))
        {
            Logger.Logger.HandleUnrecoverableInternalError(Resources.GlacierAccountInfoIAMRoleNameError);
            return null;
        }

        string result = null;
        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(IAM_Role_EndPoint + PickIAMRole());
            request.ContentLength = 0;
            request.Method = "GET";
            request.UserAgent = ReportTexts.Summary;
            request.KeepAlive = false;
            // Requests time out after 3000 ms; a timeout surfaces in the catch block below.
            request.Timeout = 3000;
            request.Proxy = ProxyProvider.GetWebProxy();

            using (var responseObject = request.GetResponse())
            using (StreamReader reader = new StreamReader(responseObject.GetResponseStream()))
            {
                result = reader.ReadToEnd();
                reader.Close();
                responseObject.Close();
            }
        }
        catch (Exception ex)
        {
            // On failure the result stays null, and RefreshCredential then reports the refresh
            // error as well.
            Logger.Logger.HandleUnrecoverableInternalError(string.Format(Resources.ErrorInvalidAWSAccessKeyPairMessage, ReportTexts.CompanyName, ex));
        }
        return result;
    }

    private string PickIAMRole()
    {
        // Once a name is cached, no request is made for it again.
        if (!string.IsNullOrEmpty(_iamRoleName))
        {
            return _iamRoleName;
        }

        // get iam role name

        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(IAM_Role_EndPoint);
            request.ContentLength = 0;
            request.Method = "GET";
            request.UserAgent = ReportTexts.Summary;
            request.KeepAlive = false;
            request.Timeout = 3000;
            request.Proxy = ProxyProvider.GetWebProxy();

            using (var responseObject = request.GetResponse())
            using (StreamReader reader = new StreamReader(responseObject.GetResponseStream()))
            {
                // The whole response body is taken as the role name and appended to the endpoint
                // path.
                _iamRoleName = reader.ReadToEnd();
                reader.Close();
                responseObject.Close();
            }
        }
        catch (Exception ex)
        {
            // A failed lookup leaves _iamRoleName null, so the next call tries the request again.
            Logger.Logger.HandleUnrecoverableInternalError(string.Format(Resources.GlacierAccountInfoEnvironmentIAMEndError, ReportTexts.CompanyName, ex));
        }

        return _iamRoleName;
    }
}
