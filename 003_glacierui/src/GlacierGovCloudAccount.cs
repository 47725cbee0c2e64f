/*
 * Account variant whose region table holds a single entry, built from two resource strings and
 * three floats.
 */
using glacier_ui;

public class GlacierGovCloudAccount : GlacierAccount
{
    public override AccountType AccountType { get { return AccountType.GlacierGovCloud; } }

    public override ValueEntry[] Regions { get { return regions; } }

    private ValueEntry[] regions = new ValueEntry[]
    {
        new ValueEntry(StringResources.GetString(30115), StringResources.GetString(30101), new float[] { 0.039f, 0.013f, 0.325f })
    };
}
