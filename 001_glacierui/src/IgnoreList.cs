using System.Collections.Generic;
using System.IO;

/// <summary>
/// The ids of the jobs whose output has been fetched or that have ended, kept so that they are
/// passed over from then on. Ids are added as jobs finish and the list is written to the settings
/// folder when the program closes, adding to the ids stored before.
/// </summary>
public static class IgnoreList
{
    private static readonly object listLock = new object();

    private static HashSet<string> ids;

    private static string FilePath
    {
        get { return Path.Combine(PersistentSettings.SettingsFolder, "ignorelist.txt"); }
    }

    private static HashSet<string> Ids
    {
        get
        {
            if (ids == null)
            {
                ids = new HashSet<string>();
                if (File.Exists(FilePath))
                {
                    ids.UnionWith(File.ReadAllLines(FilePath));
                }
            }
            return ids;
        }
    }

    public static void Add(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return;
        }
        lock (listLock)
        {
            Ids.Add(id);
        }
    }

    public static void Save()
    {
        lock (listLock)
        {
            File.WriteAllLines(FilePath, new List<string>(Ids).ToArray());
        }
    }

    // The names the other parts call these by.
    public static void Run() { Save(); }

    public static void Remove(string id) { Add(id); }

    public static void c(string id) { Add(id); }
}
