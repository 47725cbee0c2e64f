namespace glacier_ui
{
    public abstract class StatusTaskBase : AppInfo
    {
        public StatusTaskBase()
            : base(null)
        {
            // Base is constructed without a task context, so this status task takes part in exit
            // handling.
            ignoreExit = false;
            AssignStatus();
        }
    }
}
