/*
 * Drives licence activation from a dialog: a well-formed key typed by the user, or a connection
 * test once already activated, is wrapped in an ActivationCheck job and queued on a single-worker
 * pool. Results come back on a worker thread, are marshalled to the UI thread with BeginInvoke,
 * and are then either shown as a job error or mapped to a message by Determine_underlying_problem.
 * The pool's events toggle a busy state that disables the inputs and shows the throbber. Success
 * sets DialogResult to OK and closes the form, and closing the form stops the pool.
 */
using System;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// UI class: product licence activation form.
/// </summary>
public partial class ActivationForm : PersistentForm
{
    private static readonly string BusyText = StringTable.a(31244);
    private static readonly string ActivatedText = StringTable.a(31359);
    private static readonly string PingOkText = StringTable.a(31159);

    /// <summary>
    /// Created lazily by Workers; stays null until the first job is queued.
    /// </summary>
    private WorkerPool workers;

    private WorkerPool Workers
    {
        // The first access creates a pool of one worker and subscribes the closing, completion and
        // idle handlers once, so later accesses reuse the same pool without adding duplicate
        // handlers.
        get
        {
            if (workers == null)
            {
                workers = new WorkerPool(1);
                FormClosing += Stop_workers_on_closing;
                workers.JobCompleted += new WorkerPool.TaskHandler(On_job_completed);
                workers.Idle += new WorkerPool.IdleHandler(On_workers_idle);
            }
            return workers;
        }
    }

    public ActivationForm() : base(new System.Drawing.Size(615, 285))
    {
        // InitializeComponent must run first because every later step reads or changes its
        // controls; the activated layout is applied last so it overrides the default key-entry
        // layout.
        InitializeComponent();
        RestoreSizeAndPosition();
        Show_install_id();
        Wire_events();
        Apply_activated_layout();
    }

