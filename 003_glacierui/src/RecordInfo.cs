/*
 * Holds a record's name, size, note, location and timestamp, filled from a deserialized dictionary
 * in which each recognized key is copied only when its value is non-null.
 */
using System;
using System.Collections.Generic;

public class RecordInfo
{
    public string Name;
    public long Size;
    public string Note;
    /// <summary>
    /// Location and Timestamp start as a context built from null and DateTime.MinValue, and keep
    /// these when the dictionary carries no value for them.
    /// </summary>
    public AppContext2 Location = new AppContext2((string)null);
    public DateTime Timestamp = DateTime.MinValue;

    public RecordInfo()
    {
    }

    public static RecordInfo FromDictionary(object data)
    {
        RecordInfo info = new RecordInfo();
        Dictionary<string, object> dict = data as Dictionary<string, object>;

        if (dict[StringResources.GetString(13222)] != null)
        {
            string location = dict[StringResources.GetString(13222)].ToString();
            info.Location = AppContext2.Parse(location);
        }
        if (dict[StringResources.GetString(20272)] != null)
        {
            // DateTime.Parse and long.Parse read with the current culture and throw
            // FormatException on text they cannot read.
            info.Timestamp = DateTime.Parse(dict[StringResources.GetString(20272)].ToString());
        }
        if (dict[StringResources.GetString(13329)] != null)
        {
            info.Name = dict[StringResources.GetString(13329)].ToString();
        }
        if (dict[StringResources.GetString(13327)] != null)
        {
            info.Size = long.Parse(dict[StringResources.GetString(13327)].ToString());
        }
        if (dict[StringResources.GetString(20340)] != null)
        {
            info.Note = dict[StringResources.GetString(20340)].ToString();
        }
        return info;
    }
}
