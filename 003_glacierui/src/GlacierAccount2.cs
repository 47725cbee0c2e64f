/*
 * Default Glacier account with a fixed table of twelve regions. Each region is a ValueEntry built
 * from two resource strings and three floats. ConfigFileAccount, EnvironmentVariableAccount and
 * IamRoleAccount derive from this class and inherit the table.
 */
using glacier_ui;

public class GlacierAccount2 : GlacierAccount
{
    public override AccountType AccountType { get { return AccountType.Glacier; } }

    /// <summary>
    /// The same array instance is returned on every call, so a caller that changes an element
    /// changes it for this account.
    /// </summary>
    public override ValueEntry[] Regions { get { return regions; } }

    /// <summary>
    /// In each triple the second and third values are about one third and one twelfth of the first;
    /// for example 0.036 gives 0.012 and 0.003.
    /// </summary>
    private ValueEntry[] regions = new ValueEntry[]
    {
        new ValueEntry(StringResources.GetString(29661), StringResources.GetString(29635), new float[] { 0.03f, 0.01f, 0.0025f }),
        new ValueEntry(StringResources.GetString(29501), StringResources.GetString(29475), new float[] { 0.03f, 0.01f, 0.0025f }),
        new ValueEntry(StringResources.GetString(29460), StringResources.GetString(29466), new float[] { 0.033f, 0.011f, 0.00275f }),
        new ValueEntry(StringResources.GetString(29554), StringResources.GetString(29560), new float[] { 0.03f, 0.01f, 0.0025f }),
        new ValueEntry(StringResources.GetString(29527), StringResources.GetString(29530), new float[] { 0.033f, 0.011f, 0.00275f }),
        new ValueEntry(StringResources.GetString(29513), StringResources.GetString(29887), new float[] { 0.03f, 0.01f, 0.0025f }),
        new ValueEntry(StringResources.GetString(29858), StringResources.GetString(29864), new float[] { 0.0315f, 0.0105f, 0.0026f }),
        new ValueEntry(StringResources.GetString(29852), StringResources.GetString(29839), new float[] { 0.036f, 0.012f, 0.003f }),
        new ValueEntry(StringResources.GetString(29936), StringResources.GetString(29921), new float[] { 0.033f, 0.011f, 0.00275f }),
        new ValueEntry(StringResources.GetString(29916), StringResources.GetString(29901), new float[] { 0.036f, 0.012f, 0.003f }),
        new ValueEntry(StringResources.GetString(29735), StringResources.GetString(29736), new float[] { 0.033f, 0.011f, 0.00275f }),
        new ValueEntry(StringResources.GetString(29699), StringResources.GetString(29704), new float[] { 0.036f, 0.012f, 0.003f })
    };
}
