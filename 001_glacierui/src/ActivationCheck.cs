using System;
using System.IO;
using System.Net;

public class ActivationCheck : NullTargetOperation
{
    public enum ActivationMode
    {
        Unset = 0,
        Remote = 1,
        Ping = 2
    }

    /// <summary>
    /// Descending only if s.a has at least 65 characters and the text from index 33 equals
    /// verifyKey. Anything else, including empty, gives Ascending.
    /// </summary>
    private static SortDirection KeyState
    {
        get
        {
            string value = AppConfig.DefaultEntry.s.a;
            if (string.IsNullOrEmpty(value) || value.Length < 65)
            {
                return SortDirection.Ascending;
            }
            // Index 32 is skipped. The first 32 characters are the prefix returned by
            // ValidationPrefix.
            string text = value.Substring(33);
            if (ActivationCheck.verifyKey == text)
            {
                return SortDirection.Descending;
            }
            return SortDirection.Ascending;
        }
    }

    public static string InstallId
    {
        get
        {
            // Generates a GUID on first use and stores it in memory only; nothing is written to
            // disk here. Only its hash is returned.
            while (string.IsNullOrEmpty(AppConfig.DefaultEntry.t.a))
            {
                AppConfig.DefaultEntry.t.a = Guid.NewGuid().ToString();
            }
            return HashHelper.ComputeHexHash(AppConfig.DefaultEntry.t.a);
        }
    }

    public static string ValidationPrefix
    {
        get
        {
            string value = AppConfig.DefaultEntry.s.a;
            // Uses the same 65-character minimum as KeyState. Otherwise it returns an empty
            // string.
            if (!string.IsNullOrEmpty(value) && value.Length >= 65)
            {
                return value.Substring(0, 32);
            }
            return string.Empty;
        }
    }

    public static bool IsValid
    {
        get
        {
            return SortDirection.Descending == ActivationCheck.KeyState;
        }
    }

    public static bool IsDefault
    {
        get
        {
            return SortDirection.Ascending == ActivationCheck.KeyState;
        }
    }

    // The names the other parts read the free mode by, and (ge_) the activated state.
    public static bool IsRestricted { get { return ActivationCheck.IsDefault; } }
    public static bool ge_ { get { return ActivationCheck.IsValid; } }
    public static bool gr_ { get { return ActivationCheck.IsDefault; } }

    public static readonly string verifyKey = StringTable.a(61659);

    private string response;

    private ActivationMode mode;

    private string hashedKey;

    public static void ResetSecrets()
    {
        // Replaces s.a with text built from two fresh GUIDs and saves it at once.
        AppConfig.DefaultEntry.s.a = string.Format(StringTable.a(61680), Guid.NewGuid().ToString(), Guid.NewGuid().ToString());
        AppConfig.DefaultEntry.WriteToDisk();
    }

    protected override void AssignStatus()
    {
        Status = StringTable.a(61688);
    }

    public ActivationCheck(ActivationMode mode, string key)
    {
        this.mode = mode;
        // Only the hash of the key is kept.
        this.hashedKey = HashHelper.ComputeHexHash(key);
    }

    public override bool Do()
    {
        while (base.Do())
        {
            if (this.cv)
            {
                return true;
            }
            if (ActivationMode.Remote == this.mode)
            {
                return this.FetchResponse();
            }
            // Unset mode returns false.
            return ActivationMode.Ping == this.mode && ActivationCheck.PingServer();
        }
        return false;
    }

    private bool FetchResponse()
    {
        HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(UiText.BuildBinaryMessage(this.hashedKey, ActivationCheck.InstallId));
        // KeepAlive is off, so the connection is not reused.
        httpWebRequest.KeepAlive = false;
        try
        {
            httpWebRequest.Proxy = ProxyFactory.CreateWebProxy();
        }
        catch
        {
        }
        using (WebResponse webResponse = httpWebRequest.GetResponse())
        {
            using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream()))
            {
                this.response = streamReader.ReadToEnd();
                streamReader.Close();
                streamReader.Dispose();
            }
            webResponse.Close();
        }
        // Succeeds once the body is read. The body is checked only in ApplyResponse.
        return true;
    }

    public ActivationResult ApplyResponse()
    {
        return ActivationCheck.SaveAndVerify(this.hashedKey, this.response);
    }

    public static ActivationResult SaveAndVerify(string key, string value)
    {
        // The value is written to disk and MAC addresses are stored before FindKey runs, so a
        // failed lookup still leaves the new value saved.
        AppConfig.DefaultEntry.s.a = key + StringTable.a(53553) + value;
        AppConfig.DefaultEntry.WriteToDisk();
        MacAddressSync.StoreMacAddresses();
        return new ConfigStore(ActivationCheck.verifyKey).FindKey(value);
    }

    public static bool PingServer()
    {
        // With the default key state there is nothing to confirm, so it succeeds without a
        // request.
        if (ActivationCheck.IsDefault)
        {
            return true;
        }
        WebRequest webRequest = WebRequest.Create(UiText.BuildPairMessage(ActivationCheck.ValidationPrefix, ActivationCheck.InstallId));
        ((HttpWebRequest)webRequest).KeepAlive = false;
        // Unlike the other requests here, a proxy error propagates.
        webRequest.Proxy = ProxyFactory.CreateWebProxy();
        using (HttpWebResponse httpWebResponse = (HttpWebResponse)webRequest.GetResponse())
        {
            // GetResponse throws on an error status, so reaching here means the request succeeded.
            if (httpWebResponse != null)
            {
                httpWebResponse.Close();
            }
            return true;
        }
    }
}
