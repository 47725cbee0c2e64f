/*
 * Describes one named entry: the name becomes FirstValue of the TextPair base, and FromDictionary
 * fills size, offset, two timestamps, a tag and SecondValue from a string-keyed dictionary. Alias
 * properties expose the same fields under other names, some read-write and some read-only.
 */
using System;
using System.Collections.Generic;

public class EntryRecord : TextPair
{
    public long Size = 0;
    public long Offset = 0;
    public DateTime CreatedAt = DateTime.MinValue;
    public DateTime ModifiedAt = DateTime.MinValue;
    public string Tag;

    // ********************************************************
    public EntryRecord(string name) : base(name) { }

    // The names another part calls these by.
    public DateTime LastModified { get { return CreatedAt; } set { CreatedAt = value; } }
    /// <summary>
    /// LastModified maps to CreatedAt and UploadDate to ModifiedAt; each alias shares storage with
    /// its field.
    /// </summary>
    public DateTime UploadDate { get { return ModifiedAt; } set { ModifiedAt = value; } }
    public string Description { get { return Tag; } set { Tag = value; } }
    /// <summary>
    /// Id and SourceId are read-only and return an empty string when the pair value is unset.
    /// </summary>
    public string Id { get { return SecondValue; } }
    public string SourceId { get { return FirstValue; } }

    // ********************************************************
    public static EntryRecord FromDictionary(string name, object source)
    {
        // source must be a Dictionary<string, Object>; otherwise values is null and ContainsKey
        // throws. Missing or null keys leave fields at their defaults, and malformed dates or
        // numbers make Parse throw.
        Dictionary<string, Object> values = source as Dictionary<string, Object>;
        EntryRecord record = new EntryRecord(name);

        if (values.ContainsKey(StringTable.a(9165)) && (values[StringTable.a(9165)] != null))
        {
            record.CreatedAt = DateTime.Parse(values[StringTable.a(9165)].ToString());
        }

        if (values.ContainsKey(StringTable.a(9182)))
        {
            if (values[StringTable.a(9182)] != null)
            {
                record.ModifiedAt = DateTime.Parse(values[StringTable.a(9182)].ToString());
            }
        }

        if (values.ContainsKey(StringTable.a(9004)))
        {
            if (values[StringTable.a(9004)] != null)
            {
                record.Size = long.Parse(values[StringTable.a(9004)].ToString());
            }
        }

        if (values.ContainsKey(StringTable.a(9021)))
        {
            if (values[StringTable.a(9021)] != null)
            {
                record.Offset = long.Parse(values[StringTable.a(9021)].ToString());
            }
        }

        if (values.ContainsKey(StringTable.a(8969)))
        {
            if (values[StringTable.a(8969)] != null)
            {
                record.Tag = values[StringTable.a(8969)].ToString();
            }
        }

        if (values.ContainsKey(StringTable.a(8982)) && (values[StringTable.a(8982)] != null))
        {
            // An empty string here is ignored by the SecondValue setter, so Id stays empty.
            record.SecondValue = values[StringTable.a(8982)].ToString();
        }

        return record;
    }
}
