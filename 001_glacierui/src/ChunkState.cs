/// <summary>
/// Chunk states run 0–2 in order, with Unknown set apart at 99.
/// </summary>
public enum ChunkState
{
    Pending,
    Uploading,
    Uploaded,

    Unknown = 99
}
