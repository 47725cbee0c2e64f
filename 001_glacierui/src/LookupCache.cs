using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

/// <summary>
/// Caches file type descriptions per extension in one dictionary shared by all threads. Every
/// access locks the dictionary.
/// </summary>
public class LookupCache
{
    private static Dictionary<string, string> Cache = new Dictionary<string, string>();

    public static string GetCached(string filename)
    {
        try
        {
            // Once the cache is full, fall back to a name built from the extension.
            lock (Cache)
            {
                // Once there are more than 256 entries the cache stops growing, and new lookups
                // get the extension in upper case plus " File". For example, ".txt" gives "TXT
                // File".
                if (Cache.Count > 256)
                {
                    return FallbackName(filename);
                }
            }

            // Entries are keyed by the file's extension.
            string extension = FileSystemHelper.GetExtension(filename);

            // See if it's cached.
            lock (Cache)
            {
                if (Cache.ContainsKey(extension))
                {
                    return Cache[extension];
                }
            }

            // Finally, retrieve the value and cache it.
            string result = EnvironmentInfo.GetFileTypeDescription(extension);
            lock (Cache)
            {
                Cache.Add(extension, result);
                return result;
            }
        }
        catch (Exception e)
        {
            Logger.Instance.Fatal("Encountered an exception obtaining icon for " + e.ToString());
            return string.Empty;
        }
    }

    private static string FallbackName(string filename)
    {
        try
        {
            return FileSystemHelper.GetExtension(filename).Trim(new char[] { '.' }).ToUpper() + " File";
        }
        catch (Exception e)
        {
            Logger.Instance.Fatal("Encountered an exception obtaining icon for " + e.ToString());
            return string.Empty;
        }
    }
}
