using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ionic.Zip;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using System.IO;

/// <summary>
/// The Registration Key (Regkey) activation window.
/// </summary>
public class ActivationForm : PersistentForm
{
    /// <summary>
    /// Activation class instance.
    /// </summary>
    private ActivationClient client;

    /// <summary>
    /// Gets the Activation class instance.
    /// </summary>
    private ActivationClient Client
    {
        // Created on first use, so a form that never sends a request never creates a client. The
        // closing handler is attached only here, which is why OnClosingStopClient can call
        // client.Stop() without a null check.
        get
        {
            if(client == null)
            {
                client = new ActivationClient(1);
                FormClosing += OnClosingStopClient;
                // These subscriptions sit inside the null branch, so each handler is attached
                // exactly once however often Client is read.
                client.ConnectionOpened += OnClientConnectionOpened;
                client.Completed += OnClientCompleted;
            }
            return client;
        }
    }

    /// <summary>
    /// Status text shown while a request is being sent to the server.
    /// </summary>
    private static readonly string sendingText;

    /// <summary>
    /// Message text shown upon successful activation.
    /// </summary>
    private static readonly string activatedText;

    /// <summary>
    /// Message text shown upon successful validation.
    /// </summary>
    private static readonly string validatedText;

    /// <summary>
    /// Initializes a new instance of the ActivationForm class.
    /// </summary>
    public ActivationForm()
        : base(new Size(615, 285))
    {
        // Initialize the form.
        InitializeComponent();
        // InitializeComponent must run first, because each later step reads or changes the
        // controls it creates.
        RestoreSizeAndPosition();
        InitializeConstants();
        AttachEventHandlers();
        InitializeVisibility();
    }

    /// <summary>
    /// Marks the window as busy once the client has opened its connection.
    /// </summary>
    /// <param name="task">The request task.</param>
    private void OnClientConnectionOpened(RequestTask task)
    {
        // Client events may arrive off the UI thread, so the call is re-posted to the UI thread
        // before any control is touched.
        if (InvokeRequired)
        {
            BeginInvoke(new ActivationClient.ConnectionOpenedHandler(OnClientConnectionOpened), task);
        }
        else
        {
            SetBusy(true);
        }
    }

    /// <summary>
    /// Marks the window as idle once the client has completed.
    /// </summary>
    private void OnClientCompleted()
    {
        if (InvokeRequired)
        {
            BeginInvoke(new ActivationClient.CompletedHandler(OnClientCompleted));
        }
        else
        {
            SetBusy(false);
        }
    }

    /// <summary>
    /// Initializes a server activation request.
    /// </summary>
    /// <param name="regkey">The registration key.</param>
    private void SendActivation(string regkey)
    {
        // Create a new registration key request.
        ActivationResponse request = new ActivationResponse(RegKeyRequestType.Activation, regkey);
        request.Completed += OnActivationReply;
        Client.Send(request);
        SetStatus(sendingText);
    }

    /// <summary>
    /// Processes reply to registration key request from server.
    /// </summary>
    /// <param name="task">The completed request.</param>
    private void OnActivationReply(RequestTask task)
    {
        // The return matters: without it, the body would also run on the calling thread as well as
        // on the UI thread.
        if (InvokeRequired)
        {
            BeginInvoke(new RequestTask.TaskEventHandler(OnActivationReply), task);
            return;
        }

        // Request completed?
        if (7 == task.Status)
        {
            // Handle the activation result.
            ProcessActivationResult(((ActivationResponse)task).GetResult());
        }
        else
        {
            // Handle failed request.
            ShowRequestError(task);
        }
    }

