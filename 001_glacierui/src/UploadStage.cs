/// <summary>
/// Eight upload stages numbered 0–7 in order; the default is Created.
/// </summary>
public enum UploadStage
{
    Created,
    Preparing,
    Transferring,
    Paused,
    Verifying,
    Assembling,
    Completed,
    Aborted
}
