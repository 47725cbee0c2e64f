/// <summary>
/// Holds error-kind identifiers as string constants, each value exactly matching its constant's
/// name.
/// </summary>
public static class ErrorCodes
{
	public const string InvalidJobMetadata = "InvalidJobMetadata";
	public const string InvalidFileSize = "InvalidFileSize";
	public const string InvalidChecksum = "InvalidChecksum";
	public const string GeneralFailure = "GeneralFailure";
}
