/// <summary>
/// Trace to Warning take 0–3; Critical is 99 and None is -1.
/// </summary>
public enum LogLevel
{
    Trace,
    Debug,
    Information,
    Warning,

    Critical = 99,

    None = -1
}
