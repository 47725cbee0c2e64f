/*
 * Creates a task client lazily, the first time Processor is read, and wires its task-started and
 * queue-empty events to this form. Each handler re-posts itself with BeginInvoke when called off
 * the UI thread, so status bar and control updates run on the form's thread. A started task's
 * progress events refresh the status text, and closing the form stops the client.
 */
using System.Drawing;
using System.Windows.Forms;

public partial class StatusForm : PersistentForm {
    // Task Processor
    private ActivationClient processor;
    protected ActivationClient Processor {
        get {
            if (processor == null) {
                processor = new ActivationClient(1);
                processor.OnEmpty += new ActivationClient.CompletedHandler(TaskProcessor_OnEmpty);
                processor.OnTask += new ActivationClient.ConnectionOpenedHandler(TaskProcessor_OnTask);
                // Closing is hooked here rather than in the constructor, so processor is never
                // null when OnFormClosing runs.
                FormClosing += new FormClosingEventHandler(OnFormClosing);
            }
            return processor;
        }
    }


    private void TaskProcessor_OnTask(RequestTask _task) {
        if (InvokeRequired) {
            BeginInvoke(new ActivationClient.ConnectionOpenedHandler(TaskProcessor_OnTask), _task);
        }
        else {
            // Each task delivered here gets its own progress subscription.
            _task.Items += new RequestTask.TaskEventHandler(DoTask_OnProgressHandler);
            UpdateStatusBar(_task.Status);
            EnableGuiControlsAndShowAnimation(true);
        }
    }


    private void DoTask_OnProgressHandler(RequestTask _sender) {
        if (InvokeRequired) {
            BeginInvoke(new ActivationClient.ConnectionOpenedHandler(DoTask_OnProgressHandler), _sender);
        }
        else {
            UpdateStatusBar(_sender.Status);
        }
    }


    /// <summary>
    /// Virtual so subclasses can add work for when the queue empties; the base form calls
    /// EnableGuiControlsAndShowAnimation with false.
    /// </summary>
    protected virtual void TaskProcessor_OnEmpty() {
        if (InvokeRequired) {
            BeginInvoke(new ActivationClient.CompletedHandler(TaskProcessor_OnEmpty));
        }
        else {
            EnableGuiControlsAndShowAnimation(false);
        }
    }

    /// <summary>
    /// Initialize a new instance of the StatusForm class.
    /// </summary>
    /// <param name="_screen">Describes the screen dimention occupied by the form</param>
    public StatusForm(Size _screen) : base(_screen) {}
    
    protected StatusForm() {}

    private void OnFormClosing(object sender, FormClosingEventArgs e) {
        processor.Stop();
    }
}
