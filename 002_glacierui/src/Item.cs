using System.Windows.Forms;

/// <summary>
/// A name and a value
/// </summary>
public class Item
{
    public string Name;
    public string Value;

    /// <summary>
    /// Both values are stored as given, including null.
    /// </summary>
    public Item(string nam, string val)
    {
        Name = nam;
        Value = val;
    }
}