    /// <summary>
    /// Closes the window with OK upon successful activation, otherwise reports the error.
    /// </summary>
    /// <param name="result">The result code of the activation.</param>
    private void ProcessActivationResult(int result)
    {
        // Only result 0 counts as success. The form closes with OK so the caller knows activation
        // went through.
        if (0 == result)
        {
            SetStatus(activatedText);
            MessageBox.Show(activatedText, MessageTexts.ChannelSuffix, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            DialogResult = DialogResult.OK;
            Close();
            return;
        }

        string text = GetErrorMessage(result);
        SetStatus(text);
        // Here 4 and 7 are activation result codes, separate from task status 7. Only these two
        // results offer Yes/No, and Yes opens a help topic.
        bool expired = 4 == result;
        bool unknown = 7 == result;
        MessageBoxButtons buttons = expired || unknown ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
        DialogResult answer = MessageBox.Show(text, MessageTexts.ChannelSuffix, buttons, MessageBoxIcon.Exclamation);
        if (DialogResult.Yes == answer && expired)
        {
            HelpLauncher.ShowHelpTopic(MessageTexts.StartupMessage);
        }

        if (DialogResult.Yes == answer && unknown)
        {
            HelpLauncher.ShowHelpTopic(MessageTexts.ShutdownMessage);
        }
    }

    /// <summary>
    /// Sends a registration key validation request to the server.
    /// </summary>
    private void SendValidation()
    {
        // Create a new registration key request.
        ActivationResponse request = new ActivationResponse(RegKeyRequestType.Validation, null);
        // A validation request carries no key (null) and is sent only from the bind link, which
        // exists on registered systems.
        request.Completed += OnValidationReply;
        Client.Send(request);
        SetStatus(sendingText);
    }

    /// <summary>
    /// Handles response to Regkey validation request from server.
    /// </summary>
    /// <param name="task">The completed request.</param>
    private void OnValidationReply(RequestTask task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new RequestTask.TaskEventHandler(OnValidationReply), task);
            return;
        }

        // Validation success depends only on the task status; no result code is read.
        if (7 == task.Status)
        {
            SetStatus(validatedText);
            MessageBox.Show(validatedText, MessageTexts.ChannelSuffix, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            DialogResult = DialogResult.OK;
            Close();
        }
        else
        {
            ShowRequestError(task);
        }
    }

    /// <summary>
    /// Initializes window constants.
    /// </summary>
    private void InitializeConstants()
    {
        // System serial number.
        machineIdText.Text = ActivationResponse.MachineId;
    }

    /// <summary>
    /// Attaches event handlers.
    /// </summary>
    private void AttachEventHandlers()
    {
        productLink.LinkClicked += OnProductLinkClicked;
        laterLink.LinkClicked += OnLaterLinkClicked;
        regkeyText.TextChanged += OnRegkeyTextChanged;
        regkeyText.KeyPress += OnRegkeyKeyPress;
        registerButton.Click += OnRegisterClick;
        buyButton.Click += OnBuyClick;
    }

    /// <summary>
    /// Initializes custom control visibility.
    /// </summary>
    private void InitializeVisibility()
    {
        // Registered systems only.
        if (!ActivationResponse.IsRegistered)
        {
            return;
        }

        // Registered systems get a different layout: key entry is hidden, and the success label
        // takes the place of the machine id label.
        laterLink.Visible = false;
        successLabel.Left = machineIdLabel.Left;
        successLabel.Top = machineIdLabel.Top;
        successLabel.Visible = true;
        // With the designer values, 16 + 255 + 2 = 273, which matches bindLink's designed X
        // position.
        bindLink.Left = successLabel.Left + successLabel.Width + 2;
        bindLink.Top = successLabel.Top;
        bindLink.Visible = true;
        // The click handler is attached only for registered systems, so validation can never start
        // otherwise.
        bindLink.Click += OnBindLinkClick;

        productLink.Visible = false;
        registerButton.Visible = false;
        // On registered systems the buy button stays as the only exit, because OnBuyClick closes
        // with Cancel.
        buyButton.Text = StringTable.Get(5023);
        buyButton.Image = glacier_ui.Properties.Resources.Image72;
        machineIdLabel.Visible = false;
        regkeyText.Visible = false;

        // The register button is hidden here, so the busy icon moves next to the buy button. With
        // the designer values this is 493 - 25 - 10 = 458.
        busyPicture.Left = buyButton.Left - busyPicture.Width - 10;
    }

