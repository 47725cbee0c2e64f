/*
 * Account variant with a one-region table whose GetApiEndpoint ignores the region code and always
 * returns the same resource string.
 */
using glacier_ui;

public class GlacierChinaAccount : GlacierAccount
{
    public override AccountType AccountType { get { return AccountType.GlacierChina; } }

    public override ValueEntry[] Regions { get { return regions; } }

    public override string GetApiEndpoint(string _region_code)
    {
        return StringResources.GetString(29794);
    }

    private ValueEntry[] regions = new ValueEntry[]
    {
        new ValueEntry(StringResources.GetString(29774), StringResources.GetString(30131), new float[] { 0.039f, 0.013f, 0.00325f })
    };
}
