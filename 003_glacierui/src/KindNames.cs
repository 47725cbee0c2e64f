/// <summary>
/// Converts between Availability values and their display strings, with ParseKind reversing ToText
/// for the three named kinds and both directions falling back to Unknown.
/// </summary>
public static class KindNames
{
    public static string ToText(Availability kind)
    {
        switch (kind)
        {
            case Availability.Available:
                return StringResources.GetString(16546);
            case Availability.Partial:
                return StringResources.GetString(24400);
            case Availability.Unavailable:
                return StringResources.GetString(24397);
            // Unknown and any value outside the enum share the fallback text.
            case Availability.Unknown:
            default:
                return StringResources.GetString(32695);
        }
    }

    public static Availability ParseKind(string text)
    {
        if (text == StringResources.GetString(16546))
        {
            return Availability.Available;
        }
        if (text == StringResources.GetString(24400))
        {
            return Availability.Partial;
        }
        if (text == StringResources.GetString(24397))
        {
            return Availability.Unavailable;
        }
        // Text matching none of the three strings, including null, maps to Unknown.
        return Availability.Unknown;
    }
}
