/// <summary>
/// The states a task's State takes that the queue's loader and exporter name: a task loaded from
/// the saved queue waits stopped until it is resumed; cancelled and succeeded tasks are not saved.
/// </summary>
public static class TaskState
{
    public const int Queued = 4;

    public const int Cancelled = 5;

    public const int Completed = 7;
}
