/// <summary>
/// The names of the values a part of an upload is read from, as the other parts' copy of this
/// class reads them.
/// </summary>
public partial class FileEntry2
{
    private static readonly string RangeKey = StringTable.a(11794);

    private static readonly string HashKey = StringTable.a(8809);
}
