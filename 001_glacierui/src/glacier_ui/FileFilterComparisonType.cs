/*
 * Four comparison kinds, 0–3, in glacier_ui; the default is GreaterThan.
 */
namespace glacier_ui
{
    public enum FileFilterComparisonType
    {
        GreaterThan,
        LessThan,
        Equals,
        NotEquals
    }
}
