/*
 * Converts Item arrays to JSON text and back with Jayrock: one builder nests name/value pairs
 * under "file", the other lists only names under "files", and the reader parses a "file" object
 * back into Items.
 */
using Jayrock.Json;
using Jayrock.Json.Conversion;
using System.Collections.Generic;
using System.IO;

public static class JsonFormatter
{
    public static string BuildJsonObject(Item[] items)
    {
        JsonObject o = new JsonObject();
       
        {
            Item item;

            JsonObject json_item = new JsonObject();
            foreach (Item itemx in items) 
            {
            item = itemx;

                    json_item.Add(item.Name, item.Value);
            }

        o["file"] = json_item;
            }
        
        return o.ToString();
    }
    
    public static string BuildJsonArray(Item[] items)
    {
        JsonObject o = new JsonObject();
        {
            Item item;

            JsonArray ja = new JsonArray();
            foreach (Item itemx in items) 
            {
            item = itemx;

                    // Values are dropped here, so this output cannot be read back by
                    // ReadNameValuePairs, which expects a "file" object.
                    ja.Add(item.Name);
            }

            o["files"] = ja;
            
        }
        
        return o.ToString();
    }

    public static Item[] ReadNameValuePairs(Stream fr)
    {
        List<Item>  rva = new List<Item>();

        // Disposing the reader also closes the caller's stream.
        using (StreamReader sr = new StreamReader(fr))
        {
            // Both casts throw if the root or its "file" member is not a JSON object.
            JsonObject obj = (JsonObject)JsonConvert.Import(sr.ReadToEnd());
            JsonObject obj2 = (JsonObject)obj["file"];

            foreach (string name in obj2.Names)
            {
                // Each member value must be a string or null, or this cast throws.
                rva.Add(new Item(name, (string)obj2[name]));
            }

            sr.Close();
            sr.Dispose();
        }

        return rva.ToArray();
    }
}
