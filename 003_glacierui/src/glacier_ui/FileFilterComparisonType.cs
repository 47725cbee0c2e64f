/*
 * Defines four comparison operators with fixed integer values from zero to three.
 */
namespace glacier_ui
{
	public enum FileFilterComparisonType
	{
		GreaterThan = 0,
		LessThan = 1,
		Equals = 2,
		NotEquals = 3,
	}
}
