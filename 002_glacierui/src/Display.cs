/*
 * Queues AppInfo tasks and keeps up to MaxThreads background threads running RunWorker, and
 * provides ExecuteTask, which runs one task with retries and records a numeric status in
 * ConfigFilePath. Enqueue marks a task with status 1, links it back to this queue, raises
 * TaskQueued and then tops up the threads; RemoveFinished later drops tasks with status 4 or 5.
 * ExecuteTask sets status 2 before each try and, if the status is still 2 when the loop ends,
 * replaces it with 7 on success or 6 otherwise. The queue and the thread list each serve as their
 * own lock, and the three events lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

/// <summary>
/// 工作任务调度
/// </summary>
public partial class Display {
	
	/// <summary>
	/// 构造
	/// </summary>
	/// <param name="maxThreads">工作线程数</param>
	public Display(int maxThreads) {
		this.maxThreads = maxThreads;
	}
	
	/// <summary>
	/// 工作线程数
	/// </summary>
	public int MaxThreads { 
		get { 
			return this.maxThreads; 
		} 

		set {
			this.maxThreads = value;
			// Raising the value starts extra threads at once; lowering it stops no running thread,
			// since AdjustThreadCount only adds.
			this.AdjustThreadCount ();
		}
	}
	
	/// <summary>
	/// 启动线程处理任务
	/// </summary>
	public void AdjustThreadCount() {
		lock (this.threads) {
			// With maxThreads 4 and one thread in the list, count is 3 and three threads start; a
			// list already at or above the limit is left as it is.
			if (this.threads.Count >= this.maxThreads) {
				return;
			}

			int count = this.maxThreads - this.threads.Count;
			
			for (int i = 0; i < count; ++i) {
				Thread thread = new Thread ( new ThreadStart ( this.RunWorker ) );
				
				thread.IsBackground = true;
				thread.Start ();
				this.threads.Add (thread);
			}
		}
	}
	
	/// <summary>
	/// 新任务入队列
	/// </summary>
	/// <param name="task">工作任务</param>
	public void Enqueue(AppInfo task) {
		lock (this.queue) {
			this.queue.Enqueue (task);
			
			task.ConfigFilePath = 1;
			task.parentQueue = this;
			// TaskQueued handlers run while the queue lock is held, so a handler that blocks holds
			// up Enqueue, QueuedCount and RemoveFinished on other threads.
			Display.RaiseTask (this.taskQueued, task);
		}
		
		// 启动工作线程
		this.AdjustThreadCount ();
	}
	
	/// <summary>
	/// 清空队列并停止工作线程
	/// </summary>
	public void CancelAll() { 
		// A task a worker already holds is no longer in the queue, so Clear doesn't touch it.
		lock(this.queue) { this.queue.Clear (); }
		lock(this.threads) {
			foreach (Thread thread in this.threads) {
				// Each thread gets 100 ms to end on its own before it is aborted, so with n
				// threads this can block for about n × 100 ms.
				if (false == thread.Join (100)) {
					thread.Abort ();
				}
			}
			
			this.threads.Clear ();
		}

		Diagnostics2.Instance.ErrorReporter(StringTable2.a(54400));
	}

	/// <summary>
	/// 当前任务数
	/// </summary>
	public long QueuedCount {
		get {
			lock(this.queue) { return this.queue.Count; }
		}
	}

	public bool IsAccepting { get { return this.acceptLimit <= 0; } }

	/// <summary>
	/// 移除已结束的任务
	/// </summary>
	public void RemoveFinished() {
		AppInfo [] tasks;
		
		lock (this.queue) {
			if (this.queue.Count == 0) {
				return;
			}

			// A snapshot is filtered into a new queue and copied back, keeping the order of kept
			// tasks: statuses [1, 5, 2, 4] leave [1, 2].
			tasks = this.queue.ToArray ();

			Queue<AppInfo> remaining = new Queue<AppInfo>();

			foreach (AppInfo task in tasks) {
				if(5 == task.ConfigFilePath) { 
					continue; 
				}
				else if(4 == task.ConfigFilePath) {
					continue;
				}
				else {
					remaining.Enqueue (task);
				}
			}

			this.queue.Clear ();

			foreach (AppInfo task in remaining) {
				this.queue.Enqueue (task);
			}
		}
	}

	public event TaskHandler TaskDone {
		[MethodImpl (MethodImplOptions.Synchronized)]
		add { this.taskDone += value; }

		[MethodImpl (MethodImplOptions.Synchronized)]
		remove { this.taskDone -= value; }
	}

	/// <summary>
	/// 任务入队事件
	/// </summary>
	public event TaskHandler TaskQueued {
		[MethodImpl (MethodImplOptions.Synchronized)]
		add { this.taskQueued += value; }

		[MethodImpl (MethodImplOptions.Synchronized)]
		remove { this.taskQueued -= value; }
	}

	/// <summary>
	/// 全部队列完事件
	/// </summary>
	public event IdleHandler AllDone {
		[MethodImpl (MethodImplOptions.Synchronized)]
		add { this.allDone += value; }

		[MethodImpl (MethodImplOptions.Synchronized)]
		remove { this.allDone -= value; }
	}

	private static void RaiseTask(TaskHandler handler, AppInfo task) {
		if (handler != null) {
			handler (task);
		}
	}

	/// <summary>
	/// 执行任务，失败时重试
	/// </summary>
	public static bool ExecuteTask(AppInfo task) {
		string body = null;
		bool result = false;
		
		// Tries run from the current Attempt up to RetryCount inclusive, so Attempt 0 and
		// RetryCount 2 allow three tries; a cancel request is checked before each one.
		while (task.Attempt <= task.RetryCount && false == result && false == task.isCancelRequested) {
			if (task.Attempt > 0) {
				Thread.Sleep (AppSettings.Instance.Scale.ga_ * 1000);
			}

			try {
				task.ConfigFilePath = 2;
				
				// A false return counts as a failed try, and StopRetryOnFatal may end the retries
				// based on the current Label.
				if(false == task.Execute()) {
					Display.StopRetryOnFatal(task);
					
					task.Attempt += 1;
					continue;
				}
			} catch(System.Net.WebException ex) {
				task.Message = ex.Message;
				System.Net.WebResponse response = ex.Response;
				
				if (null == response) {
					Diagnostics2.Instance.Error (ex.ToString() + StringTable2.a(30963) + task.Id);
					
					task.Attempt += 1;
					continue;
				}
				
				if (ex.Response is System.Net.HttpWebResponse) {
					task.Label = (ex.Response as System.Net.HttpWebResponse).StatusCode.ToString ();
				}
				
				System.IO.StreamReader reader = new System.IO.StreamReader (response.GetResponseStream ());
				
				body = reader.ReadToEnd ();
				reader.Close ();
				
				// 判断是否为 JSON，非 JSON 表示系统错误
				if (false == response.ContentType.Contains (StringTable2.a(54352))) {
					Diagnostics2.Instance.Error (ex.ToString () + StringTable2.a(30963) + task.Id);
					
					task.Attempt += 1;
					continue;
				}
				
				Diagnostics2.Instance.Error (body);
				
				Jayrock.Json.JsonObject json = null;
				
				if (false == string.IsNullOrEmpty (body)) {
					// Label and Message are replaced only by fields the JSON object contains; with
					// an empty body Label keeps the HTTP status code.
					json = (Jayrock.Json.JsonObject) Jayrock.Json.Conversion.JsonConvert.Import (body);
					
					if (json[StringTable2.a(54358)] != null) {
						task.Label = json[StringTable2.a(54358)].ToString();
					}

					if (json[StringTable2.a(54347)] != null) {
						task.Message = json[StringTable2.a(54347)].ToString();
					}
				}
				
				// Every label except one is treated as fatal.
				bool isFatal = StringTable2.a(6394) != task.Label;
				
				// A fatal status is reported only on the try where Attempt + 1 equals RetryCount;
				// other cases are logged as info.
				if (isFatal && (task.Attempt + 1 == task.RetryCount)) {
					Diagnostics2.Instance.Error (task.Label + StringTable2.a(31104) + task.Message + StringTable2.a(30963) + task.Id);
					task.SetStatusAndReport (task.Label);
				}
				else {
					Diagnostics2.Instance.Info (task.Label + StringTable2.a(31104) + task.Message + StringTable2.a(30963) + task.Id);
				}
				
				// For this one label the time in a response header goes to TimeConverter and the
				// loop ends with result still false, so no further try is made.
				if (StringTable2.a(54339) == task.Label) {
					if (response.Headers[StringTable2.a(54381)] != null) {
						TimeConverter.ParseBaseTime (response.Headers [StringTable2.a(54381)]);
					}
					
					break;
				}
				
				Display.StopRetryOnFatal (task);
				
				if(isFatal) {
					if(false == task.isCancelRequested) {
						// Setting status 6 here means the check after the loop no longer rewrites
						// it.
						task.ConfigFilePath = 6;
					}
				}
				
				task.Attempt += 1;
				continue;
			} catch(System.Threading.ThreadAbortException) {
				task.Attempt += 1;
				continue;
			} catch(System.Exception ex) {
				task.Label = ex.GetType().ToString();
				
				Diagnostics2.Instance.Error(ex.ToString() + StringTable2.a(30963) + task.Id);
				
				task.Attempt += 1;
				task.Message = ex.Message;
				
				continue;
			}
			
			// Reached only when Execute returned true and nothing threw, which ends the loop.
			result = true;
		}
		
		if (2 == task.ConfigFilePath) {
			task.ConfigFilePath = result ? 7 : 6;
		}
		
		task.Finally ();
		
		return result;
	}

	#region Names the other parts call the queue by
	/// <summary>
	/// Aliases that forward to the members above: Connect, Stop and Activate all cancel everything,
	/// b and JobFailed expose MaxThreads, and IsConnected and IsActive both return IsAccepting.
	/// </summary>
	public static bool d(AppInfo task) { return Display.ExecuteTask(task); }
	public static bool ProcessJob(AppInfo task) { return Display.ExecuteTask(task); }
	public void Submit(AppInfo task) { this.Enqueue(task); }
	public void Send(AppInfo task) { this.Enqueue(task); }
	public void g(AppInfo task) { this.Enqueue(task); }
	public void Add(AppInfo task) { this.Enqueue(task); }
	public long a { get { return this.QueuedCount; } }
	public long b { get { return this.MaxThreads; } }
	public void Flush() { this.RemoveFinished(); }
	public void Connect() { this.CancelAll(); }
	public void Stop() { this.CancelAll(); }
	public bool IsConnected { get { return this.IsAccepting; } }
	public bool IsActive { get { return this.IsAccepting; } }
	public void Activate() { this.CancelAll(); }
	public void Run(AppInfo task) { this.Enqueue(task); }
	public int JobFailed { get { return this.MaxThreads; } set { this.MaxThreads = value; } }

	public event TaskHandler ConnectionOpened {
		add { this.TaskQueued += value; }
		remove { this.TaskQueued -= value; }
	}

	public event TaskHandler JobCompleted {
		add { this.TaskDone += value; }
		remove { this.TaskDone -= value; }
	}

	public event IdleHandler Idle {
		add { this.AllDone += value; }
		remove { this.AllDone -= value; }
	}
	#endregion

	/// <summary>
	/// 遇到指定状态时停止重试
	/// </summary>
	private static void StopRetryOnFatal(AppInfo task) {
		string label = task.Label;

		if (label == StringTable2.a(7072) || label == StringTable2.a(6394) || label == StringTable2.a(54370)) {
			// One below int.MaxValue, so it exceeds any smaller RetryCount and the loop stops; the
			// increment that follows reaches 2147483647 without wrapping.
			task.Attempt = 2147483646;
		}
	}

	private Queue<AppInfo> queue = new Queue<AppInfo> ();
	private List<Thread> threads = new List<Thread> ();
	private int maxThreads;
	private int acceptLimit;
	private Display.TaskHandler taskDone;
	private Display.TaskHandler taskQueued;
	private Display.IdleHandler allDone;

	public delegate void TaskHandler (AppInfo task);
	public delegate void IdleHandler ();
}
