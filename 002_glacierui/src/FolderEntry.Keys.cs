/// <summary>
/// The names of the values an upload is read from, as the other parts' copy of this class
/// (RecordInfo) reads them.
/// </summary>
public partial class FolderEntry
{
    private static readonly string RecordKey = StringTable.a(8283);

    private static readonly string CreatedKey = StringTable.a(9165);

    private static readonly string KindKey = StringTable.a(11820);

    private static readonly string SizeKey = StringTable.a(11778);

    private static readonly string DetailKey = StringTable.a(8969);
}
