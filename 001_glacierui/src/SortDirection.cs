/// <summary>
/// Ascending starts at 1, so Descending is 2 and zero names neither.
/// </summary>
public enum SortDirection
{
    Ascending = 1,
    Descending
}
