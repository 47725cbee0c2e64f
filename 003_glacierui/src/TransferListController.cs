/*
 * Keeps a table of transfer requests keyed by Id in step with a list view on a form, and drives
 * that view through a context menu and a timer. BindListView wires the view once, builds the menu,
 * starts the timer and queues a catalog loader. Every job the task queue reports comes back
 * through OnJobStarted, which moves to the form thread and registers the job in AddEntry. On each
 * tick, RefreshList (when autoRefresh is set) recounts totals, drops succeeded and cancelled
 * requests and rebuilds the rows that pass the current filter, while RefreshDisplay updates
 * per-request indicators. Menu commands act on selected or visible requests, then rebuild the rows
 * through ClearList; entries holds every known request and listItems the shown rows, and each
 * dictionary is guarded by locking itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using glacier_ui.Properties;

/// -----------------------------------------------------------------------------
/// <summary>Менеджер списка передач.</summary>
/// -----------------------------------------------------------------------------
public static class TransferListController
{
	/// ---------------------------------------------------------------------
	/// <summary>Очередь задач.</summary>
	/// ---------------------------------------------------------------------
	private static TaskQueue taskQueue = null;
	
	/// ---------------------------------------------------------------------
	/// <summary>Список на форме.</summary>
	/// ---------------------------------------------------------------------
	private static CustomListView listView = null;
	
	/// ---------------------------------------------------------------------
	/// <summary>Все известные передачи.</summary>
	/// ---------------------------------------------------------------------
	private static Dictionary<int, ApiRequest> entries = new Dictionary<int, ApiRequest>();
	
	/// ---------------------------------------------------------------------
	/// <summary>Отображаемые элементы списка.</summary>
	/// ---------------------------------------------------------------------
	private static Dictionary<int, DownloadListItem> listItems = new Dictionary<int, DownloadListItem>();
	
	/// ---------------------------------------------------------------------
	/// <summary>Панель сообщений под списком.</summary>
	/// ---------------------------------------------------------------------
	private static StatusFooterPanel footerPanel = null;
	
	/// ---------------------------------------------------------------------
	/// <summary>Обновлять ли список по таймеру.</summary>
	/// ---------------------------------------------------------------------
	public static bool autoRefresh = true;
	
	/// ---------------------------------------------------------------------
	/// <summary>Таймер обновления.</summary>
	/// ---------------------------------------------------------------------
	private static Timer refreshTimer = new Timer();
	
	/// ---------------------------------------------------------------------
	/// <summary>Время последней синхронизации.</summary>
	/// ---------------------------------------------------------------------
	private static int lastSyncTicks = Environment.TickCount;
	
	/// ---------------------------------------------------------------------
	/// <summary>Идет загрузка каталога.</summary>
	/// ---------------------------------------------------------------------
	private static bool isReloading = false;
	
	/// ---------------------------------------------------------------------
	/// <summary>Сохранение снимка уже запущено.</summary>
	/// ---------------------------------------------------------------------
	private static bool syncPending = false;
	
	/// ---------------------------------------------------------------------
	/// <summary>Контекстное меню списка.</summary>
	/// ---------------------------------------------------------------------
	private static ContextMenuStrip contextMenu = new ContextMenuStrip();
	
	/// <summary>
	/// Menu items created in BuildContextMenu and kept so UpdateMenuState can change their text,
	/// image, Enabled and Visible each time the menu opens; they stay null until BindListView runs.
	/// </summary>
	private static ToolStripMenuItem startItem = null;
	private static ToolStripMenuItem removeItem = null;
	private static ToolStripMenuItem openItem = null;
	private static ToolStripMenuItem selectAllItem = null;
	private static ToolStripMenuItem invertItem = null;
	private static ToolStripMenuItem startAllItem = null;
	private static ToolStripMenuItem stopAllItem = null;
	private static ToolStripMenuItem cancelAllItem = null;
	private static ToolStripSeparator propertiesSeparator = null;
	private static ToolStripMenuItem propertiesItem = null;
	
	/// ---------------------------------------------------------------------
	/// <summary>Запрос на обновление.</summary>
	/// ---------------------------------------------------------------------
	public static ListActionHandler updateRequested = null;
	
	/// <summary>
	/// Totals rebuilt on every RefreshList over requests that are neither succeeded nor cancelled:
	/// CountEntry adds Running to completedCount, Waiting to pausedCount, Stopped to queuedCount
	/// and Failed to failedCount, and every counted request to totalCount.
	/// </summary>
	public static int completedCount = 0;
	public static int pausedCount = 0;
	public static int queuedCount = 0;
	public static int failedCount = 0;
	public static int totalCount = 0;
	/// <summary>
	/// Summed in RefreshList from TimeoutTicks, StartTicks and EndTicks of every request in
	/// entries, including succeeded and cancelled ones, because the sums are taken before those are
	/// set aside.
	/// </summary>
	public static long bytesDone = 0;
	public static long bytesTotal = 0;
	public static long bytesPending = 0;
	
	/// ---------------------------------------------------------------------
	/// <summary>Текущий фильтр списка.</summary>
	/// ---------------------------------------------------------------------
	private static FilterMode filterMode = FilterMode.Running;
	
	/// ---------------------------------------------------------------------
	/// <summary>Запрошены свойства элемента.</summary>
	/// ---------------------------------------------------------------------
	public static event ItemSelectedHandler ItemSelected;
	
	/// ---------------------------------------------------------------------
	/// <summary>Список обновлен.</summary>
	/// ---------------------------------------------------------------------
	public static event ListActionHandler ListUpdated;
	
	/// ---------------------------------------------------------------------
	/// <summary>Список очищен.</summary>
	/// ---------------------------------------------------------------------
	public static event ListActionHandler ListReset;
	
	/// ---------------------------------------------------------------------
	/// <summary>Доступ к очереди задач.</summary>
	/// ---------------------------------------------------------------------
	private static TaskQueue Queue
	{
		get
		{
			// Created lazily with one as its constructor argument, and OnJobStarted is subscribed
			// to b only here, once, so every later read returns the same queue with one
			// subscription.
			if (taskQueue == null)
			{
				taskQueue = new TaskQueue(1);
				taskQueue.b += new TaskQueue.JobStartedHandler(OnJobStarted);
			}
			
			return taskQueue;
		}
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Передачи, отображаемые в списке.</summary>
	/// ---------------------------------------------------------------------
	private static ApiRequest[] VisibleEntries
	{
		get
		{
			lock (listItems)
			{
				// Copies the rows' requests under the listItems lock, so callers can go on using
				// the array after ClearList has emptied the dictionary.
				List<ApiRequest> output = new List<ApiRequest>(listItems.Values.Count);

				foreach (DownloadListItem i in listItems.Values)
				{
					output.Add(i.Item);
				}

				return output.ToArray();
			}
		}
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Проверка - подключен ли список.</summary>
	/// ---------------------------------------------------------------------
	public static bool HasListView
	{
		get
		{
			return listView != null;
		}
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Подключение списка на форме.</summary>
	/// <param name="view">Список.</param>
	/// ---------------------------------------------------------------------
	public static void BindListView(CustomListView view)
	{
		// A second bind is ignored, so handlers, the timer and the loader are wired only once.
		if (HasListView)
			return;

		listView = view;
		// listView must be set before BuildContextMenu, which attaches the menu to it, and before
		// LoadCatalog, since AddEntry drops every request while HasListView is false.
		footerPanel = new StatusFooterPanel(view);
		
		listView.KeyUp += delegate(object sender, KeyEventArgs e)
		{
			if (Keys.Delete == e.KeyCode)
				RemoveSelected();
		};
		
		BuildContextMenu();
		
		// The setting is read in seconds and the timer takes milliseconds; a setting of 2 gives a
		// 2000 ms tick.
		refreshTimer.Interval = AppContext3.ey_.ab.IntValue * 1000;
		refreshTimer.Enabled = true;
		refreshTimer.Tick += delegate(object sender, EventArgs e)
		{
			// A Windows Forms timer ticks on the form thread; an exception from the snapshot step
			// is logged so the list and indicators are still refreshed on this tick.
			try
			{
				RefreshIfDue();
			}
			catch (Exception ex)
			{
				Logger.Logger.j(StringResources.GetString(53336) + ex.ToString());
			}

			// autoRefresh only gates the row rebuild; RefreshDisplay runs on every tick either
			// way.
			if (autoRefresh)
				RefreshList();
			
			RefreshDisplay();
		};
		
		// Keeps the tick interval in step with the setting when its a event fires, using the same
		// seconds-to-milliseconds conversion.
		AppContext3.ey_.ab.a += delegate
		{
			refreshTimer.Interval = AppContext3.ey_.ab.IntValue * 1000;
		};
		
		// Each queue passed by this event also gets OnJobStarted on its b event, so its jobs reach
		// AddEntry like those of the local queue.
		ConfigHub.a.Changed += delegate(TaskQueue queue)
		{
			queue.b += new TaskQueue.JobStartedHandler(OnJobStarted);
		};

		LoadCatalog();
	}

	/// ---------------------------------------------------------------------
	/// <summary>Синхронизация не чаще раза в 10 секунд.</summary>
	/// ---------------------------------------------------------------------
	private static void RefreshIfDue()
	{
		// Runs on each tick but exports only when ten seconds or more have passed; with a 2 second
		// tick that is about every fifth tick. The stamp is also reset when an export reports
		// back.
		if (Environment.TickCount - lastSyncTicks < 10 * 1000)
			return;
		
		lastSyncTicks = Environment.TickCount;
		
		PublishSnapshot();
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Сохранение снимка всех передач.</summary>
	/// ---------------------------------------------------------------------
	public static void PublishSnapshot()
	{
		// While the catalog is still loading, no export is queued; listeners are only asked to
		// update through updateRequested.
		if (isReloading)
		{
			RaiseUpdateRequested();
			return;
		}
		
		// syncPending stops a second export from being queued before the first reports back
		// through its Entries event, which clears the flag.
		if (syncPending)
			return;

		syncPending = true;
		
		// Queue.f is called only when Queue.c is false, before the exporter is passed to Queue.g.
		if (!Queue.c)
			Queue.f();
		
		ApiRequest[] snapshot = null;
		
		// The exporter gets a copy taken under the lock, so requests added or removed later do not
		// change the set it was given.
		lock (entries)
		{
			snapshot = new ApiRequest[entries.Count];
			entries.Values.CopyTo(snapshot, 0);
		}
		
		CatalogExporter exporter = new CatalogExporter(snapshot);
		// When the exporter reports, the ten-second window restarts from that moment and the
		// pending flag is cleared.
		exporter.Entries += delegate(ApiRequest request)
		{
			lastSyncTicks = Environment.TickCount;
			syncPending = false;
			RaiseUpdateRequested();
		};
		
		Queue.g(exporter);
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Уведомление о необходимости обновления.</summary>
	/// ---------------------------------------------------------------------
	private static void RaiseUpdateRequested()
	{
		// Copying the field first means a handler set to null between the check and the call
		// cannot be invoked as null.
		ListActionHandler handler = updateRequested;
		
		if (handler == null)
			return;
		
		handler();
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Загрузка сохраненного каталога.</summary>
	/// ---------------------------------------------------------------------
	private static void LoadCatalog()
	{
		// Set before queuing so PublishSnapshot skips exporting until the loader reports through
		// its ApiRequest Entries event.
		isReloading = true;
		
		XmlCatalogLoader loader = new XmlCatalogLoader();
		// The loader's own Entries event feeds each loaded request to OnJobStarted; the Entries
		// event seen through the ApiRequest cast is a separate subscription that only clears
		// isReloading.
		loader.Entries += new ApiRequest.CompletedHandler(OnJobStarted);
		((ApiRequest)loader).Entries += delegate(ApiRequest request)
		{
			isReloading = false;
		};
		
		Queue.g(loader);
	}

	/// ---------------------------------------------------------------------
	/// <summary>Процедура инициализации контекстного меню.</summary>
	/// ---------------------------------------------------------------------
	private static void BuildContextMenu()
	{
		startItem = new ToolStripMenuItem(StringResources.GetString(61231));
		startItem.Image = Resources.BitmapResource88;
		// Per-selection items start disabled; UpdateMenuState enables them when the menu opens and
		// a selection allows it.
		startItem.Enabled = false;
		startItem.Click += delegate(object sender, EventArgs e)
		{
			ToggleSelected();
		};
		startItem.ShortcutKeys = Keys.S | Keys.Control;
		
		removeItem = new ToolStripMenuItem(StringResources.GetString(61204));
		removeItem.Image = Resources.BitmapResource18;
		removeItem.Enabled = false;
		removeItem.Click += delegate(object sender, EventArgs e)
		{
			RemoveSelected();
		};
		removeItem.ShortcutKeys = Keys.Z | Keys.Control;

		ToolStripSeparator separator1 = new ToolStripSeparator();
		
		// The three bulk items get no text here; UpdateMenuState formats their text from the
		// current filter each time the menu opens.
		startAllItem = new ToolStripMenuItem();
		startAllItem.Image = Resources.BitmapResource77;
		startAllItem.Enabled = false;
		startAllItem.Click += delegate(object sender, EventArgs e)
		{
			StartAll();
		};
		startAllItem.ShortcutKeys = Keys.S | Keys.Shift | Keys.Control;

		stopAllItem = new ToolStripMenuItem();
		stopAllItem.Image = Resources.BitmapResource89;
		stopAllItem.Enabled = false;
		stopAllItem.Click += delegate(object sender, EventArgs e)
		{
			StopAll();
		};
		stopAllItem.ShortcutKeys = Keys.T | Keys.Shift | Keys.Control;

		cancelAllItem = new ToolStripMenuItem();
		cancelAllItem.Image = Resources.BitmapResource17;
		cancelAllItem.Enabled = false;
		cancelAllItem.Click += delegate(object sender, EventArgs e)
		{
			CancelAll();
		};
		cancelAllItem.ShortcutKeys = Keys.Z | Keys.Shift | Keys.Control;

		ToolStripSeparator separator2 = new ToolStripSeparator();
		
		openItem = new ToolStripMenuItem(StringResources.GetString(61196));
		openItem.Image = Resources.BitmapResource65;
		openItem.Enabled = false;
		openItem.Click += delegate(object sender, EventArgs e)
		{
			OpenSelected();
		};
		openItem.ShortcutKeys = Keys.O | Keys.Control;

		ToolStripSeparator separator3 = new ToolStripSeparator();
		
		selectAllItem = new ToolStripMenuItem();
		selectAllItem.Image = Resources.BitmapResource84;
		selectAllItem.Click += delegate(object sender, EventArgs e)
		{
			SelectAll();
		};
		selectAllItem.ShortcutKeys = Keys.A | Keys.Control;

		invertItem = new ToolStripMenuItem(StringResources.GetString(5927));
		invertItem.Image = Resources.BitmapResource85;
		invertItem.Click += delegate(object sender, EventArgs e)
		{
			InvertSelection();
		};
		invertItem.ShortcutKeys = Keys.I | Keys.Control;

		propertiesSeparator = new ToolStripSeparator();
		
		propertiesItem = new ToolStripMenuItem(StringResources.GetString(8644));
		propertiesItem.Image = Resources.BitmapResource87;
		propertiesItem.Click += delegate(object sender, EventArgs e)
		{
			ShowProperties();
		};
		propertiesItem.ShortcutKeys = Keys.P | Keys.Control;

		contextMenu.Items.AddRange(new ToolStripItem[] {
		startItem,
		removeItem,
		separator1,
		startAllItem,
		stopAllItem,
		cancelAllItem,
		separator2,
		openItem,
		separator3,
		selectAllItem,
		invertItem,
		propertiesSeparator,
		propertiesItem});
			
		// Menu state is recomputed on every opening, so it always reflects the filter and
		// selection at that moment.
		contextMenu.Opened += delegate(object sender, EventArgs e)
		{
			UpdateMenuState();
		};
		
		listView.ContextMenuStrip = contextMenu;
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Все выделенные передачи выполняются.</summary>
	/// ---------------------------------------------------------------------
	private static bool AllSelectedRunning
	{
		get
		{
			// With nothing selected the loop does not run and the result is true; the same holds
			// for the two properties below.
			foreach (DownloadListItem item in listView.SelectedItems)
			{
				if (ItemKind.Running != item.Item.a)
					return false;
			}
			
			return true;
		}
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Все выделенные передачи остановлены.</summary>
	/// ---------------------------------------------------------------------
	private static bool AllSelectedStopped
	{
		get
		{
			foreach (DownloadListItem item in listView.SelectedItems)
			{
				if (ItemKind.Stopped != item.Item.a)
					return false;
			}
			
			return true;
		}
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Все выделенные передачи завершились ошибкой.</summary>
	/// ---------------------------------------------------------------------
	private static bool AllSelectedFailed
	{
		get
		{
			foreach (DownloadListItem item in listView.SelectedItems)
			{
				if (ItemKind.Failed != item.Item.a)
					return false;
			}
			
			return true;
		}
	}

	/// ---------------------------------------------------------------------
	/// <summary>Настройка пунктов меню перед показом.</summary>
	/// ---------------------------------------------------------------------
	private static void UpdateMenuState()
	{
		// Start-all is hidden under the Running and Waiting filters and stop-all under the Stopped
		// and Failed filters; cancel-all and select-all stay visible.
		startAllItem.Visible = filterMode != FilterMode.Running && filterMode != FilterMode.Waiting;
		startAllItem.Text = string.Format(StringResources.GetString(61283), StatusText.GetStatusText(filterMode));
		stopAllItem.Visible = filterMode != FilterMode.Stopped && filterMode != FilterMode.Failed;
		stopAllItem.Text = string.Format(StringResources.GetString(53423), StatusText.GetStatusText(filterMode));
		cancelAllItem.Text = string.Format(StringResources.GetString(61258), StatusText.GetStatusText(filterMode));
		selectAllItem.Text = string.Format(StringResources.GetString(61279), StatusText.GetStatusText(filterMode));
		
		// Under the All filter one resource phrase is swapped for another in the four formatted
		// texts.
		if (filterMode == FilterMode.All)
		{
			startAllItem.Text = startAllItem.Text.Replace(StringResources.GetString(53413), StringResources.GetString(20477));
			stopAllItem.Text = stopAllItem.Text.Replace(StringResources.GetString(53413), StringResources.GetString(20477));
			cancelAllItem.Text = cancelAllItem.Text.Replace(StringResources.GetString(53413), StringResources.GetString(20477));
			selectAllItem.Text = selectAllItem.Text.Replace(StringResources.GetString(53413), StringResources.GetString(20477));
		}
		
		bool hasItems = listView.Items.Count > 0;
		bool hasSelection = listView.SelectedItems != null && listView.SelectedItems.Count > 0;
		
		selectAllItem.Enabled = hasItems;
		invertItem.Enabled = hasSelection;
		startAllItem.Enabled = hasItems;
		stopAllItem.Enabled = hasItems;
		cancelAllItem.Enabled = hasItems;
		
		// Without a selection the per-item commands are disabled and the properties pair is
		// hidden, and the method returns early because SelectedItems[0] below would have no
		// element.
		if (!hasSelection)
		{
			startItem.Enabled = false;
			removeItem.Enabled = false;
			openItem.Enabled = false;
			propertiesItem.Visible = propertiesSeparator.Visible = false;
			return;
		}

		removeItem.Enabled = hasSelection;
		openItem.Enabled = hasSelection;
		// If the selection mixes states, none of the three checks passes and the item stays
		// disabled, keeping the text and image it last had.
		startItem.Enabled = false;
		
		if (AllSelectedRunning)
		{
			startItem.Enabled = true;
			startItem.Text = StringResources.GetString(53404);
			startItem.Image = Resources.BitmapResource88;
		}
		else
		if (AllSelectedStopped)
		{
			startItem.Enabled = true;
			startItem.Image = Resources.BitmapResource75;
			startItem.Text = StringResources.GetString(53494);
		}
		else
		if (AllSelectedFailed)
		{
			startItem.Enabled = true;
			startItem.Text = StringResources.GetString(53487);
			startItem.Image = Resources.BitmapResource78;
		}
		
		// Only the first selected row decides the properties pair, which ShowProperties also needs
		// to be a RetryWaitTask.
		propertiesItem.Visible = propertiesSeparator.Visible = (listView.SelectedItems[0] as DownloadListItem).Item is RetryWaitTask;
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Остановка или запуск выделенных передач.</summary>
	/// ---------------------------------------------------------------------
	private static void ToggleSelected()
	{
		// An empty selection counts as all running, so the loop does nothing and only the list is
		// rebuilt; a mixed selection reaches neither branch and is only rebuilt too.
		if (AllSelectedRunning)
		{
			foreach (DownloadListItem item in listView.SelectedItems)
				StopEntry(item.Item);
		}
		else
		if (AllSelectedStopped || AllSelectedFailed)
		{
			foreach (DownloadListItem item in listView.SelectedItems)
				StartEntry(item.Item);
		}
		
		// Rows are rebuilt from entries so each row's filter membership follows the state change.
		ClearList(true);
	}

	/// ---------------------------------------------------------------------
	/// <summary>Процедура удаления выделенных передач.</summary>
	/// ---------------------------------------------------------------------
	private static void RemoveSelected()
	{
		foreach (DownloadListItem item in listView.SelectedItems)
		{
			// CancelEntry may return a pending object; every non-null one is passed to
			// ConfigHub.a.Primary.g.
			gg pending = null;
			CancelEntry(item.Item, out pending);
			
			if (pending != null)
				ConfigHub.a.Primary.g(pending);
		}
		
		// Cancelled requests drop out of entries in the RefreshList this triggers, and the export
		// that follows then works from the reduced set.
		ClearList(true);
		PublishSnapshot();
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Запуск всех отображаемых передач.</summary>
	/// ---------------------------------------------------------------------
	private static void StartAll()
	{
		ApiRequest.DecryptFailed = false;
		
		// The snapshot has to come before ClearList(false), which empties listItems; read
		// afterwards, VisibleEntries would return an empty array.
		ApiRequest[] visible = VisibleEntries;
		ClearList(false);
		
		// StartEntry skips running and waiting requests, so only the rest are started.
		for (int i = 0; i < visible.Length; i++)
			StartEntry(visible[i]);
		
		ClearList(true);
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Остановка всех отображаемых передач.</summary>
	/// ---------------------------------------------------------------------
	private static void StopAll()
	{
		ApiRequest[] visible = VisibleEntries;
		ClearList(false);
		
		for (int i = 0; i < visible.Length; i++)
			StopEntry(visible[i]);
		
		ClearList(true);
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Отмена всех отображаемых передач.</summary>
	/// ---------------------------------------------------------------------
	private static void CancelAll()
	{
		// Taken before the list is cleared, for the same reason as in StartAll.
		ApiRequest[] visible = VisibleEntries;
		ClearList(false);
		
		for (int i = 0; i < visible.Length; i++)
		{
			gg pending = null;
			CancelEntry(visible[i], out pending);
			
			if (pending != null)
				ConfigHub.a.Primary.g(pending);
		}
		
		ClearList(true);
		PublishSnapshot();
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Открытие выделенной передачи в проводнике.</summary>
	/// ---------------------------------------------------------------------
	private static void OpenSelected()
	{
		// Also reachable by its shortcut, so an empty selection is logged instead of indexing
		// SelectedItems[0].
		if (listView.SelectedItems == null || listView.SelectedItems.Count == 0)
		{
			Logger.Logger.j(StringResources.GetString(53464));
			return;
		}

		// The first selected row's ItemTitle is appended to a resource prefix and passed as the
		// argument to the program named by another resource.
		string path = (listView.SelectedItems[0] as DownloadListItem).ItemTitle;
		
		Process.Start(StringResources.GetString(2367), StringResources.GetString(53268) + path);
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Выделение всех элементов.</summary>
	/// ---------------------------------------------------------------------
	private static void SelectAll()
	{
		foreach (ListViewItem item in listView.Items)
			item.Selected = true;
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Инверсия выделения.</summary>
	/// ---------------------------------------------------------------------
	private static void InvertSelection()
	{
		foreach (ListViewItem item in listView.Items)
			item.Selected = !item.Selected;
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Показ свойств выделенной передачи.</summary>
	/// ---------------------------------------------------------------------
	private static void ShowProperties()
	{
		// Returns without effect when nobody listens, nothing is selected or the first selected
		// row is not a RetryWaitTask; otherwise the task's Target goes to listeners.
		ItemSelectedHandler handler = ItemSelected;
		
		if (handler == null)
			return;
		
		if (listView.SelectedItems.Count == 0)
			return;
		
		RetryWaitTask task = (listView.SelectedItems[0] as DownloadListItem).Item as RetryWaitTask;
		
		if (task == null)
			return;
		
		handler(task.Target);
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Добавление новой передачи.</summary>
	/// <param name="entry">Передача.</param>
	/// ---------------------------------------------------------------------
	public static void AddEntry(ApiRequest entry)
	{
		// Requests arriving before a view is bound are dropped, not kept for later.
		if (!HasListView)
			return;
		
		// Exporters pass through the queue's job event like other jobs, and are kept out of the
		// table here.
		if (entry is CatalogExporter)
			return;
		
		lock (entries)
		{
			// A request whose Id is already present keeps the earlier object, but
			// TransferDisplay.a is still called with the new one below.
			if (!entries.ContainsKey(entry.Id))
				entries.Add(entry.Id, entry);
		}
		
		if (entry is CacheBase)
			footerPanel.ShowMessage(StringResources.GetString(53275));
		
		TransferDisplay.a(entry);
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Поиск передачи по описанию.</summary>
	/// <param name="name">Описание.</param>
	/// <returns>Найденная передача или null.</returns>
	/// ---------------------------------------------------------------------
	public static ApiRequest FindByName(string name)
	{
		lock (entries)
		{
			// Linear scan under the lock over HeaderedTask entries only; dictionary order is
			// unspecified, so if two share a Description either may be returned.
			foreach (int key in entries.Keys)
			{
				ApiRequest entry = entries[key];
				
				if (entry is HeaderedTask && name == (entry as HeaderedTask).Record.Description)
					return entry;
			}
		}
		
		return null;
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Передачи заданного типа.</summary>
	/// <param name="type">Тип передачи.</param>
	/// ---------------------------------------------------------------------
	public static ApiRequest[] GetEntriesOfType(Type type)
	{
		List<ApiRequest> output = new List<ApiRequest>();
		
		lock (entries)
		{
			foreach (int key in entries.Keys)
			{
				// Matches the exact runtime type only, so instances of subclasses of type are not
				// returned.
				if (entries[key].GetType() == type)
					output.Add(entries[key]);
			}
		}
		
		return output.ToArray();
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Смена фильтра списка.</summary>
	/// <param name="mode">Новый фильтр.</param>
	/// ---------------------------------------------------------------------
	public static void SetFilter(FilterMode mode)
	{
		// Selecting the current filter again does not clear and rebuild the rows.
		if (filterMode == mode)
			return;
		
		filterMode = mode;
		ClearList(true);
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Перезапуск всех передач.</summary>
	/// ---------------------------------------------------------------------
	public static void ResetEntries()
	{
		// The rows are cleared without a rebuild; the next tick's RefreshList, when autoRefresh is
		// set, shows them again. StartEntry skips running and waiting requests.
		ApiRequest.DecryptFailed = false;
		ClearList(false);
		
		ApiRequest[] snapshot = null;
		
		lock (entries)
		{
			snapshot = new ApiRequest[entries.Count];
			entries.Values.CopyTo(snapshot, 0);
		}
		
		for (int i = 0; i < snapshot.Length; i++)
			StartEntry(snapshot[i]);
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Остановка всех передач.</summary>
	/// ---------------------------------------------------------------------
	public static void StopAllEntries()
	{
		ClearList(false);
		
		lock (entries)
		{
			foreach (int key in entries.Keys)
			{
				ApiRequest entry = entries[key];
				
				// Stop is called on every request not already Stopped, succeeded and cancelled
				// ones included; the rows wait for the next rebuild.
				if (ItemKind.Stopped == entry.a)
					continue;
				
				entry.Stop();
			}
		}
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Отмена всех передач и перезагрузка списка.</summary>
	/// ---------------------------------------------------------------------
	public static void ReloadEntries()
	{
		ClearList(false);
		
		lock (entries)
		{
			// Pending objects are gathered during the scan and passed to ConfigHub.a.Primary.g
			// only after it, still inside the entries lock.
			List<gg> pendingList = new List<gg>();
			
			foreach (int key in entries.Keys)
			{
				ApiRequest entry = entries[key];
				
				// Already cancelled requests are skipped, so CancelEntry does not run on them
				// again.
				if (ItemKind.Cancelled == entry.a)
					continue;
				
				gg pending = null;
				CancelEntry(entry, out pending);
				
				if (pending != null)
					pendingList.Add(pending);
			}
			
			foreach (gg pending in pendingList)
				ConfigHub.a.Primary.g(pending);
		}
		
		// After the cancellations, h is called on each of the four ConfigHub parts before the list
		// is rebuilt.
		ConfigHub.a.Primary.h();
		ConfigHub.a.Left.h();
		ConfigHub.a.Right.h();
		ConfigHub.a.Footer.h();
		
		// This RefreshList removes every request now cancelled from entries, so the export that
		// follows sees only the rest.
		RefreshList();
		PublishSnapshot();
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Добавление передачи в потоке формы.</summary>
	/// <param name="entry">Передача.</param>
	/// ---------------------------------------------------------------------
	private static void OnJobStarted(ApiRequest entry)
	{
		if (listView != null && listView.InvokeRequired)
		{
			listView.BeginInvoke(new ApiRequest.CompletedHandler(OnJobStarted), new object[] { entry });
			return;
		}
		
		AddEntry(entry);
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Обновление элементов списка.</summary>
	/// ---------------------------------------------------------------------
	private static void RefreshList()
	{
		// The timer is paused while the rows are rebuilt and restarted at the end, so no tick runs
		// this work again meanwhile.
		refreshTimer.Stop();
		
		List<DownloadListItem> newItems = new List<DownloadListItem>();
		
		ResetCounters();
		
		lock (entries)
		{
			List<ApiRequest> finished = new List<ApiRequest>();
			
			foreach (int key in entries.Keys)
			{
				ApiRequest entry = entries[key];
				
				bytesDone += entry.TimeoutTicks;
				bytesTotal += entry.StartTicks;
				bytesPending += entry.EndTicks;
				
				// Succeeded and cancelled requests are set aside and removed after the loop,
				// because removing from a Dictionary while enumerating it throws.
				if (ItemKind.Succeeded == entry.a || ItemKind.Cancelled == entry.a)
				{
					finished.Add(entry);
					continue;
				}
				
				// Counters cover every unfinished request whatever the filter. Example: Running,
				// Stopped and Succeeded requests under the Running filter give totalCount 2,
				// completedCount 1, queuedCount 1; the Stopped row is removed and the Succeeded
				// request leaves entries.
				CountEntry(entry);
				
				// The All filter matches none of these tests and falls to the last branch, so
				// every unfinished request gets a row.
				if (filterMode == FilterMode.Running && ItemKind.Running != entry.a)
					RemoveListItem(entry);
				else
				if (filterMode == FilterMode.Waiting && ItemKind.Waiting != entry.a)
					RemoveListItem(entry);
				else
				if (filterMode == FilterMode.Stopped && ItemKind.Stopped != entry.a)
					RemoveListItem(entry);
				else
				if (filterMode == FilterMode.Failed && ItemKind.Failed != entry.a)
					RemoveListItem(entry);
				else
				{
					lock (listItems)
					{
						// An existing row is refreshed in place: fully under the Running filter,
						// status text only under other filters.
						if (listItems.ContainsKey(entry.Id))
						{
							if (filterMode == FilterMode.Running)
								listItems[entry.Id].UpdateDisplay();
							else
								listItems[entry.Id].UpdateStatusText();
							
							continue;
						}
						
						// New rows are collected and added in one AddRange after the loop, inside
						// BeginUpdate and EndUpdate.
						DownloadListItem item = new DownloadListItem(entry);
						listItems.Add(entry.Id, item);
						newItems.Add(item);
					}
				}
			}
			
			// Listeners are told after counting, before finished requests are removed and new rows
			// are added to the view.
			ListActionHandler handler = ListUpdated;
			
			if (handler != null)
				handler();
			
			if (finished.Count > 0)
			{
				listView.BeginUpdate();
				
				foreach (ApiRequest entry in finished)
					RemoveEntry(entry);
				
				listView.EndUpdate();
			}
			
			if (newItems.Count > 0)
			{
				listView.BeginUpdate();
				listView.Items.AddRange(newItems.ToArray());
				listView.EndUpdate();
			}
			
			refreshTimer.Start();
		}
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Обновление индикаторов передач.</summary>
	/// ---------------------------------------------------------------------
	private static void RefreshDisplay()
	{
		refreshTimer.Stop();
		
		long running = 0;
		
		lock (entries)
		{
			foreach (int key in entries.Keys)
			{
				// Succeeded requests are passed to TransferDisplay.c and running ones to
				// TransferDisplay.b; TransferDisplay.d is called once when no request is running.
				if (ItemKind.Succeeded == entries[key].a)
				{
					TransferDisplay.c(entries[key]);
					continue;
				}
				
				if (ItemKind.Running == entries[key].a)
				{
					running++;
					TransferDisplay.b(entries[key]);
				}
			}
		}
		
		if (running < 1)
			TransferDisplay.d();
		
		refreshTimer.Start();
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Удаление передачи.</summary>
	/// <param name="entry">Передача.</param>
	/// ---------------------------------------------------------------------
	private static void RemoveEntry(ApiRequest entry)
	{
		lock (entries)
		{
			// The Id check keeps a repeated removal harmless; TransferDisplay.c runs either way,
			// and TransferDisplay.d when the table becomes empty.
			if (entries.ContainsKey(entry.Id))
				entries.Remove(entry.Id);
			
			TransferDisplay.c(entry);
			
			if (entries.Count < 1)
				TransferDisplay.d();
		}
		
		RemoveListItem(entry);
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Удаление элемента передачи из списка.</summary>
	/// <param name="entry">Передача.</param>
	/// ---------------------------------------------------------------------
	private static void RemoveListItem(ApiRequest entry)
	{
		DownloadListItem item = null;
		
		lock (listItems)
		{
			// A request with no row returns at once; otherwise the row leaves the dictionary under
			// the lock and item.Remove is called after the lock is released.
			if (!listItems.TryGetValue(entry.Id, out item))
				return;
			
			listItems.Remove(item.Item.Id);
		}
		
		item.Remove();
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Очистка списка.</summary>
	/// <param name="refresh">Заполнить список заново.</param>
	/// ---------------------------------------------------------------------
	private static void ClearList(bool refresh)
	{
		// ProgressBar children are collected first and removed after, since removing from
		// listView.Controls while enumerating it would change the collection under the loop.
		lock (listView)
		{
			listView.Items.Clear();
			
			List<Control> bars = new List<Control>();
			
			foreach (Control control in listView.Controls)
			{
				if (control is ProgressBar)
					bars.Add(control);
			}
			
			for (int i = 0; i < bars.Count; i++)
			{
				listView.Controls.Remove(bars[i]);
				bars[i].Dispose();
			}
		}
		
		lock (listItems)
		{
			listItems.Clear();
		}
		
		// With refresh false the view stays empty until a later RefreshList; ListReset is raised
		// in both cases, after any rebuild.
		if (refresh)
			RefreshList();
		
		ListActionHandler handler = ListReset;
		
		if (handler == null)
			return;
		
		handler();
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Сброс счетчиков.</summary>
	/// ---------------------------------------------------------------------
	private static void ResetCounters()
	{
		completedCount = 0;
		pausedCount = 0;
		queuedCount = 0;
		failedCount = 0;
		totalCount = 0;
		
		bytesDone = 0;
		bytesTotal = 0;
		bytesPending = 0;
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Учет передачи в счетчиках.</summary>
	/// <param name="entry">Передача.</param>
	/// ---------------------------------------------------------------------
	private static void CountEntry(ApiRequest entry)
	{
		totalCount++;
		
		// Any state other than the four below is counted only in totalCount.
		switch (entry.a)
		{
			case ItemKind.Running:
				completedCount++;
				break;
			
			case ItemKind.Waiting:
				pausedCount++;
				break;
			
			case ItemKind.Stopped:
				queuedCount++;
				break;
			
			case ItemKind.Failed:
				failedCount++;
				break;
		}
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Отмена передачи.</summary>
	/// <param name="entry">Передача.</param>
	/// <param name="pending">Отложенное действие или null.</param>
	/// ---------------------------------------------------------------------
	private static void CancelEntry(ApiRequest entry, out gg pending)
	{
		pending = null;
		
		entry.Cancel();
		
		// For a DownloadTask2, every job of its store is cancelled before the store's DeleteChunks
		// is called.
		DownloadTask2 download = entry as DownloadTask2;
		
		if (download != null)
		{
			SegmentedFile store = download.Store2;
			DownloadTask2[] jobs = store.Jobs;
			
			for (int i = 0; i < jobs.Length; i++)
				jobs[i].Cancel();
			
			store.DeleteChunks();
		}
		
		if (entry is CancelHandle)
		{
			CancelHandle handle = entry as CancelHandle;
			
			handle.ga_.CancelAll();
			
			// A non-empty Caption yields one pending object and is then set to null, so cancelling
			// the same request again returns none.
			if (!string.IsNullOrEmpty(handle.ga_.Caption))
			{
				pending = new gg(handle.Config, handle.ga_.Caption);
				handle.ga_.Caption = null;
			}
		}
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Остановка передачи.</summary>
	/// ---------------------------------------------------------------------
	private static void StopEntry(ApiRequest entry)
	{
		entry.Stop();
	}
	
	/// ---------------------------------------------------------------------
	/// <summary>Запуск передачи, если она не выполняется.</summary>
	/// ---------------------------------------------------------------------
	private static void StartEntry(ApiRequest entry)
	{
		// Running and waiting requests are left alone; any other state leads to a call of
		// DateFormat on the request.
		if (ItemKind.Running == entry.a || ItemKind.Waiting == entry.a)
			return;
		
		entry.DateFormat();
	}
	
	/// <summary>
	/// Raised by ShowProperties with the Target of the selected RetryWaitTask.
	/// </summary>
	public delegate void ItemSelectedHandler(PageDescriptor item);
	
	public delegate void ListActionHandler();
}
