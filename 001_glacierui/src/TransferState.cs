/// <summary>
/// Three transfer states numbered 0–2; the default value is Queued.
/// </summary>
public enum TransferState
{
    Queued,
    Active,
    Finished
}
