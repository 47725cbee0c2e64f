using System;
using System.Linq;
using System.Management;
using Jayrock.Json;

/// <summary>
/// Entry read from a JSON object.
/// </summary>
public partial class FolderEntry
{
    /// <summary>
    /// These defaults stay in place when the JSON lacks the matching key.
    /// </summary>
    public FileRecord Record = new FileRecord((string)null);
    public DateTime Created = DateTime.MinValue;
    public string Kind;
    public long Size;
    public string Detail;


    /// <summary>
    /// Builds an entry from the values of a JSON object.
    /// </summary>
    public static FolderEntry FromJson(JsonObject obj)
    {
        FolderEntry entry = new FolderEntry();

        if (obj[RecordKey] != null)
            entry.Record = FileRecord.Parse(obj[RecordKey].ToString());

        if (obj[CreatedKey] != null)
            entry.Created = DateTime.Parse(obj[CreatedKey].ToString());
        if (obj[KindKey] != null)
            entry.Kind = obj[KindKey].ToString();
        if (obj[SizeKey] != null)
            entry.Size = long.Parse(obj[SizeKey].ToString());

        if (obj[DetailKey] != null)
            entry.Detail = obj[DetailKey].ToString();

        return entry;
    }
}
