/*
 * Shows a dialog where the user enters a key and starts an activation. If AppState.gq_ is already
 * set, the dialog offers a manage request instead. Each request builds an AppState task,
 * subscribes its completion handler and enqueues it on a Display queue that is created on first
 * use. The queue's start and idle events switch the busy state on and off. Completion handlers run
 * on the UI thread and either close the form with DialogResult.OK or show an error in a message
 * box and the status strip. Closing the form cancels all queued work.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class ActivationForm : SettingsForm
{
    /// <summary>
    /// Stays null until the first request reaches TaskQueue.
    /// </summary>
    private Display taskQueue;

    private static readonly string busyMessage;

    private static readonly string activatedMessage;

    private static readonly string actionDoneMessage;

    private IContainer components;

    private PictureBox iconPicture;

    private Label descriptionLabel;

    private ActionHost contactLink;

    private Label titleLabel;

    private Button activateButton;

    private Button closeButton;

    private TextBox keyTextBox;

    public Label KeyLabel;

    private TextBox machineIdTextBox;

    public Label MachineIdLabel;

    private DividerLine divider;

    private StatusStrip statusStrip;

    private ToolStripStatusLabel statusLabel;

    private PictureBox busyPicture;

    public Label ValidationLabel;

    private ActionHost manageLink;

    private ActionHost profileLink;

    /// <summary>
    /// Loads the three shared status messages once for all instances.
    /// </summary>
    static ActivationForm()
    {
        ActivationForm.busyMessage = StringTable2.a(27154);
        ActivationForm.activatedMessage = StringTable2.a(27248);
        ActivationForm.actionDoneMessage = StringTable2.a(27169);
    }

    private Display TaskQueue
    {
        get
        {
            // Creating the queue and hooking its events in one place means the FormClosing handler
            // is attached only when there is a queue to cancel.
            if (this.taskQueue == null)
            {
                this.taskQueue = new Display(1);
                base.FormClosing += new FormClosingEventHandler(this.HandleFormClosing);
                this.taskQueue.QueuedCount += new Display.TaskHandler(this.OnTaskStarted);
                this.taskQueue.IsAccepting += new Display.IdleHandler(this.OnQueueIdle);
            }
            return this.taskQueue;
        }
    }

    /// <summary>
    /// The base is given the form's default size. InitializeComponent must run first because every
    /// later step touches the controls it creates, and ApplyActivatedState then moves some of those
    /// controls away from their designer layout.
    /// </summary>
    public ActivationForm() : base(new Size(615, 285))
    {
        this.InitializeComponent();
        base.RestoreSizeAndPosition();
        this.LoadMachineId();
        this.WireEvents();
        this.ApplyActivatedState();
    }

    /// <summary>
    /// Queue events may arrive off the UI thread, so the handler posts itself again with
    /// BeginInvoke and returns; only the UI-thread pass changes controls.
    /// </summary>
    private void OnTaskStarted(AppInfo task)
    {
        if (base.InvokeRequired)
        {
            base.BeginInvoke(new Display.TaskHandler(this.OnTaskStarted), new object[]
            {
                task
            });
            return;
        }
        this.SetBusy(true);
    }

    private void OnQueueIdle()
    {
        if (base.InvokeRequired)
        {
            base.BeginInvoke(new Display.IdleHandler(this.OnQueueIdle));
            return;
        }
        this.SetBusy(false);
    }

    /// <summary>
    /// Kind 1 carries the typed key. The completion handler is subscribed before the task is
    /// enqueued, so no completion can be raised before the form listens.
    /// </summary>
    private void StartActivation(string key)
    {
        AppState state = new AppState(1, key);
        state.ConfigFilePath += new AppInfo.ItemEventHandler(this.OnActivationCompleted);
        this.SetStatus(ActivationForm.busyMessage);
        this.TaskQueue.Enqueue(state);
    }

    private void OnActivationCompleted(AppInfo task)
    {
        if (base.InvokeRequired)
        {
            base.BeginInvoke(new AppInfo.ItemEventHandler(this.OnActivationCompleted), new object[]
            {
                task
            });
            return;
        }
        // A ConfigFilePath value of 7 counts as a finished task whose result code is read through
        // c(); any other value goes to the generic error path.
        if (7 == task.ConfigFilePath)
        {
            this.ShowActivationResult((task as AppState).c());
            return;
        }
        this.ShowTaskError(task);
    }

    /// <summary>
    /// Both the queue result and the profile dialog report through this method. Code 0 shows a
    /// confirmation box and closes the form with DialogResult.OK.
    /// </summary>
    private void ShowActivationResult(int code)
    {
        if (code == 0)
        {
            this.SetStatus(ActivationForm.activatedMessage);
            MessageBox.Show(ActivationForm.activatedMessage, ReportStrings.DebugInfo, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            base.DialogResult = DialogResult.OK;
            base.Close();
            return;
        }
        string text = ActivationForm.GetResultMessage(code);
        this.SetStatus(text);
        // Only codes 7 and 4 ask Yes/No, and Yes opens the matching help file; for example, code 4
        // opens ReportStrings.Signature, while code 2 shows only an OK box.
        bool flag = 7 == code;
        bool flag2 = 4 == code;
        MessageBoxButtons buttons = (!flag && !flag2) ? MessageBoxButtons.OK : MessageBoxButtons.YesNo;
        DialogResult dialogResult = MessageBox.Show(text, ReportStrings.DebugInfo, buttons, MessageBoxIcon.Exclamation);
        if (DialogResult.Yes != dialogResult)
        {
            return;
        }
        if (flag)
        {
            HelpLauncher.ShowHelpFile(ReportStrings.Greeting);
        }
        else if (flag2)
        {
            HelpLauncher.ShowHelpFile(ReportStrings.Signature);
        }
    }

    /// <summary>
    /// Kind 2 carries no key; this request can only start from the manage link, which
    /// ApplyActivatedState wires.
    /// </summary>
    private void StartManageRequest()
    {
        AppState state = new AppState(2, null);
        state.ConfigFilePath += new AppInfo.ItemEventHandler(this.OnManageCompleted);
        this.SetStatus(ActivationForm.busyMessage);
        this.TaskQueue.Enqueue(state);
    }

    private void OnManageCompleted(AppInfo task)
    {
        if (base.InvokeRequired)
        {
            base.BeginInvoke(new AppInfo.ItemEventHandler(this.OnManageCompleted), new object[]
            {
                task
            });
            return;
        }
        // Uses the same completion rule as activation, where 7 means finished. There is no result
        // code to check, so finishing alone counts as success.
        int num = 7;
        int i = task.ConfigFilePath;
        if (i != num)
        {
            this.ShowTaskError(task);
            return;
        }
        this.SetStatus(ActivationForm.actionDoneMessage);
        MessageBox.Show(ActivationForm.actionDoneMessage, ReportStrings.DebugInfo, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        base.DialogResult = DialogResult.OK;
        base.Close();
    }

    private void LoadMachineId()
    {
        // Fills the read-only machine id box from AppState.gn_.
        this.machineIdTextBox.Text = AppState.gn_;
    }

    private void WireEvents()
    {
        this.contactLink.LinkClicked += new LinkLabelLinkClickedEventHandler(ActivationForm.OnContactLinkClicked);
        this.activateButton.Click += new EventHandler(this.OnActivateClick);
        this.closeButton.Click += new EventHandler(this.OnCloseClick);
        this.profileLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnProfileLinkClicked);
        this.keyTextBox.KeyPress += new KeyPressEventHandler(this.OnKeyTextKeyPress);
        this.keyTextBox.TextChanged += new EventHandler(this.OnKeyTextChanged);
    }

    /// <summary>
    /// When gq_ is set, key entry is hidden and the validation label takes the key label's place.
    /// With the designer sizes, ValidationLabel moves to Left 16 and the manage link lands at 16 +
    /// 255 + 2 = 273.
    /// </summary>
    private void ApplyActivatedState()
    {
        if (AppState.gq_)
        {
            this.profileLink.Visible = false;
            this.contactLink.Visible = false;
            this.activateButton.Visible = false;
            this.keyTextBox.Visible = false;
            this.closeButton.Text = StringTable2.a(20776);
            this.closeButton.Image = glacier_ui.Properties.Resources.ImageCf;
            this.KeyLabel.Visible = false;
            this.ValidationLabel.Left = this.KeyLabel.Left;
            this.ValidationLabel.Visible = true;
            this.ValidationLabel.Top = this.KeyLabel.Top;
            this.manageLink.Visible = true;
            // The manage link's Click handler is attached only here, so in the other state the
            // link stays hidden and unwired.
            this.manageLink.Click += new EventHandler(this.OnManageLinkClick);
            this.manageLink.Left = this.ValidationLabel.Left + this.ValidationLabel.Width + 2;
            this.manageLink.Top = this.ValidationLabel.Top;
            // With the close button at 493 and a picture width of 25, the busy picture moves to
            // 493 - 25 - 10 = 458.
            this.busyPicture.Left = this.closeButton.Left - this.busyPicture.Width - 10;
        }
    }

    /// <summary>
    /// The caller handles code 0 before this point; code 5 and any unlisted code fall through to
    /// the default message.
    /// </summary>
    private static string GetResultMessage(int code)
    {
        switch (code)
        {
            case 1:
                return StringTable2.a(20782);
            case 2:
                return StringTable2.a(20856);
            case 3:
                return StringTable2.a(20867);
            case 4:
                return StringTable2.a(20936);
            case 6:
                return string.Format(StringTable2.a(28256), ReportStrings.ProductName, ReportStrings.UserName);
            case 7:
                return StringTable2.a(28400) + ReportStrings.ProductName + StringTable2.a(28478);
            case 8:
                return StringTable2.a(28193);
            default:
                return StringTable2.a(28605);
        }
    }

    /// <summary>
    /// Combines the task's own Message with a resource text, then appends the product name, the
    /// executable's file name and the user name.
    /// </summary>
    private void ShowTaskError(AppInfo task)
    {
        string text = string.Format(StringTable2.a(28612), task.Message, glacier_ui.Properties.Resources.TextBy);
        text += string.Format(StringTable2.a(28668), new object[]
        {
            ReportStrings.ProductName,
            Path.GetFileName(Application.ExecutablePath),
            ReportStrings.UserName
        });
        this.SetStatus(text);
        MessageBox.Show(text, ReportStrings.DebugInfo, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    private void SetStatus(string text)
    {
        // The status label shows one line, so CR and LF become spaces; null or empty text is
        // assigned unchanged.
        this.statusLabel.Text = (string.IsNullOrEmpty(text) ? text : text.Replace('\r', ' ').Replace('\n', ' '));
    }

    /// <summary>
    /// While busy, the busy picture is shown and the key box, machine id box and both buttons are
    /// disabled. As a result, neither the activate button nor Enter in the key box can start
    /// another task until the queue reports idle.
    /// </summary>
    private void SetBusy(bool busy)
    {
        this.busyPicture.Visible = busy;
        this.activateButton.Enabled = !busy;
        this.closeButton.Enabled = !busy;
        this.keyTextBox.Enabled = !busy;
        this.machineIdTextBox.Enabled = !busy;
    }

    /// <summary>
    /// Disposes the designer's component container along with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.iconPicture = new PictureBox();
        this.descriptionLabel = new Label();
        this.contactLink = new ActionHost();
        this.titleLabel = new Label();
        this.activateButton = new Button();
        this.closeButton = new Button();
        this.keyTextBox = new TextBox();
        this.KeyLabel = new Label();
        this.machineIdTextBox = new TextBox();
        this.MachineIdLabel = new Label();
        this.divider = new DividerLine();
        this.statusStrip = new StatusStrip();
        this.statusLabel = new ToolStripStatusLabel();
        this.busyPicture = new PictureBox();
        this.ValidationLabel = new Label();
        this.manageLink = new ActionHost();
        this.profileLink = new ActionHost();
        ((System.ComponentModel.ISupportInitialize)this.iconPicture).BeginInit();
        this.statusStrip.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.busyPicture).BeginInit();
        base.SuspendLayout();
        this.iconPicture.Image = glacier_ui.Properties.Resources.ImageE;
        this.iconPicture.Location = new Point(16, 15);
        this.iconPicture.Margin = new Padding(4);
        this.iconPicture.Name = StringTable2.a(21996);
        this.iconPicture.Size = new Size(48, 48);
        this.iconPicture.SizeMode = PictureBoxSizeMode.AutoSize;
        this.iconPicture.TabIndex = 0;
        this.iconPicture.TabStop = false;
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new Point(79, 47);
        this.descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = StringTable2.a(21016);
        this.descriptionLabel.Size = new Size(514, 16);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = StringTable2.a(27822);
        this.contactLink.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
        this.contactLink.AutoSize = true;
        this.contactLink.Location = new Point(12, 209);
        this.contactLink.Name = StringTable2.a(27927);
        this.contactLink.RightToLeft = RightToLeft.No;
        this.contactLink.Size = new Size(202, 16);
        this.contactLink.TabIndex = 3;
        this.contactLink.TabStop = true;
        this.contactLink.Text = StringTable2.a(28040);
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new Font(StringTable2.a(21969), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
        this.titleLabel.Location = new Point(79, 15);
        this.titleLabel.Margin = new Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable2.a(21146);
        this.titleLabel.Size = new Size(161, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable2.a(28120);
        this.activateButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        this.activateButton.Enabled = false;
        this.activateButton.Image = glacier_ui.Properties.Resources.ImageCf;
        this.activateButton.Location = new Point(385, 189);
        this.activateButton.Margin = new Padding(4);
        this.activateButton.Name = StringTable2.a(20534);
        this.activateButton.Size = new Size(100, 36);
        this.activateButton.TabIndex = 1;
        this.activateButton.Text = StringTable2.a(20516);
        this.activateButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.activateButton.UseVisualStyleBackColor = true;
        this.closeButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        this.closeButton.Image = glacier_ui.Properties.Resources.ImageS;
        this.closeButton.Location = new Point(493, 189);
        this.closeButton.Margin = new Padding(4);
        this.closeButton.Name = StringTable2.a(21846);
        this.closeButton.Size = new Size(100, 36);
        this.closeButton.TabIndex = 2;
        this.closeButton.Text = StringTable2.a(21199);
        this.closeButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.closeButton.UseVisualStyleBackColor = true;
        this.keyTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        this.keyTextBox.Location = new Point(119, 149);
        this.keyTextBox.Margin = new Padding(4);
        this.keyTextBox.Name = StringTable2.a(20573);
        this.keyTextBox.Size = new Size(475, 22);
        this.keyTextBox.TabIndex = 0;
        this.KeyLabel.AutoSize = true;
        this.KeyLabel.Location = new Point(16, 152);
        this.KeyLabel.Margin = new Padding(4, 0, 4, 0);
        this.KeyLabel.Name = StringTable2.a(20559);
        this.KeyLabel.Size = new Size(95, 16);
        this.KeyLabel.TabIndex = 15;
        this.KeyLabel.Text = StringTable2.a(28159);
        this.machineIdTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        this.machineIdTextBox.Location = new Point(119, 102);
        this.machineIdTextBox.Margin = new Padding(4);
        this.machineIdTextBox.Name = StringTable2.a(28075);
        this.machineIdTextBox.ReadOnly = true;
        this.machineIdTextBox.Size = new Size(478, 22);
        this.machineIdTextBox.TabIndex = 4;
        this.MachineIdLabel.AutoSize = true;
        this.MachineIdLabel.Location = new Point(16, 105);
        this.MachineIdLabel.Margin = new Padding(4, 0, 4, 0);
        this.MachineIdLabel.Name = StringTable2.a(21192);
        this.MachineIdLabel.Size = new Size(86, 16);
        this.MachineIdLabel.TabIndex = 22;
        this.MachineIdLabel.Text = StringTable2.a(27988);
        this.divider.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        this.divider.Location = new Point(16, 81);
        this.divider.Name = StringTable2.a(20487);
        this.divider.Size = new Size(578, 2);
        this.divider.TabIndex = 36;
        this.divider.TabStop = false;
        this.statusStrip.Items.AddRange(new ToolStripItem[]
        {
            this.statusLabel
        });
        this.statusStrip.Location = new Point(0, 234);
        this.statusStrip.Name = StringTable2.a(27825);
        this.statusStrip.Size = new Size(607, 22);
        this.statusStrip.TabIndex = 42;
        this.statusStrip.Text = StringTable2.a(27825);
        this.statusLabel.Name = StringTable2.a(27680);
        this.statusLabel.Size = new Size(592, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
        this.busyPicture.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        this.busyPicture.Image = glacier_ui.Properties.Resources.ImageDr;
        this.busyPicture.Location = new Point(353, 194);
        this.busyPicture.Name = StringTable2.a(27734);
        this.busyPicture.Size = new Size(25, 25);
        this.busyPicture.TabIndex = 43;
        this.busyPicture.TabStop = false;
        this.busyPicture.Visible = false;
        this.ValidationLabel.AutoSize = true;
        this.ValidationLabel.ForeColor = Color.FromArgb(0, 192, 0);
        this.ValidationLabel.Location = new Point(16, 175);
        this.ValidationLabel.Margin = new Padding(4, 0, 4, 0);
        this.ValidationLabel.Name = StringTable2.a(27726);
        this.ValidationLabel.Size = new Size(255, 16);
        this.ValidationLabel.TabIndex = 44;
        this.ValidationLabel.Text = StringTable2.a(27764);
        this.ValidationLabel.Visible = false;
        this.manageLink.AutoSize = true;
        this.manageLink.Location = new Point(273, 175);
        this.manageLink.Name = StringTable2.a(27790);
        this.manageLink.RightToLeft = RightToLeft.No;
        this.manageLink.Size = new Size(320, 16);
        this.manageLink.TabIndex = 45;
        this.manageLink.TabStop = true;
        this.manageLink.Text = StringTable2.a(27969);
        this.manageLink.Visible = false;
        this.profileLink.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
        this.profileLink.AutoSize = true;
        this.profileLink.Location = new Point(244, 209);
        this.profileLink.Name = StringTable2.a(27962);
        this.profileLink.RightToLeft = RightToLeft.No;
        this.profileLink.Size = new Size(103, 16);
        this.profileLink.TabIndex = 46;
        this.profileLink.TabStop = true;
        this.profileLink.Text = StringTable2.a(27937);
        base.AutoScaleDimensions = new SizeF(8f, 16f);
        this.Font = new Font(StringTable2.a(21969), 9.75f);
        this.Margin = new Padding(4);
        this.Name = StringTable2.a(28111);
        base.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable2.a(28120);
        base.AutoScaleMode = AutoScaleMode.Font;
        base.ClientSize = new Size(607, 256);
        base.Controls.Add(this.profileLink);
        base.Controls.Add(this.manageLink);
        base.Controls.Add(this.ValidationLabel);
        base.Controls.Add(this.busyPicture);
        base.Controls.Add(this.statusStrip);
        base.Controls.Add(this.divider);
        base.Controls.Add(this.machineIdTextBox);
        base.Controls.Add(this.MachineIdLabel);
        base.Controls.Add(this.activateButton);
        base.Controls.Add(this.closeButton);
        base.Controls.Add(this.keyTextBox);
        base.Controls.Add(this.KeyLabel);
        base.Controls.Add(this.titleLabel);
        base.Controls.Add(this.contactLink);
        base.Controls.Add(this.descriptionLabel);
        base.Controls.Add(this.iconPicture);
        ((System.ComponentModel.ISupportInitialize)this.iconPicture).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this.busyPicture).EndInit();
        base.ResumeLayout(false);
        base.PerformLayout();
    }

    private void HandleFormClosing(object sender, FormClosingEventArgs e)
    {
        // This handler is subscribed only when the queue is created, so taskQueue is non-null
        // here. Queued tasks are cancelled when the form closes.
        this.taskQueue.CancelAll();
    }

    private static void OnContactLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        HelpLauncher.ShowHelpFile(ReportStrings.Mailto(StringTable2.a(28143)));
    }

    /// <summary>
    /// A result code from the profile dialog goes through the same reporting path as an activation
    /// result, but only when the dialog returns OK.
    /// </summary>
    private void OnProfileLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        ProfileDialog dialog = new ProfileDialog();
        if (DialogResult.OK == dialog.ShowDialog())
        {
            this.ShowActivationResult(dialog.resultCode);
        }
    }

    /// <summary>
    /// The activate button is enabled only for non-empty text of exactly 24 characters that starts
    /// with the expected prefix; a 23-character key, or one with another prefix, keeps it disabled.
    /// </summary>
    private void OnKeyTextChanged(object sender, EventArgs e)
    {
        string text = this.keyTextBox.Text;
        bool flag = !string.IsNullOrEmpty(text);
        flag &= (text.Length == 24);
        flag &= text.StartsWith(StringTable2.a(27164));
        this.activateButton.Enabled = flag;
    }

    private void OnKeyTextKeyPress(object sender, KeyPressEventArgs e)
    {
        char keyChar = e.KeyChar;
        // 13 is carriage return, so Enter triggers the activate button and Escape (0x1B) triggers
        // the close button, reusing their click handlers.
        int num = 13;
        if (keyChar == (char)num)
        {
            this.activateButton.PerformClick();
            return;
        }
        if (e.KeyChar == '\u001b')
        {
            this.closeButton.PerformClick();
        }
    }

    private void OnActivateClick(object sender, EventArgs e)
    {
        this.StartActivation(this.keyTextBox.Text);
    }

    private void OnCloseClick(object sender, EventArgs e)
    {
        // Cancel tells the caller that no request succeeded; only the success paths set
        // DialogResult.OK.
        base.DialogResult = DialogResult.Cancel;
        base.Close();
    }

    private void OnManageLinkClick(object sender, EventArgs e)
    {
        this.StartManageRequest();
    }
}
