/*
 * Supplies the China variant of the Glacier storage provider: a single region code "cnn1" with its
 * display name and endpoint region, plus a flat retrieval price. Both maps use the same key.
 */
using System.Collections.Generic;
using System.Linq;
using glacier_ui;

public class GlacierChinaSettings : StorageProvider
{
    public override StorageType StorageType {
        get {
            return StorageType.GlacierChina;
        }
    }

    /**
     * Get mapping from region code to region name.
     */
    public override Dictionary<string, string> GetRegionCodeToNameMap()
    {
        // A fresh dictionary is built on every call, so callers may change it freely.
        Dictionary<string, string> regionMap = new Dictionary<string, string>();
        regionMap.Add("cnn1", "中国北方");
        return regionMap;
    }

    /**
     * Map from region code to API endpoint.
     * @see http://docs.aws.amazon.com/general/latest/gr/rande.html
     */
    public override Dictionary<string, string> GetRegionCodeToApiEndpointMap()
    {
        Dictionary<string, string> regionMap = new Dictionary<string, string>();
        // The key must match the name map's key so a code from one resolves in the other.
        regionMap.Add("cnn1", "cn-north-1");
        return regionMap;
    }

    public override float GetRetrievalPricePerGb(string _region_code)
    {
        // The region code is ignored, so every region gets 0.010 per GB.
        return 0.010f;
    }
}
