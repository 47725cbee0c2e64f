/*
 * Two StorageProvider subclasses give fixed settings for the China and GovCloud Glacier regions: a
 * storage type tag, a one-entry map from region code to display name, a matching map from that
 * code to the API endpoint, and a flat retrieval price. Each map method builds a new dictionary
 * per call.
 */
using System.Collections.Generic;
using glacier_ui;

/// <summary>
/// Defines parameters for Glacier storage in China
/// </summary>
public class GlacierChinaProfile : StorageProvider
{
  public override StorageType StorageType
  {
    get
    {
      return StorageType.GlacierChina;
    }
  }

  public override Dictionary<string, string> GetRegionCodeToNameMap()
  {
    var result = new Dictionary<string, string>();
    // This key must equal the one in GetRegionCodeToApiEndpointMap so both lookups agree.
    result.Add("cn-north-1", "Amazon Glacier China");
    return result;
  }

  public override Dictionary<string, string> GetRegionCodeToApiEndpointMap()
  {
    var result = new Dictionary<string, string>();
    result.Add("cn-north-1", "https://glacier.cn-north-1.amazonaws.com.cn");
    return result;
  }

  public override float GetRetrievalPricePerGb(string _region_code)
  {
    // The region code is ignored, so any code, even null, yields 0.01 per GB.
    return 0.01f;
  }
}
/// <summary>
/// Defines parameters for Glacier Gov Cloud
/// </summary>
public class GlacierGovCloudProfile : StorageProvider
{
  public override StorageType StorageType
  {
    get
    {
      return StorageType.GlacierGovCloud;
    }
  }

  public override Dictionary<string, string> GetRegionCodeToNameMap()
  {
    var result = new Dictionary<string, string>();
    result.Add("us-gov-west-1", "AWS GovCloud (US) Amazon Glacier");
    return result;
  }

  public override Dictionary<string, string> GetRegionCodeToApiEndpointMap()
  {
    var result = new Dictionary<string, string>();
    result.Add("us-gov-west-1", "https://glacier.us-gov-west-1.amazonaws.com");
    return result;
  }

  public override float GetRetrievalPricePerGb(string _region_code)
  {
    // Same flat rate as the China profile, whatever region code is passed.
    return 0.01f;
  }
}
