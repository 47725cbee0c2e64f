/*
 * Holds string error codes as constants in two groups: codes from the remote service and codes for
 * failed file transfers. Being const, the values are compiled into callers, so editing one means
 * rebuilding them.
 */
using System;

public static class ServiceErrorCodes {
    public const String NoSuchTagSet = "NoSuchTagSet";
    /// <summary>
    /// The constant names drop the "Exception" suffix that most of these values carry.
    /// </summary>
    public const String AccessDenied = "AccessDeniedException";
    public const String InvalidSignature = "InvalidSignatureException";
    public const String ResourceNotFound = "ResourceNotFoundException";
    public const String InvalidParameterValue = "InvalidParameterValueException";
    public const String SubscriptionRequired = "SubscriptionRequiredException";
}

public static class TransferErrorCodes {
    public const String InvalidJobMetadata = "InvalidJobMetadata";
    public const String InvalidFileSize = "InvalidFileSize";
    public const String InvalidChecksum = "InvalidChecksum";
    public const String GeneralFailure = "GeneralFailure";
}