    /// <summary>
    /// Gets the default error message given a registration key request error type.
    /// </summary>
    /// <param name="code">The registration key request error type.</param>
    /// <returns>The default error message.</returns>
    private static string GetErrorMessage(int code)
    {
        switch (code)
        {
            case 1:
                return StringTable.Get(26336);
            case 2:
                return StringTable.Get(26302);
            case 3:
                return "您的系统与所购的软件产品是不相匹配的，无法继续运行。请退出并联系软件提供方获得能在您系统上运行的版本。";
            case 4:
                return StringTable.Get(26382);
            case 8:
                return StringTable.Get(26597);
            case 6:
                return string.Format("客户端与服务器时间差异超过60秒。请调整本地时间并接入互联网后重新自动校验。如果仍然不行请联系{0}支持团队。下载最新版本：{1}", MessageTexts.edition, MessageTexts.DisplayMode);
            case 7:
                return StringTable.Get(25654) + MessageTexts.edition + StringTable.Get(25840);
            // Any code not listed, including 0 and 5, falls back to the connection failure text.
            default:
                return "无法连接到服务器进行自动校验。";
        }
    }

    /// <summary>
    /// Displays an error report for a failed request.
    /// </summary>
    /// <param name="task">The specified registration key request.</param>
    private void ShowRequestError(RequestTask task)
    {
        string text = string.Format("发生错误：{0}{1}", task.RequestTarget, glacier_ui.Properties.Resources.Text6);
        text += string.Format(StringTable.Get(25906), MessageTexts.edition, Path.GetFileName(Application.ExecutablePath), MessageTexts.DisplayMode);
        SetStatus(text);
        MessageBox.Show(text, MessageTexts.ChannelSuffix, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// Sets the text of the status bar.
    /// </summary>
    /// <param name="text">The new text for the status bar.</param>
    private void SetStatus(string text)
    {
        // The status strip shows a single line, so line breaks become spaces. Null or empty text
        // is set unchanged.
        statusText.Text = string.IsNullOrEmpty(text) ? text : text.Replace('\r', ' ').Replace('\n', ' ');
    }

    /// <summary>
    /// Changes the current operational status.
    /// </summary>
    /// <param name="busy">If set to <c>true</c>, set the current operational status to busy.</param>
    private void SetBusy(bool busy)
    {
        // Inputs stay disabled from connection open until completion, so a second request cannot
        // be started while one is running.
        busyPicture.Visible = busy;
        buyButton.Enabled = !busy;
        machineIdText.Enabled = !busy;
        registerButton.Enabled = !busy;
        regkeyText.Enabled = !busy;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">
    /// true if managed resources should be disposed; otherwise, false.
    /// </param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.logoPicture = new System.Windows.Forms.PictureBox();
        this.introLabel = new System.Windows.Forms.Label();
        this.productLink = new HoverLinkLabel();
        this.titleLabel = new System.Windows.Forms.Label();
        this.registerButton = new System.Windows.Forms.Button();
        this.buyButton = new System.Windows.Forms.Button();
        this.regkeyText = new System.Windows.Forms.TextBox();
        this.machineIdLabel = new System.Windows.Forms.Label();
        this.machineIdText = new System.Windows.Forms.TextBox();
        this.divider = new System.Windows.Forms.Label();
        this.separatorPanel = new BorderedControl();
        this.statusStrip = new System.Windows.Forms.StatusStrip();
        this.statusText = new System.Windows.Forms.ToolStripStatusLabel();
        this.busyPicture = new System.Windows.Forms.PictureBox();
        this.successLabel = new System.Windows.Forms.Label();
        this.bindLink = new HoverLinkLabel();
        this.laterLink = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).BeginInit();
        this.statusStrip.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.busyPicture)).BeginInit();
        this.SuspendLayout();
        // 
        // pictureBox1
        // 
        this.logoPicture.Image = glacier_ui.Properties.Resources.Image3;
        this.logoPicture.Location = new System.Drawing.Point(16, 15);
        this.logoPicture.Margin = new System.Windows.Forms.Padding(4);
        this.logoPicture.Name = "pictureBox1";
        this.logoPicture.Size = new System.Drawing.Size(48, 48);
        this.logoPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.logoPicture.TabIndex = 0;
        this.logoPicture.TabStop = false;
        // 
        // label1
        // 
        this.introLabel.AutoSize = true;
        this.introLabel.Location = new System.Drawing.Point(79, 47);
        this.introLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.introLabel.Name = "label1";
        this.introLabel.Size = new System.Drawing.Size(514, 16);
        this.introLabel.TabIndex = 4;
        this.introLabel.Text = "为保护您的数据数据安全，需要启用和保持对软件的注册使用。您可以在这里注册：";
        // 
        // label2
        // 
        this.productLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.productLink.AutoSize = true;
        this.productLink.Location = new System.Drawing.Point(12, 209);
        this.productLink.Name = "label2";
        this.productLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.productLink.Size = new System.Drawing.Size(202, 16);
        this.productLink.TabIndex = 3;
        this.productLink.TabStop = true;
        this.productLink.Text = "www.vendor.example/product";
        // 
        // glux
        // 
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.titleLabel.Location = new System.Drawing.Point(79, 15);
        this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.titleLabel.Name = "glux";
        this.titleLabel.Size = new System.Drawing.Size(161, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = "注册授权";
        // 
        // regBtn
        // 
        this.registerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.registerButton.Enabled = false;
        this.registerButton.Image = glacier_ui.Properties.Resources.Image72;
        this.registerButton.Location = new System.Drawing.Point(385, 189);
        this.registerButton.Margin = new System.Windows.Forms.Padding(4);
        this.registerButton.Name = "regBtn";
        this.registerButton.Size = new System.Drawing.Size(100, 36);
        this.registerButton.TabIndex = 1;
        this.registerButton.Text = "注 册(&R)";
        this.registerButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.registerButton.UseVisualStyleBackColor = true;
        // 
        // buyBtn
        // 
        this.buyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.buyButton.Image = glacier_ui.Properties.Resources.Image17;
        this.buyButton.Location = new System.Drawing.Point(493, 189);
        this.buyButton.Margin = new System.Windows.Forms.Padding(4);
        this.buyButton.Name = "buyBtn";
        this.buyButton.Size = new System.Drawing.Size(100, 36);
        this.buyButton.TabIndex = 2;
        this.buyButton.Text = "立即购买(&B)";
        this.buyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.buyButton.UseVisualStyleBackColor = true;
        // 
        // regkeyTxt
        // 
        this.regkeyText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.regkeyText.Location = new System.Drawing.Point(119, 149);
        this.regkeyText.Margin = new System.Windows.Forms.Padding(4);
        this.regkeyText.Name = "regkeyTxt";
        this.regkeyText.Size = new System.Drawing.Size(475, 22);
        this.regkeyText.TabIndex = 0;
        // 
        // label3
        // 
        this.machineIdLabel.AutoSize = true;
        this.machineIdLabel.Location = new System.Drawing.Point(16, 152);
        this.machineIdLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.machineIdLabel.Name = "label3";
        this.machineIdLabel.Size = new System.Drawing.Size(95, 16);
        this.machineIdLabel.TabIndex = 15;
        this.machineIdLabel.Text = "注册序列号：";
        // 
        // uidTxt
        // 
        this.machineIdText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.machineIdText.Location = new System.Drawing.Point(119, 102);
        this.machineIdText.Margin = new System.Windows.Forms.Padding(4);
        this.machineIdText.Name = "uidTxt";
        this.machineIdText.ReadOnly = true;
        this.machineIdText.Size = new System.Drawing.Size(478, 22);
        this.machineIdText.TabIndex = 4;
        // 
        // msgLb
        // 
        this.divider.AutoSize = true;
        this.divider.Location = new System.Drawing.Point(16, 105);
        this.divider.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.divider.Name = "msgLb";
        this.divider.Size = new System.Drawing.Size(86, 16);
        this.divider.TabIndex = 22;
        this.divider.Text = "系统序列号：";
        // 
        // separatorPanel
        // 
        this.separatorPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.separatorPanel.Location = new System.Drawing.Point(16, 81);
        this.separatorPanel.Name = "separatorPanel";
        this.separatorPanel.Size = new System.Drawing.Size(578, 2);
        this.separatorPanel.TabIndex = 36;
        this.separatorPanel.TabStop = false;
        // 
        // statusStrip1
        // 
        this.statusStrip.Location = new System.Drawing.Point(0, 234);
        this.statusStrip.Name = "statusStrip1";
        this.statusStrip.Size = new System.Drawing.Size(607, 22);
        this.statusStrip.TabIndex = 42;
        this.statusStrip.Text = "statusStrip1";
        this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusText});
        // 
        // statusTxt
        // 
        this.statusText.Name = "statusTxt";
        this.statusText.Size = new System.Drawing.Size(592, 17);
        this.statusText.Spring = true;
        this.statusText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // pictureBox2
        // 
        this.busyPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.busyPicture.Image = glacier_ui.Properties.Resources.Image110;
        this.busyPicture.Location = new System.Drawing.Point(353, 194);
        this.busyPicture.Name = "pictureBox2";
        this.busyPicture.Size = new System.Drawing.Size(25, 25);
        this.busyPicture.TabIndex = 43;
        this.busyPicture.TabStop = false;
        this.busyPicture.Visible = false;
        // 
        // successLb
        // 
        this.successLabel.AutoSize = true;
        this.successLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
        this.successLabel.Location = new System.Drawing.Point(16, 175);
        this.successLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.successLabel.Name = "successLb";
        this.successLabel.Size = new System.Drawing.Size(255, 16);
        this.successLabel.TabIndex = 44;
        this.successLabel.Text = "您的注册是有效的，感谢您对软件的支持！";
        this.successLabel.Visible = false;
        // 
        // bindLb
        // 
        this.bindLink.AutoSize = true;
        this.bindLink.Location = new System.Drawing.Point(273, 175);
        this.bindLink.Name = "bindLb";
        this.bindLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.bindLink.Size = new System.Drawing.Size(320, 16);
        this.bindLink.TabIndex = 45;
        this.bindLink.TabStop = true;
        this.bindLink.Text = "我已经是星河软件的客户，只是要修改手机与系统绑定？";
        this.bindLink.Visible = false;
        // 
        // laterLb
        // 
        this.laterLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.laterLink.AutoSize = true;
        this.laterLink.Location = new System.Drawing.Point(244, 209);
        this.laterLink.Name = "laterLb";
        this.laterLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.laterLink.Size = new System.Drawing.Size(103, 16);
        this.laterLink.TabIndex = 46;
        this.laterLink.TabStop = true;
        this.laterLink.Text = "暂时不激活...";
        // 
        // RegkeyWindow
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(607, 256);
        this.Controls.Add(this.laterLink);
        this.Controls.Add(this.bindLink);
        this.Controls.Add(this.successLabel);
        this.Controls.Add(this.busyPicture);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.separatorPanel);
        this.Controls.Add(this.machineIdText);
        this.Controls.Add(this.divider);
        this.Controls.Add(this.registerButton);
        this.Controls.Add(this.buyButton);
        this.Controls.Add(this.regkeyText);
        this.Controls.Add(this.machineIdLabel);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.productLink);
        this.Controls.Add(this.introLabel);
        this.Controls.Add(this.logoPicture);
        this.Font = new System.Drawing.Font("微软雅黑", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "RegkeyWindow";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "注册授权";
        ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.busyPicture)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }


    #endregion

    /// <summary>
    /// Stops the activation client when the window closes.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="FormClosingEventArgs"/> instance containing the event data.</param>
    private void OnClosingStopClient(object sender, FormClosingEventArgs e)
    {
        // client is never null here, because this handler is attached only in the Client getter
        // right after client is assigned.
        client.Stop();
    }

    /// <summary>
    /// Shows the help topic of the product link.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
    private static void OnProductLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        HelpLauncher.ShowHelpTopic(MessageTexts.Prefixed(StringTable.Get(25354)));
    }

    /// <summary>
    /// Shows the key entry dialog and processes its result.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
    private void OnLaterLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        KeyEntryDialog dialog = new KeyEntryDialog();
        if (DialogResult.OK == dialog.ShowDialog())
        {
            // A key from the entry dialog goes through the same result handling as a server reply,
            // but only when that dialog returns OK.
            ProcessActivationResult(dialog.Result);
        }
    }

    /// <summary>
    /// Updates whether or not the Register button must be enabled.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnRegkeyTextChanged(object sender, EventArgs e)
    {
        var text = regkeyText.Text;
        var on = !string.IsNullOrEmpty(text);
        // The button is enabled only for exactly 24 characters that start with the string table
        // prefix. For example, 23 or 25 characters leave it disabled.
        on &= (text.Length == 24);
        on &= text.StartsWith(StringTable.Get(25349));
        registerButton.Enabled = on;
    }

    /// <summary>
    /// Handles the KeyPress event of the text box.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="KeyPressEventArgs"/> instance containing the event data.</param>
    private void OnRegkeyKeyPress(object sender, KeyPressEventArgs e)
    {
        char keyChar = e.KeyChar;
        if (keyChar == 13)
        {
            // Enter goes through PerformClick, which raises Click only when the button can be
            // selected, so a disabled Register button ignores Enter.
            registerButton.PerformClick();
            return;
        }

        if (e.KeyChar == 27)
        {
            // Escape acts like the buy button, closing the form with Cancel.
            buyButton.PerformClick();
        }
    }

    /// <summary>
    /// Sends a registration key activation request to the server.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnRegisterClick(object sender, EventArgs e)
    {
        SendActivation(regkeyText.Text);
    }

    /// <summary>
    /// Notifies the parent that the window should close.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnBuyClick(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// Handles the validation link being clicked.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnBindLinkClick(object sender, EventArgs e)
    {
        SendValidation();
    }

    /// <summary>
    /// The status texts are loaded once per process, before any instance can show them.
    /// </summary>
    static ActivationForm()
    {
        sendingText = StringTable.Get(25407);
        activatedText = StringTable.Get(25544);
        validatedText = StringTable.Get(25488);
    }

    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.PictureBox logoPicture;

    private System.Windows.Forms.Label introLabel;

    private HoverLinkLabel productLink;

    private System.Windows.Forms.Label titleLabel;

    private System.Windows.Forms.Button registerButton;

    private System.Windows.Forms.Button buyButton;

    private System.Windows.Forms.TextBox regkeyText;

    public System.Windows.Forms.Label machineIdLabel;

    private System.Windows.Forms.TextBox machineIdText;

    public System.Windows.Forms.Label divider;

    private BorderedControl separatorPanel;

    private System.Windows.Forms.StatusStrip statusStrip;

    private System.Windows.Forms.ToolStripStatusLabel statusText;

    private System.Windows.Forms.PictureBox busyPicture;

    public System.Windows.Forms.Label successLabel;

    private HoverLinkLabel bindLink;

    private HoverLinkLabel laterLink;
}
