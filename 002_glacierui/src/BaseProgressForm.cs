/*
 * Runs background work through a lazily built Display processor and mirrors its progress in the
 * form. Processor events may come from another thread, so each handler re-posts itself with
 * BeginInvoke before touching controls. Derived forms supply the visible behavior by overriding
 * the empty virtual hooks.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

public class BaseProgressForm : SettingsForm {

  protected virtual void TaskProcessor_OnEmpty() {
    if (InvokeRequired) {
      // We're not in the UI thread, so we need to call BeginInvoke
      BeginInvoke(new Display.IdleHandler(this.TaskProcessor_OnEmpty));
      return;
    }

    // Must be on the UI thread if we've got this far
    this.EnableGuiControlsAndShowAnimation(false);
  }

  protected Display Processor {
    get {
      // The processor is built on first access, and its event hooks, including the closing
      // handler, are attached only here. A form that never reads Processor has no processor to
      // cancel.
      if (this.processor == null) {
        this.processor = new Display(1);
        this.processor.TaskQueued += new Display.TaskHandler(this.TaskProcessor_OnTaskQueued);
        this.processor.AllDone += TaskProcessor_OnEmpty;
        this.FormClosing += new FormClosingEventHandler(this.Form_FormClosing);
      }

      return this.processor;
    }
  }

  public BaseProgressForm(Size a) : base(a) { }
  protected BaseProgressForm() : base() { }
  
  protected virtual void InitGuiControls() {
  }

  protected virtual void BindToGuiEvents() {
  }

  private void TaskProcessor_OnTaskQueued(AppInfo task) {
    if (this.InvokeRequired) {
      this.BeginInvoke(new Display.TaskHandler(this.TaskProcessor_OnTaskQueued), task);
      return;
    }
    // Shows this task's status once it finishes, and the busy state now.
    task.Finished += new AppInfo.ItemEventHandler(this.Task_OnStatusChanged);
    this.UpdateStatusBar(task.Status);
    this.EnableGuiControlsAndShowAnimation(true);
  }

  protected virtual void EnableGuiControlsAndShowAnimation(bool _animation) {
  }

  protected virtual void UpdateStatusBar(string _message) {
  }

  private void Task_OnStatusChanged(AppInfo task) {
    if (this.InvokeRequired) {
      this.BeginInvoke(new Display.TaskHandler(this.Task_OnStatusChanged), task);
    } else {
      this.UpdateStatusBar(task.Status);
    }
  }

  /// <summary>
  /// This handler is subscribed only once the processor exists, so processor is non-null here.
  /// Closing the form cancels all remaining tasks.
  /// </summary>
  private void Form_FormClosing(object sender, FormClosingEventArgs e) {
    this.processor.CancelAll();
  }

  private Display processor;
}
