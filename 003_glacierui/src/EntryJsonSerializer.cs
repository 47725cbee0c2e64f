/*
 * Converts TextPair arrays to and from JSON text with Jayrock. SerializeEntries nests the pairs as
 * object members under the key from StringTable.a(31254), which DeserializeEntries reads back,
 * while SerializeEntryList writes only the keys, as an array under another key.
 */
using System.IO;
using Jayrock.Json;
using System.Collections.Generic;

public static class EntryJsonSerializer
{
    public static string SerializeEntries(TextPair[] entries)
    {
        JsonObject root = new JsonObject();
        JsonObject items = new JsonObject();
        foreach (TextPair entry in entries)
        {
            // Each pair becomes one member named by its key, with its value as the member's value.
            items.Add(entry.Key, entry.Value);
        }
        root.Add(StringTable.a(31254), items);
        return root.ToString();
    }
    public static string SerializeEntryList(TextPair[] entries)
    {
        JsonObject root = new JsonObject();
        JsonArray keys = new JsonArray();
        foreach (TextPair entry in entries)
        {
            keys.Add(entry.Key);
        }
        root.Add(StringTable.a(31241), keys);
        return root.ToString();
    }
    public static TextPair[] DeserializeEntries(System.IO.Stream stream)
    {
        List<TextPair> result = new List<TextPair>();
        StreamReader reader = new StreamReader(stream);
        try
        {
            // If the text is not an object, or any member value is not a string, a cast below
            // throws InvalidCastException.
            JsonObject root = (JsonObject)Jayrock.Json.Conversion.JsonConvert.Import(reader.ReadToEnd());
            JsonObject items = (JsonObject)root[StringTable.a(31254)];
            foreach (string name in items.Names)
                result.Add(new TextPair(name, (string)items[name]));
            reader.Close();
            reader.Dispose();
        }
        finally
        {
            // Runs even when parsing or a cast throws, so the reader is still disposed.
            if (reader != null)
                ((System.IDisposable)reader).Dispose();
        }
        return result.ToArray();
    }
}
