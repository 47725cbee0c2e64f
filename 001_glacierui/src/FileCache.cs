using System.IO;

/// <summary>
/// The local copy of a vault's inventory: one catalog file per account, region and vault in the
/// settings folder, read and written with Catalog.Load and Catalog.Save.
/// </summary>
public static class FileCache
{
    public static string GetFilePath(string accountLabel, TextPair vault)
    {
        string folder = Path.Combine(Path.Combine(PersistentSettings.SettingsFolder, "Inventory"), SafeName(accountLabel));
        return Path.Combine(Path.Combine(folder, SafeName(vault.FirstValue)), SafeName(vault.SecondValue) + ".json");
    }

    /// <summary>
    /// The stored catalog, or an empty one labelled with the vault's name when none is stored.
    /// </summary>
    public static Catalog Load(string accountLabel, TextPair vault)
    {
        string path = GetFilePath(accountLabel, vault);
        if (!File.Exists(path))
        {
            Catalog empty = new Catalog();
            empty.Label = vault.SecondValue;
            return empty;
        }
        using (StreamReader reader = new StreamReader(path))
        {
            return Catalog.Load(reader);
        }
    }

    public static void Save(string accountLabel, TextPair vault, Catalog catalog)
    {
        string path = GetFilePath(accountLabel, vault);
        FileSystemHelper.CreateDirectoryTree(Path.GetDirectoryName(path));
        catalog.Save(path);
    }

    public static void Delete(string accountLabel, TextPair vault)
    {
        string path = GetFilePath(accountLabel, vault);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    private static string SafeName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return "_";
        }
        foreach (char invalid in Path.GetInvalidFileNameChars())
        {
            name = name.Replace(invalid, '_');
        }
        return name;
    }

    // The names the other parts call these by.
    public static Catalog d(string accountLabel, TextPair vault) { return Load(accountLabel, vault); }
    public static void b(string accountLabel, TextPair vault, Catalog catalog) { Save(accountLabel, vault, catalog); }
    public static void SaveCatalog(string accountLabel, TextPair vault, Catalog catalog) { Save(accountLabel, vault, catalog); }
    public static void DeleteCatalog(string accountLabel, TextPair vault) { Delete(accountLabel, vault); }
    public static string GetPath(string accountLabel, TextPair vault) { return GetFilePath(accountLabel, vault); }
    public static Catalog LoadInventory(string accountLabel, TextPair vault) { return Load(accountLabel, vault); }
}
