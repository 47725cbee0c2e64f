/// <summary>
/// Success, Warning and Failure take 0–2; Cancelled is set apart as -1.
/// </summary>
public enum ResultCode
{
    Success,
    Warning,
    Failure,

    Cancelled = -1
}
