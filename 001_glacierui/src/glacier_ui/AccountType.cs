/*
 * Account kinds for the glacier_ui namespace.
 */
namespace glacier_ui
{
    public enum AccountType
    {
        /// <summary>
        /// Unknown is -1, so a default zero maps to Glacier, and 1 has no name.
        /// </summary>
        Unknown             = -1,
        Glacier             = 0,
        GlacierChina        = 2,
        GlacierGovCloud     = 3,
        GlacierViaIAMRole   = 4,
        GlacierViaEnvironmentVariables = 5,
        GlacierViaConfigFile= 6
    }
}