    private void On_job_completed(DownloadJob job)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new WorkerPool.TaskHandler(On_job_completed), job);
            return;
        }
        // Runs on the UI thread after the marshalling above, and switches the dialog into its busy
        // state.
        Mutex_busy_buttons(true);
    }

    private void On_workers_idle()
    {
        if (InvokeRequired)
        {
            BeginInvoke(new WorkerPool.IdleHandler(On_workers_idle));
            return;
        }
        // The idle event returns the controls to their normal state.
        Mutex_busy_buttons(false);
    }

    private void Start_activation(string key)
    {
        var check = new ActivationCheck(ActivationCheck.ActivationMode.Remote, key);
        ((DownloadJob)check).a += new DownloadJob.ItemEventHandler(On_activation_finished);
        Workers.g(check);
        Print_status(BusyText);
    }

    private void On_activation_finished(DownloadJob job)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new DownloadJob.ItemEventHandler(On_activation_finished), job);
            return;
        }
        // Only a job whose stage is Aborted goes on to have its response applied; any other stage
        // is reported as a job error.
        if (job.Stage != UploadStage.Aborted)
        {
            Show_job_error(job);
            return;
        }
        Determine_underlying_problem((job as ActivationCheck).ApplyResponse());
    }

    // Trying to guess the main reasons for the failure...
    private void Determine_underlying_problem(ActivationResult result)
    {
        // The default enum value means success: the message is shown, and the dialog closes with
        // OK.
        if (result == default(ActivationResult))
        {
            Print_status(ActivatedText);
            MessageBox.Show(ActivatedText, UiText.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            DialogResult = DialogResult.OK;
            Close();
            return;
        }

        string message = get_body_registration_text(result);

        Print_status(message);

        bool flag1 = ActivationResult.e == result;
        bool flag2 = ActivationResult.h == result;

        // Only results e and h get Yes/No buttons; Yes then opens the help topic that matches the
        // result.
        var buttons = (flag1 || flag2) ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
        var answer = MessageBox.Show(message, UiText.Title, buttons, MessageBoxIcon.Exclamation);

        if (DialogResult.Yes == answer && flag1) { HelpLauncher.ShowHelpTopic(UiText.ar); }

        if (DialogResult.Yes == answer && flag2) { HelpLauncher.ShowHelpTopic(UiText.at); }
    }

    private void Start_ping()
    {
        var check = new ActivationCheck(ActivationCheck.ActivationMode.Ping, null);
        ((DownloadJob)check).a += new DownloadJob.ItemEventHandler(On_ping_finished);
        Workers.g(check);
        Print_status(BusyText);
    }

    private void On_ping_finished(DownloadJob job)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new DownloadJob.ItemEventHandler(On_ping_finished), job);
            return;
        }
        if (job.Stage != UploadStage.Aborted)
        {
            Show_job_error(job);
            return;
        }
        Print_status(PingOkText);
        MessageBox.Show(PingOkText, UiText.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        DialogResult = DialogResult.OK;
        Close();
    }

    private void Show_install_id()
    {
        // Fills a text box with the installation id, so it can be read or copied.
        textBox8.Text = ActivationCheck.InstallId;
    }

    private void Wire_events()
    {
        purchaseLink.LinkClicked += (s, e) => HelpLauncher.ShowHelpTopic(UiText.BuildLinkMessage(StringTable.a(31208)));
        pictureBox1.MouseDoubleClick += Mutex_panel_doubleclick;
        keyTextBox.TextChanged += Test_textBox_AccessKey;
        keyTextBox.KeyPress += Enter_Escape_textBox_AccessKey;
        buttonregistersubmit.Click += async_Submit;
        buttonregistercancel.Click += Cancel_click;
    }

    // Already activated: show the result and offer the connection test instead of the key entry...
    private void Apply_activated_layout()
    {
        // When the licence is not yet valid, the key-entry layout from the designer is kept.
        if (!ActivationCheck.IsValid) { return; }

        // The success label takes the key caption's place, and the ping link sits 2 pixels to its
        // right on the same row.
        SuccessLabel.Left = KeyCaption.Left;
        SuccessLabel.Top = KeyCaption.Top;
        SuccessLabel.Visible = true;
        pingLink.Left = SuccessLabel.Left + SuccessLabel.Width + 2;
        pingLink.Top = SuccessLabel.Top;
        pingLink.Visible = true;
        pingLink.Click += Ping_click;
        purchaseLink.Visible = false;
        buttonregistersubmit.Visible = false;
        buttonregistercancel.Text = StringTable.a(32435);
        buttonregistercancel.Image = (System.Drawing.Image)glacier_ui.Properties.Resources.Image074;
        KeyCaption.Visible = false;
        keyTextBox.Visible = false;
        // Keeps the throbber 10 pixels left of the cancel button, which is now the only visible
        // button.
        throbberPictureBox.Left = buttonregistercancel.Left - throbberPictureBox.Width - 10;
    }

    private static string get_body_registration_text(ActivationResult result)
    {
        switch (result)
        {
            case ActivationResult.b: return StringTable.a(32437);
            case ActivationResult.c: return StringTable.a(32483);
            case ActivationResult.d: return StringTable.a(32478);
            case ActivationResult.e: return StringTable.a(32275);
            case ActivationResult.i: return StringTable.a(32184);
            case ActivationResult.g: return string.Format(StringTable.a(32251), UiText.ProductName, UiText.Version);
            case ActivationResult.h: return StringTable.a(32107) + UiText.ProductName + StringTable.a(31909);
            // Worst case scenario...
            default: return StringTable.a(31780);
        }
    }

    // Error message for a major underlying problem, user can copy and paste or read from the status bar...
    private void Show_job_error(DownloadJob job)
    {
        // The text has two parts: the job's fz_ value with a resource text, then the product name,
        // the executable's file name and the version, so the user can quote it.
        string message = string.Format(StringTable.a(31775), job.fz_, glacier_ui.Properties.Resources.Text006);
        message += string.Format(StringTable.a(31847), UiText.ProductName, Path.GetFileName(Application.ExecutablePath), UiText.Version);
        Print_status(message);
        MessageBox.Show(message, UiText.Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    private void Print_status(string text)
    {
        // Line breaks become spaces so multi-line messages fit on the single-line status label;
        // null or empty text is passed through unchanged.
        toolStripStatusLabelPrint.Text = string.IsNullOrEmpty(text) ? text : text.Replace('\r', ' ').Replace('\n', ' ');
    }

    private void Mutex_busy_buttons(bool busy)
    {
        // The throbber is visible exactly while the text boxes and both buttons are disabled.
        throbberPictureBox.Visible = busy;
        textBox8.Enabled = !busy;
        keyTextBox.Enabled = !busy;
        buttonregistersubmit.Enabled = !busy;
        buttonregistercancel.Enabled = !busy;
    }

    private void Stop_workers_on_closing(object sender, FormClosingEventArgs e)
    {
        // This handler is only attached when the pool is created, so workers is not null here.
        workers.Stop();
    }

    private void Mutex_panel_doubleclick(object sender, MouseEventArgs e)
    {
        // Double-clicking the picture imports a result through a dialog; on OK it goes through the
        // same message handling as a server response.
        var dialog = new ImportDialog();
        if (DialogResult.OK == dialog.ShowDialog())
        {
            Determine_underlying_problem(dialog.Result);
        }
    }

    private void Test_textBox_AccessKey(object sender, EventArgs e)
    {
        var access_key_string = keyTextBox.Text;

        var test = !string.IsNullOrEmpty(access_key_string);

        // Submit is enabled only for a 24-character key with the expected prefix, so typing a 23rd
        // or 25th character leaves it disabled.
        test &= access_key_string.Length == 24;
        test = test & access_key_string.StartsWith(StringTable.a(31206));

        buttonregistersubmit.Enabled = test;
    }

    private void Enter_Escape_textBox_AccessKey(object sender, KeyPressEventArgs e)
    {
        // Character 13 is Enter and submits; character 27 is Escape and cancels, both through the
        // buttons' click handlers.
        if (e.KeyChar == (char)13)
        {
            buttonregistersubmit.PerformClick();
            return;
        }
        if (e.KeyChar == (char)27)
        {
            buttonregistercancel.PerformClick();
        }
    }

    private void async_Submit(object sender, EventArgs e)
    {
        // Queues the activation and returns at once; the outcome arrives through
        // On_activation_finished.
        Start_activation(keyTextBox.Text);
    }

    private void Cancel_click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void Ping_click(object sender, EventArgs e)
    {
        Start_ping();
    }
}
