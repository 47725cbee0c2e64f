/// <summary>
/// String constants whose values equal their own names, so codes compare as plain text.
/// </summary>
public static class ErrorCodes
{
    public const string InvalidJobMetadata = "InvalidJobMetadata";
    public const string InvalidFileSize = "InvalidFileSize";
    public const string InvalidChecksum = "InvalidChecksum";
    public const string GeneralFailure = "GeneralFailure";
}
