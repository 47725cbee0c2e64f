using System;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Runs test code on one window thread for the whole test run (Mono's window system wants a single
/// thread), and waits for it.
/// </summary>
public static class Ui
{
    private static readonly object runLock = new object();

    private static readonly System.Collections.Generic.List<Form> answered = new System.Collections.Generic.List<Form>();

    public static void Run(Action action)
    {
        lock (runLock)
        {
            Exception error = null;
            Thread thread = new Thread(delegate()
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(120000))
            {
                throw new TimeoutException("The window code did not end.");
            }
            if (error != null)
            {
                throw new Exception("The window code failed.", error);
            }
        }
    }

    /// <summary>
    /// Shows the form, runs the step once it is on screen, and returns when the form has closed.
    /// </summary>
    public static void Show(Form form, Action<Form> step)
    {
        form.Shown += delegate
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                timer.Stop();
                step(form);
            };
            timer.Start();
        };
        Application.Run(form);
        // Closed dialogs are hidden, not disposed; left to the finalizer, a window that owns
        // another one lays itself out again off the window thread, and Mono's window code fails.
        lock (answered)
        {
            foreach (Form dialog in answered)
            {
                dialog.Dispose();
            }
            answered.Clear();
        }
        // The program ends with its window; the tests go on in the same process, so the transfer
        // list lets go of the closed window's list (it attaches to the first one only) and of its
        // page's handlers.
        foreach (string field in new string[] { "mListView", "ItemsUpdated", "ViewChanged" })
        {
            typeof(TransferListController).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }
    }

    /// <summary>
    /// Answers the windows of the given type as they open, one answer each in turn, on the
    /// window's own thread; returns the thread that watches, to be joined.
    /// </summary>
    public static Thread Answer(Type formType, params Action<Form>[] answers)
    {
        Thread watcher = new Thread(delegate()
        {
            int next = 0;
            for (int i = 0; i < 600 && next < answers.Length; i++)
            {
                Thread.Sleep(100);
                foreach (Form form in Application.OpenForms)
                {
                    if (formType.IsInstanceOfType(form) && form.Visible)
                    {
                        Action<Form> answer = answers[next++];
                        form.Invoke(new MethodInvoker(delegate { answer(form); }));
                        lock (answered)
                        {
                            answered.Add(form);
                        }
                        // The same window may be shown again: the next answer waits until it hides.
                        for (int j = 0; j < 100 && form.Visible; j++)
                        {
                            Thread.Sleep(50);
                        }
                        break;
                    }
                }
            }
        });
        watcher.IsBackground = true;
        watcher.Start();
        return watcher;
    }

    /// <summary>
    /// Closes the first window of the given type that opens (with Cancel), from another thread.
    /// </summary>
    public static void CloseWhenShown(Type formType)
    {
        Answer(formType, delegate(Form form) { form.DialogResult = DialogResult.Cancel; });
    }

    /// <summary>
    /// The form a message box is under Mono's Windows Forms; its text is in its field msgbox_text.
    /// </summary>
    public static readonly Type MessageBoxForm = typeof(Form).Assembly.GetType("System.Windows.Forms.MessageBox+MessageBoxForm");

    /// <summary>
    /// The first control of the type in the parent's tree.
    /// </summary>
    public static T Find<T>(Control parent) where T : Control
    {
        foreach (Control child in parent.Controls)
        {
            T found = child as T ?? Find<T>(child);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The value of an instance field of the object (or of its base classes), by name.
    /// </summary>
    public static T Field<T>(object owner, string name)
    {
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            System.Reflection.FieldInfo field = type.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            if (field != null)
            {
                return (T)field.GetValue(owner);
            }
        }
        throw new MissingFieldException(owner.GetType().Name, name);
    }

    /// <summary>
    /// The entry of the window's menu with the given text, in whichever group it stands.
    /// </summary>
    public static ToolStripItem MenuEntry(Form form, string text)
    {
        foreach (ToolStripMenuItem group in form.MainMenuStrip.Items)
        {
            foreach (ToolStripItem item in group.DropDownItems)
            {
                if (item.Text == text)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Runs the step on the window's thread once the condition holds.
    /// </summary>
    public static void When(Func<bool> ready, Action step)
    {
        System.Windows.Forms.Timer wait = new System.Windows.Forms.Timer();
        wait.Interval = 100;
        wait.Tick += delegate
        {
            if (ready())
            {
                wait.Stop();
                step();
            }
        };
        wait.Start();
    }
}
