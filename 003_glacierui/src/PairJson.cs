/*
 * Serializes arrays of key/value pairs to JSON with JavaScriptSerializer, either as an object
 * mapping keys to values or as an array of keys only, each wrapped under a single root property,
 * and reads the object form back into pairs.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;

public static class PairJson
{
    public static string ToJsonObject(StringPair[] pairs)
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        foreach (StringPair pair in pairs)
        {
            // Dictionary.Add throws ArgumentException when two pairs share a key, so keys must be
            // unique.
            values.Add(pair.Key, (object)pair.Value);
        }
        Dictionary<string, object> root = new Dictionary<string, object>();
        root.Add(StringResources.GetString(13747), (object)values);
        return new JavaScriptSerializer().Serialize((object)root);
    }

    public static string ToJsonArray(StringPair[] pairs)
    {
        List<object> keys = new List<object>();
        foreach (StringPair pair in pairs)
        {
            keys.Add((object)pair.Key);
        }
        Dictionary<string, object> root = new Dictionary<string, object>();
        // Only the keys are written in this form; the values are dropped.
        root.Add(StringResources.GetString(13758), (object)keys.ToArray());
        return new JavaScriptSerializer().Serialize((object)root);
    }

    public static StringPair[] FromJson(string json)
    {
        List<StringPair> pairs = new List<StringPair>();
        Dictionary<string, object> root = new JavaScriptSerializer().DeserializeObject(json) as Dictionary<string, object>;

        // A missing or null values property yields an empty array rather than an error, and each
        // value is turned back into text with ToString.
        if (root.ContainsKey(StringResources.GetString(13747)) && root[StringResources.GetString(13747)] != null)
        {
            Dictionary<string, object> values = root[StringResources.GetString(13747)] as Dictionary<string, object>;
            foreach (string key in values.Keys)
            {
                pairs.Add(new StringPair(key, values[key].ToString()));
            }
        }
        return pairs.ToArray();
    }
}
