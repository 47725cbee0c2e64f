using System.Threading;

/// <summary>
/// The worker threads of the queue: each takes the next task, runs it with its retries and reports
/// it; a task already stopped or cancelled is dropped. When the last running task ends with the
/// queue empty, AllDone is raised.
/// </summary>
public partial class Display {

	private void RunWorker() {
		while (true) {
			AppInfo task = null;

			lock (this.queue) {
				if (this.queue.Count > 0) {
					task = this.queue.Dequeue ();
					// Counted as running before the queue lock is released, so the queue never
					// looks idle between taking a task and starting it.
					Interlocked.Increment (ref this.acceptLimit);
				}
			}

			if (task == null) {
				Thread.Sleep (100);
				continue;
			}

			if (task.ConfigFilePath != 4 && task.ConfigFilePath != 5) {
				Display.ExecuteTask (task);
				Display.RaiseTask (this.taskDone, task);
			}

			bool idle;
			lock (this.queue) {
				idle = Interlocked.Decrement (ref this.acceptLimit) == 0 && this.queue.Count == 0;
			}

			if (idle && this.allDone != null) {
				this.allDone ();
			}
		}
	}
}
