/*
 * Provides Glacier region tables: region codes mapped to display names, to API endpoints built
 * from one format string, and to a per-GB retrieval price with a fallback rate.
 * GlacierIamRoleStorage adds temporary credentials read from the EC2 instance metadata service.
 * Reading AccessKey, SecretKey or Token triggers CheckCredentials, which refetches once expiry is
 * within a minute. A refetch first gets and caches the role name, then downloads that role's
 * credential JSON and parses it into the key, token and expiration fields.
 */
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Net;
using System.IO;
using Ionic.Zip;
using glacier_ui;
using System.Windows.Forms;
using Newtonsoft.Json;

public class Arguments : StorageProvider {
  public override StorageType StorageType {
    get { return StorageType.Glacier; }
  }
  const string kUSEast1Region = "us-east-1";
  const string kAPaloAltoRegion = "us-west-1";
  const string US_WEST2_REGION = "us-west-2", EU_WEST1_REGION = "eu-west-1",
    EU_CENTRAL1_REGION = "eu-central-1", AP_NORTHEAST1_REGION = "ap-northeast-1",
    AP_SOUTHEAST2_REGION = "ap-southeast-2",
    AP_NORTHEAST2_REGION = "ap-northeast-2";
  /// <summary>
  /// A new dictionary is built on every call, and its keys are the same eight region constants used
  /// by the endpoint map.
  /// </summary>
  public override Dictionary<string, string> GetRegionCodeToNameMap() {
    Dictionary<string, string> regionCodeToName = new Dictionary<string, string>();
    regionCodeToName.Add(kUSEast1Region, "US East (N. Virginia)");
    regionCodeToName.Add(US_WEST2_REGION, "US West (Oregon)");
    regionCodeToName.Add(kAPaloAltoRegion, "US West (N. California)");
    regionCodeToName.Add(EU_WEST1_REGION, "EU (Ireland)");
    regionCodeToName.Add(EU_CENTRAL1_REGION, "EU (Frankfurt)");
    regionCodeToName.Add(AP_NORTHEAST1_REGION, "Asia Pacific (Tokyo)");
    regionCodeToName.Add(AP_SOUTHEAST2_REGION, "Asia Pacific (Sydney)");
    regionCodeToName.Add(AP_NORTHEAST2_REGION, "Asia Pacific (Seoul)");
    return regionCodeToName;
  }

  // This could be populated automatically once Amazon provides a mechanism to
  // enumerate the endpoints.
  public override Dictionary<string, string> GetRegionCodeToApiEndpointMap() {
    // Each endpoint is the region code substituted into kEndpointFormat, so adding a region means
    // adding its constant to both maps and to the price switch.
    Dictionary<string, string> regionCodeToEndpoint = new Dictionary<string, string>();
    regionCodeToEndpoint.Add(kUSEast1Region, String.Format(kEndpointFormat, kUSEast1Region));
    regionCodeToEndpoint.Add(US_WEST2_REGION, String.Format(kEndpointFormat, US_WEST2_REGION));
    regionCodeToEndpoint.Add(kAPaloAltoRegion, String.Format(kEndpointFormat, kAPaloAltoRegion));
    regionCodeToEndpoint.Add(EU_WEST1_REGION, String.Format(kEndpointFormat, EU_WEST1_REGION));
    regionCodeToEndpoint.Add(EU_CENTRAL1_REGION, String.Format(kEndpointFormat, EU_CENTRAL1_REGION));
    regionCodeToEndpoint.Add(AP_NORTHEAST1_REGION, String.Format(kEndpointFormat, AP_NORTHEAST1_REGION));
    regionCodeToEndpoint.Add(AP_SOUTHEAST2_REGION, String.Format(kEndpointFormat, AP_SOUTHEAST2_REGION));
    regionCodeToEndpoint.Add(AP_NORTHEAST2_REGION, String.Format(kEndpointFormat, AP_NORTHEAST2_REGION));
    return regionCodeToEndpoint;
  }

  // Defaults to $0.01/GB.
  public override float GetRetrievalPricePerGb(string _region_code) {
    // For example, "eu-west-1" returns 0.012. An unlisted or null code matches no case and falls
    // through to the 0.01 default.
    switch (_region_code) {
      case AP_NORTHEAST1_REGION: return 0.014f;
      case AP_SOUTHEAST2_REGION: return 0.014f;
      case AP_NORTHEAST2_REGION: return 0.014f;
      case kAPaloAltoRegion: return 0.012f;
      case EU_WEST1_REGION: return 0.012f;
      case EU_CENTRAL1_REGION: return 0.012f;
      case US_WEST2_REGION: return 0.011f;
      case kUSEast1Region: return 0.011f;
    }
    return 0.01f;
  }
}


/// <summary>
/// Accesses the Glacier API using an AWS role.
/// </summary>
/// <remarks>
/// Enables users to run the desktop app from an EC2 instance. The EC2 instance
/// needs to be granted access to Glacier (via an IAM role).
/// </remarks>
public class GlacierIamRoleStorage : Arguments {
  // The IAM role's name.
  string roleName;
  string accessKey;
  string secretKey;
  string token;
  // IAM role credentials become stale after some time.
  DateTime expiration = DateTime.Now;

