/// <summary>
/// Creates a vault.
/// </summary>
public class VaultCreateJob : VaultLookupJob
{
    public VaultCreateJob(TextPair vault)
        : base(vault, StringTable.a(50668))
    {
    }
}
