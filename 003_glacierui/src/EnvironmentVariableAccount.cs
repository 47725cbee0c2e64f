/*
 * Supplies keys from the AWS_ACCESS_KEY_ID, AWS_SECRET_ACCESS_KEY and AWS_SESSION_TOKEN
 * environment variables. It rereads them under a lock at most once every three seconds, and each
 * key getter triggers the check.
 */
using System;
using System.Security;
using glacier_ui;
using glacier_ui.Properties;

public class EnvironmentVariableAccount : GlacierAccount2
{
    public override AccountType AccountType { get { return AccountType.GlacierViaEnvironmentVariables; } }

    public override bool TryToDecryptAccessKeys()
    {
        return true;
    }

    public override string AccessKey { get { VerifyCredential(); return myAccessKey; } set { } }
    public override string SecretKey { get { VerifyCredential(); return mySecretKey; } set { } }
    public override string Token { get { VerifyCredential(); return myToken;  } }

    private void VerifyCredential() 
    {
        lock (syncRoot)
        {
            // The expiration starts at construction time, so the first access always reads the
            // variables. A read at time t caches the values until t + 3 s.
            if (DateTime.Now >= myCredentialExpirationTime)
            {
                myAccessKey = Environment.GetEnvironmentVariable("AWS_ACCESS_KEY_ID");
                mySecretKey = Environment.GetEnvironmentVariable("AWS_SECRET_ACCESS_KEY");
                // The session token is optional and is not checked.
                myToken = Environment.GetEnvironmentVariable("AWS_SESSION_TOKEN");

                if (string.IsNullOrEmpty(myAccessKey))
                {
                    Logger.Logger.HandleUnrecoverableError(Resources.GlacierAccountInfoEnvironmentSpecAccessKey);
                }

                if (string.IsNullOrEmpty(mySecretKey))
                {
                    Logger.Logger.HandleUnrecoverableError(Resources.GlacierAccountInfoEnvironmentSpecSecretKey);
                }

                // The three-second window is set even when a key was missing, so the error is not
                // reported again until it expires.
                myCredentialExpirationTime = DateTime.Now.AddSeconds(3);
            }
        }
    }

    private string myAccessKey;
    private string mySecretKey;
    private string myToken;

    /// <summary>
    /// Initialized to the construction time so the first VerifyCredential reads immediately.
    /// </summary>
    private DateTime myCredentialExpirationTime = DateTime.Now;

    private object syncRoot = new Object();

}