  static string roleApiUrl =
      "http:" + "//169.254.169.254/latest/meta-data/iam/security-credentials/";

  public override StorageType StorageType { get { return StorageType.GlacierViaIAMRole; } }
  public override bool TryToDecryptAccessKeys() { return true; }

  /// <summary>
  /// The setter discards assigned values, so the keys can only come from the metadata service.
  /// </summary>
  public override string AccessKey {
    get { CheckCredentials(); return accessKey; }
    set {}
  }

  public override string SecretKey {
    get { CheckCredentials(); return secretKey; }
    set {}
  }

  public override string Token {
    get { CheckCredentials(); return token; }
  }

  /// <summary>
  /// Example: if expiration is 12:00 UTC, a call at 11:58:30 (plus one minute is 11:59:30, which is
  /// earlier) returns cached values. A call at 11:59:10 (plus one minute is 12:00:10) refetches.
  /// </summary>
  void CheckCredentials() {
    DateTime now = DateTime.UtcNow;
    if (now.AddMinutes(1) < expiration.ToUniversalTime())
      return;

    // Get new credentials. A minute allowance is needed to ensure the
    // credentials don't expire while the query is inflight.
    ParseCreds(GetCreds());
  }

  /// <summary>
  /// Walks the JSON tokens, and when a string token equals one of the four key names, it reads the
  /// next token as that field's value. The Expiration cast needs the reader to have produced a
  /// DateTime, which Json.NET does by default for ISO-8601 date strings.
  /// </summary>
  void ParseCreds(string credsJson) {
    // A null or empty body is reported and leaves the previous credentials and expiration
    // untouched.
    if (string.IsNullOrEmpty(credsJson)) {
      Diagnostics2.Instance.Fatal(Localizer.IAM1);
      return;
    }

        JsonTextReader reader = new JsonTextReader(new StringReader(credsJson));
        try {
      while (reader.Read()) {
        if (reader.Value == null)
          continue;
        if (!(reader.Value is string))
          continue;
        switch (reader.Value as string) {
          default : continue;
          case "AccessKeyId" :
            reader.Read();
            accessKey = (string)reader.Value;
            continue;
          case "SecretAccessKey" :
            reader.Read();
            secretKey = (string)reader.Value;
            continue;
          case "Token" :
            reader.Read();
            token = (string)reader.Value;
            continue;
          case "Expiration" :
            reader.Read();
            expiration = (DateTime)reader.Value;
            continue;
        }
      }
    } finally {
      // Closing in finally releases the reader even when a cast throws partway through.
      reader.Close();
    }
  }

  // Fetches the credentials from meta-server.
  string GetCreds() {
    string body = null;

    // Request creds.
    if (string.IsNullOrEmpty(GetRoleName())) {
      Diagnostics2.Instance.Fatal(Localizer.IAM2);
      return null;
    }

    // Read the results.
    try {
      // The credentials URL is the metadata base path with the role name appended.
      HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(roleApiUrl + GetRoleName());
      req.Proxy = ProxyProvider.GetProxy();
      // A 3000 ms timeout keeps the call from hanging when the metadata service does not answer.
      req.Timeout = 3000;
      req.Method = "GET";
      req.ContentLength = 0;
      req.KeepAlive = false;
      req.UserAgent = ReportStrings.ShortInfo;
      using (WebResponse response = req.GetResponse())
      using (StreamReader reader = new StreamReader(response.GetResponseStream())) {
        body = reader.ReadToEnd();
        reader.Close();
        response.Close();
      }
    } catch (Exception e) {
      // On any failure, body stays null, so ParseCreds then reports its own error as well.
      Diagnostics2.Instance.Fatal(string.Format(Localizer.IAM3, ReportStrings.ProductName, e.ToString()));
    }
    return body;
  }

  // Fetches the role name.
  string GetRoleName() {
    // Once a name has been fetched it is reused. A failed fetch leaves it null, so the next call
    // tries again.
    if (!string.IsNullOrEmpty(roleName))  // Short circuit.
      return roleName;

    try {
      HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(roleApiUrl);
      req.Proxy = ProxyProvider.GetProxy();
      req.Timeout = 3000;
      req.Method = "GET";
      req.ContentLength = 0;
      req.KeepAlive = false;
      req.UserAgent = ReportStrings.ShortInfo;
      using (WebResponse response = req.GetResponse())
      using (StreamReader reader = new StreamReader(response.GetResponseStream())) {
        // The whole response body is stored as the role name, with no trimming or splitting.
        roleName = reader.ReadToEnd();
        reader.Close();
        response.Close();
      }
    } catch (Exception e) {
      Diagnostics2.Instance.Fatal(string.Format(Localizer.IAM4, ReportStrings.ProductName, e.ToString()));
    }
    return roleName;
  }
}
