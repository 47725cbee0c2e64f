/// <summary>
/// Pairs a string key with a string value, as PairJson uses.
/// </summary>
public class StringPair
{
    public string Key;
    public string Value;

    public StringPair(string key, string value)
    {
        this.Key = key;
        this.Value = value;
    }
}
