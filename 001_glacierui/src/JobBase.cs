/*
 * Supplies the error and progress callbacks shared by jobs, plus the tick field they use to
 * throttle progress reports.
 */
using System;

  public abstract class JobBase : ChecksumJobBase
  {
    public ErrorCallback OnError;
    public DownloadJob.CompletionCallback ProgressChanged;

    protected long LastReportTick;

    public JobBase()
      : base(null)
    {
      this.cw = false;
    }

    protected void RecordFailure(Exception e, string path)
    {
      ExceptionName = e.GetType().ToString();
      ExceptionMessage = e.Message;

      // The error node is hidden so NodeCollector.CollectFiles never returns it; its Category
      // holds the exception type and message on separate lines.
      FileNode error = new FileNode(path);
      error.IsHidden = true;
      error.Category = ExceptionName + Environment.NewLine + ExceptionMessage;

      if (OnError == null)
        return;

      OnError(error);
    }

    public delegate void ErrorCallback(FileNode node);
  }
