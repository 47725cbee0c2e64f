/// <summary>
/// Holds six string constants; each value equals its constant's name except NoSuchTagSetException,
/// whose value is "NoSuchTagSet" without the Exception suffix.
/// </summary>
public static class ServiceExceptionNames
{
	public const string NoSuchTagSetException = "NoSuchTagSet";
	public const string AccessDeniedException = "AccessDeniedException";
	public const string InvalidSignatureException = "InvalidSignatureException";
	public const string ResourceNotFoundException = "ResourceNotFoundException";
	public const string InvalidParameterValueException = "InvalidParameterValueException";
	public const string SubscriptionRequiredException = "SubscriptionRequiredException";
}
