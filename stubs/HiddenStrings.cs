// Stand-in for the program's hidden-string accessors (StringTable, StringTable2, StringResources).
// The real texts are not available: every id gives a placeholder made from the id alone ("s" + id),
// and a named string gives its own name. Nothing is decoded here.
public static class StringTable
{
    public static string a(int id) { return HiddenStrings.Placeholder(id); }

    public static string Get(int id) { return HiddenStrings.Placeholder(id); }
}

public static class StringTable2
{
    public static string a(int id) { return HiddenStrings.Placeholder(id); }

    public static string Get(int id) { return HiddenStrings.Placeholder(id); }

    public static string GetString(int id) { return HiddenStrings.Placeholder(id); }
}

public static class StringResources
{
    public static string GetString(int id) { return HiddenStrings.Placeholder(id); }

    public static string XmlCryptionKey { get { return nameof(XmlCryptionKey); } }
    public static string XmlElementUser { get { return nameof(XmlElementUser); } }
    public static string XmlElementDate { get { return nameof(XmlElementDate); } }
    public static string XmlElementFiles { get { return nameof(XmlElementFiles); } }
    public static string XmlElementFilesFile { get { return nameof(XmlElementFilesFile); } }
    public static string XmlElementOs { get { return nameof(XmlElementOs); } }
    public static string XmlElementReport { get { return nameof(XmlElementReport); } }
    public static string XmlElementSummary { get { return nameof(XmlElementSummary); } }
    public static string XmlElementClientPlayer { get { return nameof(XmlElementClientPlayer); } }
    public static string BuildInfoBranch { get { return nameof(BuildInfoBranch); } }
    public static string BuildInfoClient { get { return nameof(BuildInfoClient); } }
    public static string BuildInfoCommit { get { return nameof(BuildInfoCommit); } }
    public static string BuildInfoConfiguration { get { return nameof(BuildInfoConfiguration); } }
    public static string BuildInfoDate { get { return nameof(BuildInfoDate); } }
    public static string BuildInfoMachine { get { return nameof(BuildInfoMachine); } }
    public static string BuildInfoSign { get { return nameof(BuildInfoSign); } }
}

public static class HiddenStrings
{
    public static string Placeholder(int id) { return "s" + id; }
}

/// <summary>
/// The hidden texts that one part reads by name; each gives its own name.
/// </summary>
public static class Locale
{
    public static string CommonProgress_0C { get { return nameof(CommonProgress_0C); } }
    public static string Common_Progress_0 { get { return nameof(Common_Progress_0); } }
    public static string Glacier_VaultList_0C { get { return nameof(Glacier_VaultList_0C); } }
    public static string VaultContentsDownloader_FSAA3_0C { get { return nameof(VaultContentsDownloader_FSAA3_0C); } }
    public static string VaultDownloader_CDF3_0 { get { return nameof(VaultDownloader_CDF3_0); } }
    public static string VaultDownloader_RVC3_0C { get { return nameof(VaultDownloader_RVC3_0C); } }
    public static string VaultDownloader_RVC3_1C { get { return nameof(VaultDownloader_RVC3_1C); } }
    public static string VaultsDownloaded_0 { get { return nameof(VaultsDownloaded_0); } }
    public static string Vaults_0 { get { return nameof(Vaults_0); } }
}
