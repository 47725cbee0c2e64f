/*
 * Runs jobs on a WorkerPool that is created on first access to TaskProcessor and turns its events
 * into UI updates. Pool events may arrive off the UI thread, so each handler re-posts itself with
 * BeginInvoke and does its work only on the UI thread. That work goes through virtual hooks that
 * subclasses override. The pool is stopped when the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

public class TaskProcessingForm : PersistentForm
{
    private WorkerPool workerPool;

    protected WorkerPool TaskProcessor
    {
        get
        {
            // Handlers and the FormClosing subscription are attached only while workerPool is
            // still null, so each is registered once.
            if (this.workerPool == null)
            {
                this.workerPool = new WorkerPool(1);
                this.workerPool.JobCompleted += new WorkerPool.TaskHandler(this.TaskProcessor_OnJobCompleted);
                this.workerPool.Idle += new WorkerPool.IdleHandler(TaskProcessor_OnEmpty);
                FormClosing += new FormClosingEventHandler(this.TaskProcessingForm_FormClosing);
            }
            return this.workerPool;
        }
    }

    private void TaskProcessor_OnJobCompleted(DownloadJob job)
    {
        // Off the UI thread, the call is queued to the UI thread and this pass returns. The
        // subscription and the UI updates therefore happen once, in the queued pass.
        bool needEndInvoke = this.InvokeRequired;
        if (needEndInvoke == true)
        {
            this.BeginInvoke
            (
                new WorkerPool.TaskHandler(this.TaskProcessor_OnJobCompleted),
                new object[] { job }
            );
            return;
        }
        else
        {
            // Subscribes Job_OnCompleted to the job's a event so that later status from this job
            // also reaches the status bar.
            job.a += new DownloadJob.ItemEventHandler(this.Job_OnCompleted);
            UpdateStatusBar(job.Status);
        }
        EnableGuiControlsAndShowAnimation(true);
    }

    private void Job_OnCompleted(DownloadJob job)
    {
        bool needEndInvoke = this.InvokeRequired;
        if (needEndInvoke == true)
        {
            this.BeginInvoke
            (
                new WorkerPool.TaskHandler(this.Job_OnCompleted),
                new object[] { job }
            );
        }
        else
        {
            UpdateStatusBar(job.Status);
        }
    }

    protected virtual void TaskProcessor_OnEmpty()
    {
        bool needEndInvoke = this.InvokeRequired;
        if (needEndInvoke == true)
        {
            this.BeginInvoke(new WorkerPool.IdleHandler(TaskProcessor_OnEmpty));
        }
        else
        {
            // Passes false once the pool reports idle, after true was passed on job completion.
            EnableGuiControlsAndShowAnimation(false);
        }
    }

    public TaskProcessingForm(System.Drawing.Size size) : base(size)
    {
    }

    protected TaskProcessingForm() {}

    protected virtual void InitGuiControls()
    {
    }

    protected virtual void BindToGuiEvents()
    {
    }

    protected virtual void EnableGuiControlsAndShowAnimation(bool _animation)
    {
    }

    protected virtual void UpdateStatusBar(String _message)
    {
    }

    private void TaskProcessingForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // This handler is registered only when the pool is created, so workerPool is already set
        // here.
        this.workerPool.Stop();
    }
}
