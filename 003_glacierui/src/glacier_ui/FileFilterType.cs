/*
 * Enumerates five file properties, numbered zero to four: name, size, attributes and two
 * timestamps.
 */
namespace glacier_ui
{
	public enum FileFilterType
	{
		Name = 0,
		Size = 1,
		Attributes = 2,
		CreationTime = 3,
		ModificationTime = 4,
	}
}
