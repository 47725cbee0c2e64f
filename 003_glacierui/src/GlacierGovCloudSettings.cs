/*
 * Supplies the GovCloud variant of the Glacier storage provider: a single region code "gcc" mapped
 * to a display name and to the "us-gov-west-1" endpoint region, plus a flat retrieval price.
 */
using System.Collections.Generic;
using System.Linq;
using glacier_ui;

public class GlacierGovCloudSettings : StorageProvider
{
    public override StorageType StorageType {
        get {
            return StorageType.GlacierGovCloud;
        }
    }

    /**
     * Get mapping from region code to region name.
     */
    public override Dictionary<string, string> GetRegionCodeToNameMap()
    {
        // A new dictionary is returned on each call.
        Dictionary<string, string> regionMap = new Dictionary<string, string>();
        regionMap.Add("gcc", "AWS GovCloud");
        return regionMap;
    }

    /**
     * Map from region code to API endpoint.
     * @see http://docs.aws.amazon.com/general/latest/gr/rande.html
     */
    public override Dictionary<string, string> GetRegionCodeToApiEndpointMap()
    {
        Dictionary<string, string> regionMap = new Dictionary<string, string>();
        // Same "gcc" key as the name map, so a code taken from either map resolves in the other.
        regionMap.Add("gcc", "us-gov-west-1");
        return regionMap;
    }

    public override float GetRetrievalPricePerGb(string _region_code)
    {
        // The region code is ignored, so every region gets 0.01 per GB.
        return 0.01f;
    }
}
