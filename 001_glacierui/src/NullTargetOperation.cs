/// <summary>
/// Base for jobs with no target. AssignStatus runs here, before derived constructors, so overrides
/// must not rely on derived fields.
/// </summary>
public abstract class NullTargetOperation : DownloadJob
{
    public NullTargetOperation()
        : base(null)
    {
        this.cw = false;
        AssignStatus();
    }
}
