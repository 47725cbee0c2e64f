/*
 * Enumerates storage variants with fixed values; Unknown is minus one, and no member has value
 * one.
 */
namespace glacier_ui
{
	public enum StorageType
	{
		Unknown = -1,
		Glacier = 0,
		GlacierChina = 2,
		GlacierGovCloud = 3,
		GlacierViaIAMRole = 4,
	}
}
