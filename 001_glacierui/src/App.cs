using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

/// <summary>
/// Built from a deserialized JSON object by FromDictionary. Fields whose value is null keep the
/// defaults below.
/// </summary>
public class RecordInfo
{
    public string Label;
    public long Size;
    public string Note;
    public StoredValue Source = new StoredValue((string)null);
    public DateTime Timestamp = DateTime.MinValue;

    /// <summary>
    /// Every key read here must exist in the object, because indexing a missing key throws. Only a
    /// key whose value is null is skipped.
    /// </summary>
    public static RecordInfo FromDictionary(object a)
    {
        RecordInfo r = new RecordInfo();
        Dictionary<string, object> o = a as Dictionary<string, object>;
        {
            if (o[StringTable.a(8283)] != null)
                r.Source = StoredValue.Parse(o[StringTable.a(8283)].ToString());

            if (o[StringTable.a(9165)] != null)
                r.Timestamp = DateTime.Parse(o[StringTable.a(9165)].ToString());

            if (o[StringTable.a(11820)] != null)
                r.Label = o[StringTable.a(11820)].ToString();

            if (o[StringTable.a(11778)] != null)
                r.Size = long.Parse(o[StringTable.a(11778)].ToString());

            if (o[StringTable.a(8969)] != null)
                r.Note = o[StringTable.a(8969)].ToString();
        }
        return r;
    }
}

/// <summary>
/// A span of bytes read as an inclusive "start-end" pair and stored as start plus length.
/// </summary>
public class ByteRange
{
    public long Start;
    public long Length;
    public string Tag;

    /// <summary>
    /// Used only by FromDictionary, which fills the fields itself.
    /// </summary>
    private ByteRange() { }

    public ByteRange(long from, long size, string act)
    {
        this.Start = from;
        this.Length = size;
        this.Tag = act;
    }

    public static ByteRange FromDictionary(object a)
    {
        ByteRange r = new ByteRange();

        Dictionary<string, object> o = a as Dictionary<string, object>;
        {
            if (o[StringTable.a(11794)] != null)
            {
                string range = o[StringTable.a(11794)].ToString();
                // The split is at the first hyphen, so both ends must be non-negative numbers.
                int pos = range.IndexOf('-');
                if (pos == -1)
                    throw new Exception(StringTable.a(11807) + range);

                r.Start = long.Parse(range.Substring(0, pos));
                // Both ends are inclusive, so "100-199" gives Start 100 and Length 100.
                r.Length = long.Parse(range.Substring(pos + 1)) - r.Start + 1;
            }
            if (o[StringTable.a(8809)] != null)
                r.Tag = o[StringTable.a(8809)].ToString();
        }

        return r;

    }
}

public class KeyValueItem
{
    public string Key;
    public string Value;

    public KeyValueItem(string Key, string Value)
    {
        this.Key = Key;
        this.Value = Value;
    }
}

public static class JsonSerializer
{
    /// <summary>
    /// Wraps all pairs as one object under a single key. A duplicate key makes Add throw.
    /// </summary>
    public static string ToJsonObject(KeyValueItem[] pairs)
    {
        Dictionary<string, object> twoList = new Dictionary<string, object>();
        for (int i = 0; i < pairs.Length; i++)
        {
            KeyValueItem twoObj = pairs[i];
            twoList.Add(twoObj.Key, twoObj.Value);
        }
        Dictionary<string, object> R = new Dictionary<string, object>();
        R.Add(StringTable.a(11854), twoList);

        return new JavaScriptSerializer().Serialize(R);
    }

    /// <summary>
    /// Only the keys are written, as an array, and the values are dropped.
    /// </summary>
    public static string ToJsonArray(KeyValueItem[] pairs)
    {
        List<object> vlist = new List<object>();
        for (int i = 0; i < pairs.Length; i++)
        {
            KeyValueItem twoObj = pairs[i];
            vlist.Add(twoObj.Key);
        }
        Dictionary<string, object> R = new Dictionary<string, object>();
        R.Add(StringTable.a(11859), vlist.ToArray());
        return new JavaScriptSerializer().Serialize(R);
    }

    /// <summary>
    /// Reads the object form written by ToJsonObject. If the wrapper key is absent or null, an
    /// empty array is returned.
    /// </summary>
    public static KeyValueItem[] ParsePairs(string strCode)
    {
        List<KeyValueItem> r = new List<KeyValueItem>();

        JavaScriptSerializer serializer = new JavaScriptSerializer();
        Dictionary<string, object> o = serializer.DeserializeObject(strCode) as Dictionary<string, object>;

        if (o.ContainsKey(StringTable.a(11854)) && o[StringTable.a(11854)] != null)
        {
            Dictionary<string, object> d2 = o[StringTable.a(11854)] as Dictionary<string, object>;

            foreach (var key in d2.Keys)
            {
                // Every inner value must be non-null, since ToString is called on it.
                r.Add(new KeyValueItem(key, d2[key].ToString()));
            }
        }
        
        return r.ToArray();
    }
}
