/// <summary>
/// Marker type: nodes are recognised as placeholders only by this tag's type.
/// </summary>
class PlaceholderTag
{
    public PlaceholderTag()
    {
    }
}
