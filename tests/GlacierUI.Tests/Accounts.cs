using glacier_ui;

/// <summary>
/// Stores accounts through the program's account store.
/// </summary>
public static class Accounts
{
    public static GlacierAccount StoreWithVault(string name, string vault, string region)
    {
        GlacierAccount account = GlacierAccount.Create(AccountType.Glacier);
        account.label = name;
        account.profilePath = name;
        account.AccessKey = "AKIDEXAMPLE";
        account.SecretKey = "secret";
        account.AddEntry(new XmlEntry(region, vault, null));
        ProxyStore.AddProfile(account);
        // No waiting between retries of the requests that fail without the storage service.
        AppConfig.DefaultEntry.retryDelay.IntValue = 0;
        AppConfig.DefaultEntry.WriteToDisk();
        return account;
    }
}
