/// <summary>
/// Four retry options, numbered 0 to 3 in declared order.
/// </summary>
public enum RetryPolicy
{
    NoRetry,
    RetryOnce,
    RetryTwice,
    RetryIndefinitely
}
