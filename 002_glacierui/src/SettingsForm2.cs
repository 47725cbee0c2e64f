/*
 * Presents the application settings on six tabs and copies them between the controls and the
 * shared AppSettings.Current object. The constructor builds the controls, fills product-name
 * placeholders and attaches handlers. The Load event then calls SetValues, which reads every
 * setting into the controls and refreshes which inputs are enabled. Checkbox clicks and proxy-mode
 * changes re-run the Update helpers, so each input stays enabled only while its controlling option
 * allows it. OK, or Enter in most inputs, calls SaveValues, which writes each control back,
 * converts megabytes to bytes and persists with WriteToDisk; Cancel closes without writing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class SettingsForm2 : SettingsForm
{
    /// <summary>
    /// Container that owns imageList1, which is created with it in InitializeComponent; Dispose
    /// releases it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.TabPage tabPage1;
    private System.Windows.Forms.TabPage tabPage2;
    private System.Windows.Forms.TabPage tabPage5;
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.Button btn_Ok;
    private System.Windows.Forms.Button btn_Cancel;
    private System.Windows.Forms.CheckBox cb_RunAtBoot;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TabPage tabPage6;
    private System.Windows.Forms.Label lbl_IdleWaitTimeNote;
    private System.Windows.Forms.NumericUpDown nmb_IdleWaitTime;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.NumericUpDown nmb_LeaveCPUFree;
    private System.Windows.Forms.Label lbl_LeaveCPUFree;
    private System.Windows.Forms.Label lbl_MaxCPUNote;
    private System.Windows.Forms.NumericUpDown nmb_MaxCPU;
    private System.Windows.Forms.Label lbl_MaxCPU;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Label label18;
    private System.Windows.Forms.NumericUpDown nmb_AccountLimitInternetUpload;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.TabPage tabPage4;
    private System.Windows.Forms.GroupBox gb_FilePriority;
    /// <summary>
    /// rb_2 stands for FilePriority 0 (and is also selected for a stored 1), while rb_1 stands for
    /// 2. Both sit in gb_FilePriority, so checking one clears the other.
    /// </summary>
    private System.Windows.Forms.RadioButton rb_1;
    private System.Windows.Forms.RadioButton rb_2;
    private ActionHost linkLabel1;
    private System.Windows.Forms.Label lbl_DBMirror;
    private System.Windows.Forms.CheckBox cb_DBMirror;
    private System.Windows.Forms.CheckBox cb_LimitDiskSize;
    /// <summary>
    /// Shows megabytes while the stored DiskSizeLimit is in bytes; SetValues divides by 1024 twice
    /// and SaveValues multiplies by 1024 twice.
    /// </summary>
    private SizeUpDown nmb_CurrentCacheSize;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label label21;
    private System.Windows.Forms.Label label23;
    private System.Windows.Forms.CheckBox cb_AccountOption;
    private System.Windows.Forms.CheckBox cb_AccountOption2;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.NumericUpDown nmb_MinUploadSize;
    private System.Windows.Forms.Label label9;
    /// <summary>
    /// Red notice made visible only when ActivationCheck.IsRestricted is true.
    /// </summary>
    private BorderlessTextBox tb_LimitNotice;
    private System.Windows.Forms.GroupBox gb_ResumeAfter;
    private System.Windows.Forms.NumericUpDown nmb_RetryDelay;
    private System.Windows.Forms.Label label27;
    private System.Windows.Forms.NumericUpDown nmb_MaxNumRetriesUpload;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.CheckBox cb_ResumeAfterTime;
    private System.Windows.Forms.Label lbl_LAN;
    private System.Windows.Forms.CheckBox cb_LAN;
    private SizeUpDown nmb_MinFreeSpace;
    private System.Windows.Forms.Label label20;
    private System.Windows.Forms.CheckBox cb_TrayIconForFilesLeft;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.TabPage tabPage3;
    private System.Windows.Forms.Button btn_BackupJobPathSelect;
    private System.Windows.Forms.TextBox tb_BackupJobPath;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Label lbl_BackupJobPathNote;
    private System.Windows.Forms.GroupBox gb_Bandwidth;
    private System.Windows.Forms.Label lbl_BandwidthNote;
    private System.Windows.Forms.NumericUpDown nmb_BandwidthLimit;
    private System.Windows.Forms.Label lbl_BandwidthLimitValue;
    private System.Windows.Forms.CheckBox cb_LimitBandwidth;
    private System.Windows.Forms.GroupBox gb_Proxy;
    /// <summary>
    /// SelectedIndex 2 is the entry UpdateProxyControls treats as manual, enabling host, port and
    /// authentication.
    /// </summary>
    private System.Windows.Forms.ComboBox cmb_ProxyMode;
    private System.Windows.Forms.NumericUpDown nmb_ProxyPort;
    private System.Windows.Forms.TextBox tb_ProxyDomain;
    private System.Windows.Forms.Label lbl_ProxyDomain;
    private System.Windows.Forms.CheckBox cb_ProxyAuthentication;
    private System.Windows.Forms.TextBox tb_ProxyPassword;
    private System.Windows.Forms.Label lbl_ProxyPassword;
    private System.Windows.Forms.TextBox tb_ProxyUser;
    private System.Windows.Forms.Label lbl_ProxyUser;
    private System.Windows.Forms.Label lbl_ProxyPort;
    private System.Windows.Forms.TextBox tb_ProxyHost;
    private System.Windows.Forms.Label lbl_ProxyHost;

    /// <summary>
    /// InitializeComponent must run first because every later call touches the controls it creates.
    /// FillLocalizedStrings runs only here, since formatting consumes the {0} placeholders.
    /// Handlers are attached before Load, so the assignments in SetValues already raise
    /// ValueChanged and SelectedIndexChanged.
    /// </summary>
    public SettingsForm2() : base(new System.Drawing.Size(645, 585))
    {
        InitializeComponent();

        RestoreSizeAndPosition();

        FillLocalizedStrings();
        SetEvents();
    }

    /// <summary>
    /// Replaces {0} in the window title, several labels and cb_AccountOption with
    /// ReportStrings.ProductName. A second call would find no placeholder left, and a text with
    /// other unescaped braces would make string.Format throw FormatException. Texts without {0},
    /// such as label10's, pass through unchanged.
    /// </summary>
    private void FillLocalizedStrings()
    {
        this.Text = string.Format(this.Text, ReportStrings.ProductName);

        tb_LimitNotice.Visible = ActivationCheck.IsRestricted;
        label3.Text = string.Format(label3.Text, ReportStrings.ProductName);
        label8.Text = string.Format(label8.Text, ReportStrings.ProductName);
        label20.Text = string.Format(label20.Text, ReportStrings.ProductName);
        label10.Text = string.Format(label10.Text, ReportStrings.ProductName);
        label21.Text = string.Format(label21.Text, ReportStrings.ProductName);
        label23.Text = string.Format(label23.Text, ReportStrings.ProductName);
        cb_AccountOption.Text = string.Format(cb_AccountOption.Text, ReportStrings.ProductName);
    }

    /// <summary>
    /// Copies each AppSettings.Current value into its control and is called from the Load handler.
    /// NumericUpDown and ComboBox setters throw ArgumentOutOfRangeException for values outside the
    /// designer ranges, for example a stored MaxCPU of 60 against Maximum 50, or a ProxyMode of 3.
    /// </summary>
    private void SetValues()
    {
        this.cb_RunAtBoot.Checked = AppSettings.Current.RunAtBoot.BoolValue;
        this.cb_AccountOption.Checked = AppSettings.Current.AccountOption.BoolValue;
        this.cb_AccountOption2.Checked = AppSettings.Current.AccountOption2.BoolValue;
        // Stored 0 and 1 both check rb_2, and 2 checks rb_1. Any other value is logged and leaves
        // both buttons unchecked; SaveValues then logs again and keeps the old FilePriority.
        switch (AppSettings.Current.FilePriority)
        {
            case 1:
                this.rb_2.Checked = true;
                break;
            case 0:
                this.rb_2.Checked = true;
                break;
            case 2:
                this.rb_1.Checked = true;
                break;
            default:
                Diagnostics2.ErrorLogger.Error(StringTable2.Get(6038));
                break;
        }

        this.cb_DBMirror.Checked = AppSettings.Current.DBMirror.BoolValue;
        this.nmb_AccountLimitInternetUpload.Value = AppSettings.Current.AccountLimitInternetUpload.IntValue;
        // Under ActivationCheck.IsRestricted these three assignments already pass through
        // CheckedIntegerChanged. A stored value above 2 therefore brings up its message and is
        // clamped to 2 before the user sees the tab.
        this.nmb_IdleWaitTime.Value = AppSettings.Current.IdleWaitTime;
        this.nmb_MaxCPU.Value = AppSettings.Current.MaxCPU;
        this.nmb_LeaveCPUFree.Value = AppSettings.Current.LeaveCPUFree;
        this.cb_LAN.Checked = AppSettings.Current.LanOnly.BoolValue;
        this.cb_LimitBandwidth.Checked = AppSettings.Current.LimitInternetBandwidth.BoolValue;
        this.nmb_BandwidthLimit.Value = AppSettings.Current.BandwidthLimit.IntValue;
        // Programmatic Checked changes raise no Click, so the enabled state of the bandwidth
        // controls is refreshed here by hand.
        UpdateBandwidthControls();
        // Setting SelectedIndex can raise SelectedIndexChanged and run UpdateProxyControls early,
        // before cb_ProxyAuthentication is loaded. The call after the credentials sets the final
        // state.
        this.cmb_ProxyMode.SelectedIndex = AppSettings.Current.ProxyMode;
        this.tb_ProxyHost.Text = AppSettings.Current.ProxyHost.Value;
        this.nmb_ProxyPort.Value = AppSettings.Current.ProxyPort.IntValue;
        this.cb_ProxyAuthentication.Checked = AppSettings.Current.ProxyAuthentication.BoolValue;
        this.tb_ProxyUser.Text = AppSettings.Current.ProxyUser.Value;
        this.tb_ProxyPassword.Text = AppSettings.Current.ProxyPassword.Value;
        this.tb_ProxyDomain.Text = AppSettings.Current.ProxyDomain.Value;
        UpdateProxyControls();
        this.cb_LimitDiskSize.Checked = AppSettings.Current.LimitDiskSize.BoolValue;
        // Stored bytes become megabytes by integer division, e.g. 1073741824 / 1024 / 1024 = 1024;
        // any remainder below one megabyte is dropped.
        this.nmb_CurrentCacheSize.Value = AppSettings.Current.DiskSizeLimit.LongValue / 1024L / 1024L;
        this.nmb_CurrentCacheSize.Enabled = this.cb_LimitDiskSize.Checked;
        this.cb_TrayIconForFilesLeft.Checked = AppSettings.Current.TrayIconForFilesLeft.BoolValue;
        this.nmb_MinFreeSpace.Value = AppSettings.Current.MinFreeSpace.LongValue / 1024L / 1024L;
        this.nmb_MinFreeSpace.Enabled = this.cb_TrayIconForFilesLeft.Checked;
        this.nmb_MinUploadSize.Value = AppSettings.Current.MinUploadSize.IntValue;
        this.cb_ResumeAfterTime.Checked = AppSettings.Current.ResumeAfterTime.BoolValue;
        this.nmb_MaxNumRetriesUpload.Value = AppSettings.Current.MaxNumRetriesUpload.IntValue;
        this.nmb_RetryDelay.Value = AppSettings.Current.RetryDelay.IntValue;
        // Same reason as the bandwidth refresh: the retry inputs follow cb_ResumeAfterTime, whose
        // Click was not raised by the assignment.
        UpdateRetryControls();
        this.tb_BackupJobPath.Text = AppSettings.Current.BackupJobPath;
    }

    /// <summary>
    /// Writes every control back to AppSettings.Current, then persists the whole set with
    /// WriteToDisk as the last step. An exception in an earlier assignment leaves the settings
    /// partly updated and skips WriteToDisk.
    /// </summary>
    private void SaveValues()
    {
        AppSettings.Current.RunAtBoot.BoolValue = this.cb_RunAtBoot.Checked;
        AppSettings.Current.AccountOption.BoolValue = this.cb_AccountOption.Checked;
        AppSettings.Current.AccountOption2.BoolValue = this.cb_AccountOption2.Checked;
        // rb_2 is tested first, so it decides the value if both were checked; this path saves 0,
        // never 1.
        if (this.rb_2.Checked)
            AppSettings.Current.FilePriority = 0;
        else if (this.rb_1.Checked)
            AppSettings.Current.FilePriority = 2;
        else
            Diagnostics2.ErrorLogger.Error(StringTable2.Get(6111));

        AppSettings.Current.DBMirror.BoolValue = this.cb_DBMirror.Checked;
        AppSettings.Current.AccountLimitInternetUpload.IntValue = (int)this.nmb_AccountLimitInternetUpload.Value;
        AppSettings.Current.IdleWaitTime = (int)this.nmb_IdleWaitTime.Value;
        AppSettings.Current.MaxCPU = (int)this.nmb_MaxCPU.Value;
        AppSettings.Current.LeaveCPUFree = (int)this.nmb_LeaveCPUFree.Value;
        AppSettings.Current.LanOnly.BoolValue = this.cb_LAN.Checked;
        AppSettings.Current.LimitInternetBandwidth.BoolValue = this.cb_LimitBandwidth.Checked;
        AppSettings.Current.BandwidthLimit.IntValue = (int)this.nmb_BandwidthLimit.Value;
        AppSettings.Current.ProxyMode = this.cmb_ProxyMode.SelectedIndex;
        AppSettings.Current.ProxyHost.Value = this.tb_ProxyHost.Text;
        AppSettings.Current.ProxyPort.IntValue = (int)this.nmb_ProxyPort.Value;
        AppSettings.Current.ProxyAuthentication.BoolValue = this.cb_ProxyAuthentication.Checked;
        AppSettings.Current.ProxyUser.Value = this.tb_ProxyUser.Text;
        AppSettings.Current.ProxyPassword.Value = this.tb_ProxyPassword.Text;
        AppSettings.Current.ProxyDomain.Value = this.tb_ProxyDomain.Text;
        AppSettings.Current.LimitDiskSize.BoolValue = this.cb_LimitDiskSize.Checked;
        // The long cast makes the multiplication run in 64 bits: 4096 MB gives 4294967296 bytes,
        // beyond Int32.MaxValue.
        AppSettings.Current.DiskSizeLimit.LongValue = (long)this.nmb_CurrentCacheSize.Value * 1024L * 1024L;
        AppSettings.Current.TrayIconForFilesLeft.BoolValue = this.cb_TrayIconForFilesLeft.Checked;
        AppSettings.Current.MinFreeSpace.LongValue = (long)this.nmb_MinFreeSpace.Value * 1024L * 1024L;
        AppSettings.Current.MinUploadSize.IntValue = (int)this.nmb_MinUploadSize.Value;
        AppSettings.Current.ResumeAfterTime.BoolValue = this.cb_ResumeAfterTime.Checked;
        AppSettings.Current.MaxNumRetriesUpload.IntValue = (int)this.nmb_MaxNumRetriesUpload.Value;
        AppSettings.Current.RetryDelay.IntValue = (int)this.nmb_RetryDelay.Value;
        AppSettings.Current.BackupJobPath = this.tb_BackupJobPath.Text;
        AppSettings.Current.WriteToDisk();
    }

    /// <summary>
    /// Attaches the handlers that InitializeComponent does not wire. Enter in every NumericUpDown
    /// and in the four proxy text boxes triggers OK; tb_BackupJobPath and the SizeUpDown boxes are
    /// not hooked. Only the idle-wait and two CPU numbers get the restriction check.
    /// </summary>
    private void SetEvents()
    {
        this.nmb_IdleWaitTime.ValueChanged += new EventHandler(CheckedIntegerChanged);
        this.nmb_MaxCPU.ValueChanged += new EventHandler(CheckedIntegerChanged);
        this.nmb_LeaveCPUFree.ValueChanged += new EventHandler(CheckedIntegerChanged);
        this.nmb_RetryDelay.KeyPress += new KeyPressEventHandler(EnterKeyPress);
        this.nmb_MaxCPU.KeyPress += new KeyPressEventHandler(EnterKeyPress);
        this.nmb_LeaveCPUFree.KeyPress += new KeyPressEventHandler(EnterKeyPress);
        this.nmb_MaxNumRetriesUpload.KeyPress += new KeyPressEventHandler(EnterKeyPress);
        this.nmb_IdleWaitTime.KeyPress += new KeyPressEventHandler(EnterKeyPress);
        this.nmb_BandwidthLimit.KeyPress += new KeyPressEventHandler(EnterKeyPress);
        this.nmb_MinUploadSize.KeyPress += new KeyPressEventHandler(EnterKeyPress);
        this.nmb_ProxyPort.KeyPress += new KeyPressEventHandler(EnterKeyPress);
        this.nmb_AccountLimitInternetUpload.KeyPress += new KeyPressEventHandler(EnterKeyPress);
        this.tb_ProxyHost.KeyPress += new KeyPressEventHandler(EnterKeyPress);
        this.tb_ProxyDomain.KeyPress += new KeyPressEventHandler(EnterKeyPress);
        this.tb_ProxyPassword.KeyPress += new KeyPressEventHandler(EnterKeyPress);
        this.tb_ProxyUser.KeyPress += new KeyPressEventHandler(EnterKeyPress);
        this.cb_ResumeAfterTime.Click += new EventHandler(cb_ResumeAfterTime_Click);
        this.cb_LimitBandwidth.Click += new EventHandler(cb_LimitBandwidth_Click);
        this.cmb_ProxyMode.SelectedIndexChanged += new EventHandler(cmb_ProxyMode_SelectedIndexChanged);
        this.cb_ProxyAuthentication.Click += new EventHandler(cb_ProxyAuthentication_Click);
        this.cb_LimitDiskSize.Click += new EventHandler(cb_LimitDiskSize_Click);
        this.btn_BackupJobPathSelect.Click += new EventHandler(btn_BackupJobPathSelect_Click);
    }

    /// <summary>
    /// Retry count and delay, with their labels, are usable only while cb_ResumeAfterTime is
    /// checked.
    /// </summary>
    private void UpdateRetryControls()
    {
        bool enabled = this.cb_ResumeAfterTime.Checked;
        this.label27.Enabled = enabled;
        this.nmb_RetryDelay.Enabled = enabled;
        this.label11.Enabled = enabled;
        this.nmb_MaxNumRetriesUpload.Enabled = enabled;
    }

    private void UpdateBandwidthControls()
    {
        bool enabled = this.cb_LimitBandwidth.Checked;
        this.lbl_BandwidthLimitValue.Enabled = enabled;
        this.nmb_BandwidthLimit.Enabled = enabled;
    }

    /// <summary>
    /// Example: index 2 with authentication unchecked enables host, port and the checkbox but
    /// leaves user, password and domain disabled. Any other index disables all of them, the
    /// checkbox included, whatever its checked state.
    /// </summary>
    private void UpdateProxyControls()
    {
        bool manual = 2 == this.cmb_ProxyMode.SelectedIndex;
        this.lbl_ProxyHost.Enabled = manual;
        this.tb_ProxyHost.Enabled = manual;
        this.lbl_ProxyPort.Enabled = manual;
        this.nmb_ProxyPort.Enabled = manual;
        this.cb_ProxyAuthentication.Enabled = manual;

        bool authentication = this.cb_ProxyAuthentication.Checked && manual;
        this.lbl_ProxyUser.Enabled = authentication;
        this.tb_ProxyUser.Enabled = authentication;
        this.lbl_ProxyPassword.Enabled = authentication;
        this.tb_ProxyPassword.Enabled = authentication;
        this.lbl_ProxyDomain.Enabled = authentication;
        this.tb_ProxyDomain.Enabled = authentication;
    }

    /// <summary>
    /// Values load on Load, after the constructor has attached handlers, so each assignment in
    /// SetValues can fire those handlers.
    /// </summary>
    private void SettingsForm2_Load(object sender, EventArgs e)
    {
        SetValues();
    }

    /// <summary>
    /// SaveValues runs before Close, so an exception from it leaves the form open.
    /// </summary>
    private void btn_Ok_Click(object sender, EventArgs e)
    {
        SaveValues();
        Close();
    }

    /// <summary>
    /// Closes without touching AppSettings.Current, since in this form only SaveValues writes
    /// settings.
    /// </summary>
    private void btn_Cancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Acts only under ActivationCheck.IsRestricted. Once any of the three values exceeds 2, it
    /// asks with a Yes/No box, opens help on Yes, then clamps each offender to 2. Each clamp raises
    /// ValueChanged and re-enters this handler, and the nested call can show the box again if
    /// another value is still above 2. Example: typing 3 into nmb_MaxCPU shows one box and resets
    /// it to 2.
    /// </summary>
    private void CheckedIntegerChanged(object sender, EventArgs e)
    {
        if (!ActivationCheck.IsRestricted)
            return;

        if (nmb_IdleWaitTime.Value > 2 || nmb_MaxCPU.Value > 2 || nmb_LeaveCPUFree.Value > 2)
        {
            DialogResult result = MessageBox.Show(glacier_ui.Properties.Resources.ca + StringTable2.Get(20260) + glacier_ui.Properties.Resources.bx, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (result == DialogResult.Yes)
                HelpLauncher.ShowHelpFile(ReportStrings.BuildLinkMessage(StringTable2.Get(5144)));

            if (nmb_IdleWaitTime.Value > 2)
                nmb_IdleWaitTime.Value = 2;
            if (nmb_MaxCPU.Value > 2)
                nmb_MaxCPU.Value = 2;
            if (nmb_LeaveCPUFree.Value > 2)
                nmb_LeaveCPUFree.Value = 2;
        }
    }

    /// <summary>
    /// '\r' is the character KeyPress delivers for Enter; PerformClick goes through btn_Ok_Click,
    /// which saves and closes.
    /// </summary>
    private void EnterKeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == '\r')
            btn_Ok.PerformClick();
    }

    /// <summary>
    /// Wired to linkLabel1.LinkClicked inside InitializeComponent rather than in SetEvents.
    /// </summary>
    private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        Diagnostics2.OpenLogFile();
    }

    private void cb_ResumeAfterTime_Click(object sender, EventArgs e)
    {
        UpdateRetryControls();
    }

    private void cb_LimitBandwidth_Click(object sender, EventArgs e)
    {
        UpdateBandwidthControls();
    }

    private void cmb_ProxyMode_SelectedIndexChanged(object sender, EventArgs e)
    {
        UpdateProxyControls();
    }

    private void cb_ProxyAuthentication_Click(object sender, EventArgs e)
    {
        UpdateProxyControls();
    }

    /// <summary>
    /// Only the size box follows this checkbox; no label is toggled with it.
    /// </summary>
    private void cb_LimitDiskSize_Click(object sender, EventArgs e)
    {
        this.nmb_CurrentCacheSize.Enabled = this.cb_LimitDiskSize.Checked;
    }

    /// <summary>
    /// Starts the picker at the current text. When Show returns true, the first selected path
    /// replaces the text; otherwise the text is kept. Nothing is stored until OK runs SaveValues.
    /// </summary>
    void btn_BackupJobPathSelect_Click(object sender, EventArgs e)
    {
        FilePicker picker = new FilePicker();
        picker.InitialDirectory = tb_BackupJobPath.Text;
        if (picker.Show(Handle))
            tb_BackupJobPath.Text = picker.SelectedPaths[0];
    }

  #region Designer generated

  /// <summary>
  /// Releases the components container, and with it imageList1, only when disposing is true, then
  /// lets the base form dispose its own resources.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
      if(disposing && (components != null)) {
          components.Dispose();
      }
      base.Dispose(disposing);
  }

  /// <summary>
  /// Builds the six tabs and their controls; each tab's ImageIndex points into imageList1 in the
  /// order the key names are set. The numeric ranges set here bound what SetValues may assign: idle
  /// wait and both CPU values 1–50, port 1–65535, bandwidth 1–100000 in steps of 4, retry delay
  /// 1–60, minimum upload 0–999, cache and free space 1–4096. The form's Load event is hooked to
  /// SettingsForm2_Load here.
  /// </summary>
  private void InitializeComponent()
  {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm2));

      tabControl1 = new System.Windows.Forms.TabControl();
      tabPage1 = new System.Windows.Forms.TabPage();
      nmb_MinFreeSpace = new SizeUpDown();
      label20 = new System.Windows.Forms.Label();
      cb_TrayIconForFilesLeft = new System.Windows.Forms.CheckBox();
      gb_ResumeAfter = new System.Windows.Forms.GroupBox();
      nmb_RetryDelay = new System.Windows.Forms.NumericUpDown();
      label27 = new System.Windows.Forms.Label();
      nmb_MaxNumRetriesUpload = new System.Windows.Forms.NumericUpDown();
      label11 = new System.Windows.Forms.Label();
      cb_ResumeAfterTime = new System.Windows.Forms.CheckBox();
      label10 = new System.Windows.Forms.Label();
      nmb_MinUploadSize = new System.Windows.Forms.NumericUpDown();
      label9 = new System.Windows.Forms.Label();
      nmb_CurrentCacheSize = new SizeUpDown();
      label8 = new System.Windows.Forms.Label();
      cb_LimitDiskSize = new System.Windows.Forms.CheckBox();
      label3 = new System.Windows.Forms.Label();
      cb_RunAtBoot = new System.Windows.Forms.CheckBox();
      tabPage2 = new System.Windows.Forms.TabPage();
      gb_Bandwidth = new System.Windows.Forms.GroupBox();
      lbl_BandwidthNote = new System.Windows.Forms.Label();
      nmb_BandwidthLimit = new System.Windows.Forms.NumericUpDown();
      lbl_BandwidthLimitValue = new System.Windows.Forms.Label();
      cb_LimitBandwidth = new System.Windows.Forms.CheckBox();
      gb_Proxy = new System.Windows.Forms.GroupBox();
      cmb_ProxyMode = new System.Windows.Forms.ComboBox();
      nmb_ProxyPort = new System.Windows.Forms.NumericUpDown();
      tb_ProxyDomain = new System.Windows.Forms.TextBox();
      lbl_ProxyDomain = new System.Windows.Forms.Label();
      cb_ProxyAuthentication = new System.Windows.Forms.CheckBox();
      tb_ProxyPassword = new System.Windows.Forms.TextBox();
      lbl_ProxyPassword = new System.Windows.Forms.Label();
      tb_ProxyUser = new System.Windows.Forms.TextBox();
      lbl_ProxyUser = new System.Windows.Forms.Label();
      lbl_ProxyPort = new System.Windows.Forms.Label();
      tb_ProxyHost = new System.Windows.Forms.TextBox();
      lbl_ProxyHost = new System.Windows.Forms.Label();
      lbl_LAN = new System.Windows.Forms.Label();
      cb_LAN = new System.Windows.Forms.CheckBox();
      tabPage6 = new System.Windows.Forms.TabPage();
      tb_LimitNotice = new BorderlessTextBox();
      label1 = new System.Windows.Forms.Label();
      nmb_LeaveCPUFree = new System.Windows.Forms.NumericUpDown();
      lbl_LeaveCPUFree = new System.Windows.Forms.Label();
      lbl_MaxCPUNote = new System.Windows.Forms.Label();
      nmb_MaxCPU = new System.Windows.Forms.NumericUpDown();
      lbl_MaxCPU = new System.Windows.Forms.Label();
      lbl_IdleWaitTimeNote = new System.Windows.Forms.Label();
      nmb_IdleWaitTime = new System.Windows.Forms.NumericUpDown();
      label15 = new System.Windows.Forms.Label();
      tabPage5 = new System.Windows.Forms.TabPage();
      groupBox2 = new System.Windows.Forms.GroupBox();
      label21 = new System.Windows.Forms.Label();
      label23 = new System.Windows.Forms.Label();
      cb_AccountOption = new System.Windows.Forms.CheckBox();
      cb_AccountOption2 = new System.Windows.Forms.CheckBox();
      groupBox3 = new System.Windows.Forms.GroupBox();
      label18 = new System.Windows.Forms.Label();
      nmb_AccountLimitInternetUpload = new System.Windows.Forms.NumericUpDown();
      label17 = new System.Windows.Forms.Label();
      tabPage4 = new System.Windows.Forms.TabPage();
      linkLabel1 = new ActionHost();
      lbl_DBMirror = new System.Windows.Forms.Label();
      cb_DBMirror = new System.Windows.Forms.CheckBox();
      gb_FilePriority = new System.Windows.Forms.GroupBox();
      rb_1 = new System.Windows.Forms.RadioButton();
      rb_2 = new System.Windows.Forms.RadioButton();
      tabPage3 = new System.Windows.Forms.TabPage();
      lbl_BackupJobPathNote = new System.Windows.Forms.Label();
      btn_BackupJobPathSelect = new System.Windows.Forms.Button();
      tb_BackupJobPath = new System.Windows.Forms.TextBox();
      label12 = new System.Windows.Forms.Label();
      imageList1 = new System.Windows.Forms.ImageList(components);
      btn_Ok = new System.Windows.Forms.Button();
      btn_Cancel = new System.Windows.Forms.Button();

      tabControl1.SuspendLayout();
      tabPage1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.nmb_MinFreeSpace).BeginInit();
      gb_ResumeAfter.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.nmb_RetryDelay).BeginInit();
      ((System.ComponentModel.ISupportInitialize)this.nmb_MaxNumRetriesUpload).BeginInit();
      ((System.ComponentModel.ISupportInitialize)this.nmb_MinUploadSize).BeginInit();
      ((System.ComponentModel.ISupportInitialize)this.nmb_CurrentCacheSize).BeginInit();
      tabPage2.SuspendLayout();
      gb_Bandwidth.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.nmb_BandwidthLimit).BeginInit();
      gb_Proxy.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.nmb_ProxyPort).BeginInit();
      tabPage6.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.nmb_LeaveCPUFree).BeginInit();
      ((System.ComponentModel.ISupportInitialize)this.nmb_MaxCPU).BeginInit();
      ((System.ComponentModel.ISupportInitialize)this.nmb_IdleWaitTime).BeginInit();
      tabPage5.SuspendLayout();
      groupBox2.SuspendLayout();
      groupBox3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.nmb_AccountLimitInternetUpload).BeginInit();
      tabPage4.SuspendLayout();
      gb_FilePriority.SuspendLayout();
      tabPage3.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom
        | AnchorStyles.Left
        | AnchorStyles.Right;
      tabControl1.Controls.Add(this.tabPage1);
      tabControl1.Controls.Add(this.tabPage2);
      tabControl1.Controls.Add(this.tabPage6);
      tabControl1.Controls.Add(this.tabPage5);
      tabControl1.Controls.Add(this.tabPage4);
      tabControl1.Controls.Add(this.tabPage3);
      tabControl1.ImageList = this.imageList1;
      tabControl1.ImeMode = System.Windows.Forms.ImeMode.Disable;
      tabControl1.ItemSize = new System.Drawing.Size(96, 36);
      tabControl1.Location = new System.Drawing.Point(12, 12);
      tabControl1.Multiline = true;
      tabControl1.Name = "tabControl1";
      tabControl1.Padding = new System.Drawing.Point(6, 6);
      tabControl1.SelectedIndex = 0;
      tabControl1.Size = new System.Drawing.Size(605, 477);
      tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
      tabControl1.TabIndex = 0;
      // 
      // tabPage1
      // 
      tabPage1.Controls.Add(nmb_MinFreeSpace);
      tabPage1.Controls.Add(label20);
      tabPage1.Controls.Add(cb_TrayIconForFilesLeft);
      tabPage1.Controls.Add(gb_ResumeAfter);
      tabPage1.Controls.Add(label10);
      tabPage1.Controls.Add(nmb_MinUploadSize);
      tabPage1.Controls.Add(label9);
      tabPage1.Controls.Add(nmb_CurrentCacheSize);
      tabPage1.Controls.Add(label8);
      tabPage1.Controls.Add(cb_LimitDiskSize);
      tabPage1.Controls.Add(label3);
      tabPage1.Controls.Add(cb_RunAtBoot);
      tabPage1.ImageIndex = 0;
      tabPage1.Location = new System.Drawing.Point(4, 40);
      tabPage1.Name = "tabPage1";
      tabPage1.Padding = new System.Windows.Forms.Padding(3);
      tabPage1.Size = new System.Drawing.Size(597, 433);
      tabPage1.TabIndex = 0;
      tabPage1.Text = "General";
      tabPage1.UseVisualStyleBackColor = true;
      // 
      // nmb_MinFreeSpace
      // 
      this.nmb_MinFreeSpace.Location = new System.Drawing.Point(485, 139);
      this.nmb_MinFreeSpace.Maximum = new decimal(new int[] {
        4096,
        0,
        0,
        0});
      this.nmb_MinFreeSpace.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this.nmb_MinFreeSpace.Name = "nmb_MinFreeSpace";
      this.nmb_MinFreeSpace.ReadOnly = true;
      this.nmb_MinFreeSpace.Size = new System.Drawing.Size(54, 22);
      this.nmb_MinFreeSpace.TabIndex = 39;
      this.nmb_MinFreeSpace.Value = new decimal(new int[] {
        8,
        0,
        0,
        0});
      // 
      // label20
      // 
      this.label20.AutoSize = true;
      this.label20.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label20.Location = new System.Drawing.Point(20, 163);
      this.label20.Name = "label20";
      this.label20.Size = new System.Drawing.Size(402, 16);
      this.label20.TabIndex = 38;
      this.label20.Text = "Tray icon balloon remaining files after bulk upload has been completed.";
      // 
      // cb_TrayIconForFilesLeft
      // 
      this.cb_TrayIconForFilesLeft.AutoSize = true;
      this.cb_TrayIconForFilesLeft.Location = new System.Drawing.Point(23, 140);
      this.cb_TrayIconForFilesLeft.Name = "cb_TrayIconForFilesLeft";
      this.cb_TrayIconForFilesLeft.Size = new System.Drawing.Size(365, 20);
      this.cb_TrayIconForFilesLeft.TabIndex = 37;
      this.cb_TrayIconForFilesLeft.Text = "Tray icon balloon with remaining files after {0} has been started.";
      this.cb_TrayIconForFilesLeft.UseVisualStyleBackColor = true;
      // 
      // gb_ResumeAfter
      // 
      this.gb_ResumeAfter.Anchor = AnchorStyles.Top | AnchorStyles.Left
        | AnchorStyles.Right;
      this.gb_ResumeAfter.Controls.Add(nmb_RetryDelay);
      this.gb_ResumeAfter.Controls.Add(label27);
      this.gb_ResumeAfter.Controls.Add(nmb_MaxNumRetriesUpload);
      this.gb_ResumeAfter.Controls.Add(label11);
      this.gb_ResumeAfter.Controls.Add(cb_ResumeAfterTime);
      this.gb_ResumeAfter.Location = new System.Drawing.Point(6, 260);
      this.gb_ResumeAfter.Name = "gb_ResumeAfter";
      this.gb_ResumeAfter.Size = new System.Drawing.Size(585, 118);
      this.gb_ResumeAfter.TabIndex = 36;
      this.gb_ResumeAfter.TabStop = false;
      this.gb_ResumeAfter.Text = "When turning on or resuming the program";
      // 
      // nmb_RetryDelay
      // 
      this.nmb_RetryDelay.Location = new System.Drawing.Point(479, 80);
      this.nmb_RetryDelay.Maximum = new decimal(new int[] {
        60,
        0,
        0,
        0});
      this.nmb_RetryDelay.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this.nmb_RetryDelay.Name = "nmb_RetryDelay";
      this.nmb_RetryDelay.Size = new System.Drawing.Size(54, 22);
      this.nmb_RetryDelay.TabIndex = 5;
      this.nmb_RetryDelay.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
      // 
      // label27
      // 
      this.label27.AutoSize = true;
      this.label27.Location = new System.Drawing.Point(33, 80);
      this.label27.Name = "label27";
      this.label27.Size = new System.Drawing.Size(186, 16);
      this.label27.TabIndex = 4;
      this.label27.Text = "(file size / maximum CPU %)";
      // 
      // nmb_MaxNumRetriesUpload
      // 
      this.nmb_MaxNumRetriesUpload.Location = new System.Drawing.Point(479, 49);
      this.nmb_MaxNumRetriesUpload.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this.nmb_MaxNumRetriesUpload.Name = "nmb_MaxNumRetriesUpload";
      this.nmb_MaxNumRetriesUpload.Size = new System.Drawing.Size(54, 22);
      this.nmb_MaxNumRetriesUpload.TabIndex = 3;
      this.nmb_MaxNumRetriesUpload.Value = new decimal(new int[] {
        5,
        0,
        0,
        0});
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(33, 51);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(213, 16);
      this.label11.TabIndex = 2;
      this.label11.Text = "Maximum number of retries per file:";
      // 
      // cb_ResumeAfterTime
      // 
      this.cb_ResumeAfterTime.AutoSize = true;
      this.cb_ResumeAfterTime.Location = new System.Drawing.Point(17, 24);
      this.cb_ResumeAfterTime.Name = "cb_ResumeAfterTime";
      this.cb_ResumeAfterTime.Size = new System.Drawing.Size(132, 20);
      this.cb_ResumeAfterTime.TabIndex = 1;
      this.cb_ResumeAfterTime.Text = "Resume after a specified amount of time";
      this.cb_ResumeAfterTime.UseVisualStyleBackColor = true;
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label10.Location = new System.Drawing.Point(20, 224);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(367, 16);
      this.label10.TabIndex = 35;
      this.label10.Text = "(set to 0 to process every file, maximum of 999 MB)";
      // 
      // nmb_MinUploadSize
      // 
      this.nmb_MinUploadSize.Location = new System.Drawing.Point(485, 198);
      this.nmb_MinUploadSize.Maximum = new decimal(new int[] {
        999,
        0,
        0,
        0});
      this.nmb_MinUploadSize.Minimum = new decimal(new int[] {
        0,
        0,
        0,
        0});
      this.nmb_MinUploadSize.Name = "nmb_MinUploadSize";
      this.nmb_MinUploadSize.Size = new System.Drawing.Size(54, 22);
      this.nmb_MinUploadSize.TabIndex = 34;
      this.nmb_MinUploadSize.Value = new decimal(new int[] {
        10,
        0,
        0,
        0});
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(20, 200);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(342, 16);
      this.label9.TabIndex = 33;
      this.label9.Text = "Skip scan and file uploading for files bigger than: (MB)";
      // 
      // nmb_CurrentCacheSize
      // 
      this.nmb_CurrentCacheSize.Location = new System.Drawing.Point(485, 79);
      this.nmb_CurrentCacheSize.Maximum = new decimal(new int[] {
        4096,
        0,
        0,
        0});
      this.nmb_CurrentCacheSize.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this.nmb_CurrentCacheSize.Name = "nmb_CurrentCacheSize";
      this.nmb_CurrentCacheSize.ReadOnly = true;
      this.nmb_CurrentCacheSize.Size = new System.Drawing.Size(54, 22);
      this.nmb_CurrentCacheSize.TabIndex = 32;
      this.nmb_CurrentCacheSize.Value = new decimal(new int[] {
        8,
        0,
        0,
        0});
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label8.Location = new System.Drawing.Point(20, 103);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(385, 16);
      this.label8.TabIndex = 28;
      this.label8.Text = "(file size / maximum CPU % - read from .ini-file only)";
      // 
      // cb_LimitDiskSize
      // 
      this.cb_LimitDiskSize.AutoSize = true;
      this.cb_LimitDiskSize.Location = new System.Drawing.Point(23, 80);
      this.cb_LimitDiskSize.Name = "cb_LimitDiskSize";
      this.cb_LimitDiskSize.Size = new System.Drawing.Size(348, 20);
      this.cb_LimitDiskSize.TabIndex = 27;
      this.cb_LimitDiskSize.Text = "Limit temporary cache on hard disk to the following size in MB:";
      this.cb_LimitDiskSize.UseVisualStyleBackColor = true;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label3.Location = new System.Drawing.Point(20, 43);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(290, 16);
      this.label3.TabIndex = 21;
      this.label3.Text = "Please choose, in which order {0} shall upload your files.";
      // 
      // cb_RunAtBoot
      // 
      this.cb_RunAtBoot.AutoSize = true;
      this.cb_RunAtBoot.Location = new System.Drawing.Point(23, 20);
      this.cb_RunAtBoot.Name = "cb_RunAtBoot";
      this.cb_RunAtBoot.Size = new System.Drawing.Size(275, 20);
      this.cb_RunAtBoot.TabIndex = 7;
      this.cb_RunAtBoot.Text = "Run at boot";
      this.cb_RunAtBoot.UseVisualStyleBackColor = true;
      // 
      // tabPage2
      // 
      tabPage2.Controls.Add(gb_Bandwidth);
      tabPage2.Controls.Add(gb_Proxy);
      tabPage2.Controls.Add(lbl_LAN);
      tabPage2.Controls.Add(cb_LAN);
      tabPage2.ImageIndex = 1;
      tabPage2.Location = new System.Drawing.Point(4, 40);
      tabPage2.Name = "tabPage2";
      tabPage2.Padding = new System.Windows.Forms.Padding(3);
      tabPage2.RightToLeft = System.Windows.Forms.RightToLeft.No;
      tabPage2.Size = new System.Drawing.Size(597, 433);
      tabPage2.TabIndex = 1;
      tabPage2.Text = "Connection";
      tabPage2.UseVisualStyleBackColor = true;
      // 
      // gb_Bandwidth
      // 
      this.gb_Bandwidth.Anchor = AnchorStyles.Top | AnchorStyles.Left
        | AnchorStyles.Right;
      this.gb_Bandwidth.Controls.Add(lbl_BandwidthNote);
      this.gb_Bandwidth.Controls.Add(nmb_BandwidthLimit);
      this.gb_Bandwidth.Controls.Add(lbl_BandwidthLimitValue);
      this.gb_Bandwidth.Controls.Add(cb_LimitBandwidth);
      this.gb_Bandwidth.Location = new System.Drawing.Point(6, 305);
      this.gb_Bandwidth.Name = "gb_Bandwidth";
      this.gb_Bandwidth.Size = new System.Drawing.Size(585, 117);
      this.gb_Bandwidth.TabIndex = 98;
      this.gb_Bandwidth.TabStop = false;
      this.gb_Bandwidth.Text = StringTable2.Get(11285);
      // 
      // lbl_BandwidthNote
      // 
      this.lbl_BandwidthNote.AutoSize = true;
      this.lbl_BandwidthNote.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.lbl_BandwidthNote.Location = new System.Drawing.Point(33, 78);
      this.lbl_BandwidthNote.Name = "lbl_BandwidthNote";
      this.lbl_BandwidthNote.Size = new System.Drawing.Size(481, 16);
      this.lbl_BandwidthNote.TabIndex = 11;
      this.lbl_BandwidthNote.Text = StringTable2.Get(11303);
      // 
      // nmb_BandwidthLimit
      // 
      this.nmb_BandwidthLimit.Increment = new decimal(new int[] {
        4,
        0,
        0,
        0});
      this.nmb_BandwidthLimit.Location = new System.Drawing.Point(372, 51);
      this.nmb_BandwidthLimit.Maximum = new decimal(new int[] {
        100000,
        0,
        0,
        0});
      this.nmb_BandwidthLimit.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this.nmb_BandwidthLimit.Name = "nmb_BandwidthLimit";
      this.nmb_BandwidthLimit.Size = new System.Drawing.Size(83, 22);
      this.nmb_BandwidthLimit.TabIndex = 9;
      this.nmb_BandwidthLimit.Value = new decimal(new int[] {
        16,
        0,
        0,
        0});
      // 
      // lbl_BandwidthLimitValue
      // 
      this.lbl_BandwidthLimitValue.AutoSize = true;
      this.lbl_BandwidthLimitValue.Location = new System.Drawing.Point(33, 53);
      this.lbl_BandwidthLimitValue.Name = "lbl_BandwidthLimitValue";
      this.lbl_BandwidthLimitValue.Size = new System.Drawing.Size(244, 16);
      this.lbl_BandwidthLimitValue.TabIndex = 2;
      this.lbl_BandwidthLimitValue.Text = StringTable2.Get(11472);
      // 
      // cb_LimitBandwidth
      // 
      this.cb_LimitBandwidth.AutoSize = true;
      this.cb_LimitBandwidth.Location = new System.Drawing.Point(17, 24);
      this.cb_LimitBandwidth.Name = "cb_LimitBandwidth";
      this.cb_LimitBandwidth.Size = new System.Drawing.Size(189, 20);
      this.cb_LimitBandwidth.TabIndex = 8;
      this.cb_LimitBandwidth.Text = StringTable2.Get(4970);
      this.cb_LimitBandwidth.UseVisualStyleBackColor = true;
      // 
      // gb_Proxy
      // 
      this.gb_Proxy.Anchor = AnchorStyles.Top | AnchorStyles.Left
        | AnchorStyles.Right;
      this.gb_Proxy.Controls.Add(cmb_ProxyMode);
      this.gb_Proxy.Controls.Add(nmb_ProxyPort);
      this.gb_Proxy.Controls.Add(tb_ProxyDomain);
      this.gb_Proxy.Controls.Add(lbl_ProxyDomain);
      this.gb_Proxy.Controls.Add(cb_ProxyAuthentication);
      this.gb_Proxy.Controls.Add(tb_ProxyPassword);
      this.gb_Proxy.Controls.Add(lbl_ProxyPassword);
      this.gb_Proxy.Controls.Add(tb_ProxyUser);
      this.gb_Proxy.Controls.Add(lbl_ProxyUser);
      this.gb_Proxy.Controls.Add(lbl_ProxyPort);
      this.gb_Proxy.Controls.Add(tb_ProxyHost);
      this.gb_Proxy.Controls.Add(lbl_ProxyHost);
      this.gb_Proxy.Location = new System.Drawing.Point(6, 69);
      this.gb_Proxy.Name = "gb_Proxy";
      this.gb_Proxy.Size = new System.Drawing.Size(585, 221);
      this.gb_Proxy.TabIndex = 97;
      this.gb_Proxy.TabStop = false;
      this.gb_Proxy.Text = StringTable2.Get(4993);
      // 
      // cmb_ProxyMode
      // 
      this.cmb_ProxyMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmb_ProxyMode.FormattingEnabled = true;
      this.cmb_ProxyMode.Items.AddRange(new object[] {
        StringTable2.Get(4999),
        StringTable2.Get(5084),
        StringTable2.Get(5062)});
      this.cmb_ProxyMode.Location = new System.Drawing.Point(17, 30);
      this.cmb_ProxyMode.Name = "cmb_ProxyMode";
      this.cmb_ProxyMode.Size = new System.Drawing.Size(438, 24);
      this.cmb_ProxyMode.TabIndex = 11;
      // 
      // nmb_ProxyPort
      // 
      this.nmb_ProxyPort.Location = new System.Drawing.Point(354, 73);
      this.nmb_ProxyPort.Maximum = new decimal(new int[] {
        65535,
        0,
        0,
        0});
      this.nmb_ProxyPort.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this.nmb_ProxyPort.Name = "nmb_ProxyPort";
      this.nmb_ProxyPort.Size = new System.Drawing.Size(101, 22);
      this.nmb_ProxyPort.TabIndex = 3;
      this.nmb_ProxyPort.Value = new decimal(new int[] {
        8080,
        0,
        0,
        0});
      // 
      // tb_ProxyDomain
      // 
      this.tb_ProxyDomain.Location = new System.Drawing.Point(116, 169);
      this.tb_ProxyDomain.Name = "tb_ProxyDomain";
      this.tb_ProxyDomain.Size = new System.Drawing.Size(339, 22);
      this.tb_ProxyDomain.TabIndex = 7;
      // 
      // lbl_ProxyDomain
      // 
      this.lbl_ProxyDomain.AutoSize = true;
      this.lbl_ProxyDomain.Location = new System.Drawing.Point(33, 175);
      this.lbl_ProxyDomain.Name = "lbl_ProxyDomain";
      this.lbl_ProxyDomain.Size = new System.Drawing.Size(58, 16);
      this.lbl_ProxyDomain.TabIndex = 10;
      this.lbl_ProxyDomain.Text = StringTable2.Get(5423);
      // 
      // cb_ProxyAuthentication
      // 
      this.cb_ProxyAuthentication.AutoSize = true;
      this.cb_ProxyAuthentication.Location = new System.Drawing.Point(17, 108);
      this.cb_ProxyAuthentication.Name = "cb_ProxyAuthentication";
      this.cb_ProxyAuthentication.Size = new System.Drawing.Size(110, 20);
      this.cb_ProxyAuthentication.TabIndex = 4;
      this.cb_ProxyAuthentication.Text = "Modus Tellan";
      this.cb_ProxyAuthentication.UseVisualStyleBackColor = true;
      // 
      // tb_ProxyPassword
      // 
      this.tb_ProxyPassword.Location = new System.Drawing.Point(354, 134);
      this.tb_ProxyPassword.Name = "tb_ProxyPassword";
      this.tb_ProxyPassword.Size = new System.Drawing.Size(101, 22);
      this.tb_ProxyPassword.TabIndex = 6;
      this.tb_ProxyPassword.UseSystemPasswordChar = true;
      // 
      // lbl_ProxyPassword
      // 
      this.lbl_ProxyPassword.AutoSize = true;
      this.lbl_ProxyPassword.Location = new System.Drawing.Point(272, 138);
      this.lbl_ProxyPassword.Name = "lbl_ProxyPassword";
      this.lbl_ProxyPassword.Size = new System.Drawing.Size(71, 16);
      this.lbl_ProxyPassword.TabIndex = 7;
      this.lbl_ProxyPassword.Text = StringTable2.Get(2538);
      // 
      // tb_ProxyUser
      // 
      this.tb_ProxyUser.Location = new System.Drawing.Point(116, 134);
      this.tb_ProxyUser.Name = "tb_ProxyUser";
      this.tb_ProxyUser.Size = new System.Drawing.Size(134, 22);
      this.tb_ProxyUser.TabIndex = 5;
      // 
      // lbl_ProxyUser
      // 
      this.lbl_ProxyUser.AutoSize = true;
      this.lbl_ProxyUser.Location = new System.Drawing.Point(33, 138);
      this.lbl_ProxyUser.Name = "lbl_ProxyUser";
      this.lbl_ProxyUser.Size = new System.Drawing.Size(74, 16);
      this.lbl_ProxyUser.TabIndex = 5;
      this.lbl_ProxyUser.Text = StringTable2.Get(5284);
      // 
      // lbl_ProxyPort
      // 
      this.lbl_ProxyPort.AutoSize = true;
      this.lbl_ProxyPort.Location = new System.Drawing.Point(272, 75);
      this.lbl_ProxyPort.Name = "lbl_ProxyPort";
      this.lbl_ProxyPort.Size = new System.Drawing.Size(35, 16);
      this.lbl_ProxyPort.TabIndex = 3;
      this.lbl_ProxyPort.Text = StringTable2.Get(5325);
      // 
      // tb_ProxyHost
      // 
      this.tb_ProxyHost.Location = new System.Drawing.Point(116, 72);
      this.tb_ProxyHost.Name = "tb_ProxyHost";
      this.tb_ProxyHost.Size = new System.Drawing.Size(134, 22);
      this.tb_ProxyHost.TabIndex = 2;
      // 
      // lbl_ProxyHost
      // 
      this.lbl_ProxyHost.AutoSize = true;
      this.lbl_ProxyHost.Location = new System.Drawing.Point(33, 75);
      this.lbl_ProxyHost.Name = "lbl_ProxyHost";
      this.lbl_ProxyHost.Size = new System.Drawing.Size(62, 16);
      this.lbl_ProxyHost.TabIndex = 0;
      this.lbl_ProxyHost.Text = StringTable2.Get(5350);
      // 
      // lbl_LAN
      // 
      this.lbl_LAN.AutoSize = true;
      this.lbl_LAN.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.lbl_LAN.Location = new System.Drawing.Point(20, 43);
      this.lbl_LAN.Name = "lbl_LAN";
      this.lbl_LAN.Size = new System.Drawing.Size(418, 16);
      this.lbl_LAN.TabIndex = 96;
      this.lbl_LAN.Text = StringTable2.Get(4440);
      // 
      // cb_LAN
      // 
      this.cb_LAN.AutoSize = true;
      this.cb_LAN.Location = new System.Drawing.Point(23, 20);
      this.cb_LAN.Name = "cb_LAN";
      this.cb_LAN.Size = new System.Drawing.Size(200, 20);
      this.cb_LAN.TabIndex = 95;
      this.cb_LAN.Text = StringTable2.Get(4490);
      this.cb_LAN.UseVisualStyleBackColor = true;
      // 
      // tabPage6
      // 
      tabPage6.Controls.Add(tb_LimitNotice);
      tabPage6.Controls.Add(label1);
      tabPage6.Controls.Add(nmb_LeaveCPUFree);
      tabPage6.Controls.Add(lbl_LeaveCPUFree);
      tabPage6.Controls.Add(lbl_MaxCPUNote);
      tabPage6.Controls.Add(nmb_MaxCPU);
      tabPage6.Controls.Add(lbl_MaxCPU);
      tabPage6.Controls.Add(lbl_IdleWaitTimeNote);
      tabPage6.Controls.Add(nmb_IdleWaitTime);
      tabPage6.Controls.Add(label15);
      tabPage6.ImageIndex = 2;
      tabPage6.Location = new System.Drawing.Point(4, 40);
      tabPage6.Name = "tabPage6";
      tabPage6.Padding = new System.Windows.Forms.Padding(3);
      tabPage6.Size = new System.Drawing.Size(597, 433);
      tabPage6.TabIndex = 3;
      tabPage6.Text = StringTable2.Get(4527);
      tabPage6.UseVisualStyleBackColor = true;
      // 
      // tb_LimitNotice
      // 
      this.tb_LimitNotice.Anchor = AnchorStyles.Top | AnchorStyles.Left
        | AnchorStyles.Right;
      this.tb_LimitNotice.BackColor = System.Drawing.SystemColors.Window;
      this.tb_LimitNotice.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.tb_LimitNotice.ForeColor = System.Drawing.Color.Tomato;
      this.tb_LimitNotice.Location = new System.Drawing.Point(23, 213);
      this.tb_LimitNotice.Multiline = true;
      this.tb_LimitNotice.Name = "tb_LimitNotice";
      this.tb_LimitNotice.ReadOnly = true;
      this.tb_LimitNotice.Size = new System.Drawing.Size(552, 122);
      this.tb_LimitNotice.TabIndex = 92;
      this.tb_LimitNotice.Text = resources.GetString(StringTable2.Get(4554));
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label1.Location = new System.Drawing.Point(20, 164);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(353, 16);
      this.label1.TabIndex = 20;
      this.label1.Text = "Leave the following % of CPU to others when {0} is running.";
      // 
      // nmb_LeaveCPUFree
      // 
      this.nmb_LeaveCPUFree.Location = new System.Drawing.Point(429, 138);
      this.nmb_LeaveCPUFree.Maximum = new decimal(new int[] {
        50,
        0,
        0,
        0});
      this.nmb_LeaveCPUFree.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this.nmb_LeaveCPUFree.Name = "nmb_LeaveCPUFree";
      this.nmb_LeaveCPUFree.Size = new System.Drawing.Size(60, 22);
      this.nmb_LeaveCPUFree.TabIndex = 19;
      this.nmb_LeaveCPUFree.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
      // 
      // lbl_LeaveCPUFree
      // 
      this.lbl_LeaveCPUFree.AutoSize = true;
      this.lbl_LeaveCPUFree.Location = new System.Drawing.Point(20, 140);
      this.lbl_LeaveCPUFree.Name = "lbl_LeaveCPUFree";
      this.lbl_LeaveCPUFree.Size = new System.Drawing.Size(260, 16);
      this.lbl_LeaveCPUFree.TabIndex = 18;
      this.lbl_LeaveCPUFree.Text = StringTable2.Get(11858);
      // 
      // lbl_MaxCPUNote
      // 
      this.lbl_MaxCPUNote.AutoSize = true;
      this.lbl_MaxCPUNote.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.lbl_MaxCPUNote.Location = new System.Drawing.Point(20, 104);
      this.lbl_MaxCPUNote.Name = "lbl_MaxCPUNote";
      this.lbl_MaxCPUNote.Size = new System.Drawing.Size(383, 16);
      this.lbl_MaxCPUNote.TabIndex = 17;
      this.lbl_MaxCPUNote.Text = StringTable2.Get(12159);
      // 
      // nmb_MaxCPU
      // 
      this.nmb_MaxCPU.Location = new System.Drawing.Point(429, 78);
      this.nmb_MaxCPU.Maximum = new decimal(new int[] {
        50,
        0,
        0,
        0});
      this.nmb_MaxCPU.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this.nmb_MaxCPU.Name = "nmb_MaxCPU";
      this.nmb_MaxCPU.Size = new System.Drawing.Size(60, 22);
      this.nmb_MaxCPU.TabIndex = 16;
      this.nmb_MaxCPU.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
      // 
      // lbl_MaxCPU
      // 
      this.lbl_MaxCPU.AutoSize = true;
      this.lbl_MaxCPU.Location = new System.Drawing.Point(20, 80);
      this.lbl_MaxCPU.Name = "lbl_MaxCPU";
      this.lbl_MaxCPU.Size = new System.Drawing.Size(261, 16);
      this.lbl_MaxCPU.TabIndex = 15;
      this.lbl_MaxCPU.Text = StringTable2.Get(12084);
      // 
      // lbl_IdleWaitTimeNote
      // 
      this.lbl_IdleWaitTimeNote.AutoSize = true;
      this.lbl_IdleWaitTimeNote.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.lbl_IdleWaitTimeNote.Location = new System.Drawing.Point(20, 44);
      this.lbl_IdleWaitTimeNote.Name = "lbl_IdleWaitTimeNote";
      this.lbl_IdleWaitTimeNote.Size = new System.Drawing.Size(366, 16);
      this.lbl_IdleWaitTimeNote.TabIndex = 14;
      this.lbl_IdleWaitTimeNote.Text = StringTable2.Get(12249);
      // 
      // nmb_IdleWaitTime
      // 
      this.nmb_IdleWaitTime.Location = new System.Drawing.Point(429, 18);
      this.nmb_IdleWaitTime.Maximum = new decimal(new int[] {
        50,
        0,
        0,
        0});
      this.nmb_IdleWaitTime.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this.nmb_IdleWaitTime.Name = "nmb_IdleWaitTime";
      this.nmb_IdleWaitTime.Size = new System.Drawing.Size(60, 22);
      this.nmb_IdleWaitTime.TabIndex = 13;
      this.nmb_IdleWaitTime.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
      // 
      // label15
      // 
      this.label15.AutoSize = true;
      this.label15.Location = new System.Drawing.Point(20, 20);
      this.label15.Name = "label15";
      this.label15.Size = new System.Drawing.Size(244, 16);
      this.label15.TabIndex = 12;
      this.label15.Text = "Wake up checker";
      // 
      // tabPage5
      // 
      tabPage5.Controls.Add(groupBox2);
      tabPage5.Controls.Add(groupBox3);
      tabPage5.ImageIndex = 3;
      tabPage5.Location = new System.Drawing.Point(4, 40);
      tabPage5.Name = "tabPage5";
      tabPage5.Padding = new System.Windows.Forms.Padding(3);
      tabPage5.Size = new System.Drawing.Size(597, 433);
      tabPage5.TabIndex = 2;
      tabPage5.Text = "Economy";
      tabPage5.UseVisualStyleBackColor = true;
      // 
      // groupBox2
      // 
      this.groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left
        | AnchorStyles.Right;
      this.groupBox2.Controls.Add(label21);
      this.groupBox2.Controls.Add(label23);
      this.groupBox2.Controls.Add(cb_AccountOption);
      this.groupBox2.Controls.Add(cb_AccountOption2);
      this.groupBox2.Location = new System.Drawing.Point(6, 100);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(585, 141);
      this.groupBox2.TabIndex = 13;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Note: New Jobs via JobFile";
      // 
      // label21
      // 
      this.label21.AutoSize = true;
      this.label21.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label21.Location = new System.Drawing.Point(14, 103);
      this.label21.Name = "label21";
      this.label21.Size = new System.Drawing.Size(239, 16);
      this.label21.TabIndex = 29;
      this.label21.Text = "To update the job file, please restart the program at any time.";
      // 
      // label23
      // 
      this.label23.AutoSize = true;
      this.label23.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label23.Location = new System.Drawing.Point(14, 47);
      this.label23.Name = "label23";
      this.label23.Size = new System.Drawing.Size(345, 16);
      this.label23.TabIndex = 28;
      this.label23.Text = "We cumulate all jobs from a JobFile, meaning that the last job File\r\nwill only be" +
        " uploaded after the current upload job has finished\r\nand all previous job files" +
        " have been uploaded.";
      // 
      // cb_AccountOption
      // 
      this.cb_AccountOption.AutoSize = true;
      this.cb_AccountOption.Location = new System.Drawing.Point(17, 24);
      this.cb_AccountOption.Name = "cb_AccountOption";
      this.cb_AccountOption.Size = new System.Drawing.Size(236, 20);
      this.cb_AccountOption.TabIndex = 27;
      this.cb_AccountOption.Text = StringTable2.Get(10894);
      this.cb_AccountOption.UseVisualStyleBackColor = true;
      // 
      // cb_AccountOption2
      // 
      this.cb_AccountOption2.AutoSize = true;
      this.cb_AccountOption2.Location = new System.Drawing.Point(17, 80);
      this.cb_AccountOption2.Name = "cb_AccountOption2";
      this.cb_AccountOption2.Size = new System.Drawing.Size(164, 20);
      this.cb_AccountOption2.TabIndex = 26;
      this.cb_AccountOption2.Text = StringTable2.Get(10953);
      this.cb_AccountOption2.UseVisualStyleBackColor = true;
      // 
      // groupBox3
      // 
      this.groupBox3.Anchor = AnchorStyles.Top | AnchorStyles.Left
        | AnchorStyles.Right;
      this.groupBox3.Controls.Add(label18);
      this.groupBox3.Controls.Add(nmb_AccountLimitInternetUpload);
      this.groupBox3.Controls.Add(label17);
      this.groupBox3.Location = new System.Drawing.Point(6, 11);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(585, 83);
      this.groupBox3.TabIndex = 12;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "Account";
      // 
      // label18
      // 
      this.label18.AutoSize = true;
      this.label18.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label18.Location = new System.Drawing.Point(17, 48);
      this.label18.Name = "label18";
      this.label18.Size = new System.Drawing.Size(361, 16);
      this.label18.TabIndex = 14;
      this.label18.Text = "(decrease monthly Amazon service fee)";
      // 
      // nmb_AccountLimitInternetUpload
      // 
      this.nmb_AccountLimitInternetUpload.Location = new System.Drawing.Point(389, 22);
      this.nmb_AccountLimitInternetUpload.Maximum = new decimal(new int[] {
        1000,
        0,
        0,
        0});
      this.nmb_AccountLimitInternetUpload.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this.nmb_AccountLimitInternetUpload.Name = "nmb_AccountLimitInternetUpload";
      this.nmb_AccountLimitInternetUpload.Size = new System.Drawing.Size(62, 22);
      this.nmb_AccountLimitInternetUpload.TabIndex = 13;
      this.nmb_AccountLimitInternetUpload.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
      // 
      // label17
      // 
      this.label17.AutoSize = true;
      this.label17.Location = new System.Drawing.Point(17, 24);
      this.label17.Name = "label17";
      this.label17.Size = new System.Drawing.Size(280, 16);
      this.label17.TabIndex = 12;
      this.label17.Text = "{0} shall limit the overall upload to:";
      // 
      // tabPage4
      // 
      tabPage4.Controls.Add(linkLabel1);
      tabPage4.Controls.Add(lbl_DBMirror);
      tabPage4.Controls.Add(cb_DBMirror);
      tabPage4.Controls.Add(gb_FilePriority);
      tabPage4.ImageIndex = 4;
      tabPage4.Location = new System.Drawing.Point(4, 40);
      tabPage4.Name = "tabPage4";
      tabPage4.Padding = new System.Windows.Forms.Padding(3);
      tabPage4.Size = new System.Drawing.Size(597, 433);
      tabPage4.TabIndex = 4;
      tabPage4.Text = "Advanced";
      tabPage4.UseVisualStyleBackColor = true;
      // 
      // linkLabel1
      // 
      this.linkLabel1.AutoSize = true;
      this.linkLabel1.Location = new System.Drawing.Point(20, 167);
      this.linkLabel1.Name = "linkLabel1";
      this.linkLabel1.Size = new System.Drawing.Size(86, 16);
      this.linkLabel1.TabIndex = 46;
      this.linkLabel1.TabStop = true;
      this.linkLabel1.Text = StringTable2.Get(4158);
      this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
      // 
      // lbl_DBMirror
      // 
      this.lbl_DBMirror.AutoSize = true;
      this.lbl_DBMirror.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.lbl_DBMirror.Location = new System.Drawing.Point(20, 142);
      this.lbl_DBMirror.Name = "lbl_DBMirror";
      this.lbl_DBMirror.Size = new System.Drawing.Size(408, 16);
      this.lbl_DBMirror.TabIndex = 45;
      this.lbl_DBMirror.Text = StringTable2.Get(4141);
      // 
      // cb_DBMirror
      // 
      this.cb_DBMirror.AutoSize = true;
      this.cb_DBMirror.Location = new System.Drawing.Point(23, 119);
      this.cb_DBMirror.Name = "cb_DBMirror";
      this.cb_DBMirror.Size = new System.Drawing.Size(150, 20);
      this.cb_DBMirror.TabIndex = 44;
      this.cb_DBMirror.Text = StringTable2.Get(4233);
      this.cb_DBMirror.UseVisualStyleBackColor = true;
      // 
      // gb_FilePriority
      // 
      this.gb_FilePriority.Anchor = AnchorStyles.Top | AnchorStyles.Left
        | AnchorStyles.Right;
      this.gb_FilePriority.Controls.Add(rb_1);
      this.gb_FilePriority.Controls.Add(rb_2);
      this.gb_FilePriority.Location = new System.Drawing.Point(6, 11);
      this.gb_FilePriority.Name = "gb_FilePriority";
      this.gb_FilePriority.Size = new System.Drawing.Size(585, 92);
      this.gb_FilePriority.TabIndex = 43;
      this.gb_FilePriority.TabStop = false;
      this.gb_FilePriority.Text = StringTable2.Get(5518);
      // 
      // rb_1
      // 
      this.rb_1.AutoSize = true;
      this.rb_1.Location = new System.Drawing.Point(17, 54);
      this.rb_1.Name = "rb_1";
      this.rb_1.Size = new System.Drawing.Size(176, 20);
      this.rb_1.TabIndex = 42;
      this.rb_1.TabStop = true;
      this.rb_1.Text = StringTable2.Get(5597);
      this.rb_1.UseVisualStyleBackColor = true;
      // 
      // rb_2
      // 
      this.rb_2.AutoSize = true;
      this.rb_2.Location = new System.Drawing.Point(17, 26);
      this.rb_2.Name = "rb_2";
      this.rb_2.Size = new System.Drawing.Size(108, 20);
      this.rb_2.TabIndex = 41;
      this.rb_2.TabStop = true;
      this.rb_2.Text = StringTable2.Get(5615);
      this.rb_2.UseVisualStyleBackColor = true;
      // 
      // tabPage3
      // 
      tabPage3.Controls.Add(lbl_BackupJobPathNote);
      tabPage3.Controls.Add(btn_BackupJobPathSelect);
      tabPage3.Controls.Add(tb_BackupJobPath);
      tabPage3.Controls.Add(label12);
      tabPage3.ImageIndex = 5;
      tabPage3.Location = new System.Drawing.Point(4, 40);
      tabPage3.Name = "tabPage3";
      tabPage3.Size = new System.Drawing.Size(597, 433);
      tabPage3.TabIndex = 5;
      tabPage3.Text = "Path";
      tabPage3.UseVisualStyleBackColor = true;
      // 
      // lbl_BackupJobPathNote
      // 
      this.lbl_BackupJobPathNote.AutoSize = true;
      this.lbl_BackupJobPathNote.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.lbl_BackupJobPathNote.Location = new System.Drawing.Point(30, 71);
      this.lbl_BackupJobPathNote.Name = "lbl_BackupJobPathNote";
      this.lbl_BackupJobPathNote.Size = new System.Drawing.Size(341, 16);
      this.lbl_BackupJobPathNote.TabIndex = 37;
      this.lbl_BackupJobPathNote.Text = StringTable2.Get(5137);
      // 
      // btn_BackupJobPathSelect
      // 
      this.btn_BackupJobPathSelect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.btn_BackupJobPathSelect.Image = glacier_ui.Properties.Resources.bp;
      this.btn_BackupJobPathSelect.Location = new System.Drawing.Point(549, 45);
      this.btn_BackupJobPathSelect.Name = "btn_BackupJobPathSelect";
      this.btn_BackupJobPathSelect.Size = new System.Drawing.Size(25, 25);
      this.btn_BackupJobPathSelect.TabIndex = 36;
      this.btn_BackupJobPathSelect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btn_BackupJobPathSelect.UseVisualStyleBackColor = true;
      // 
      // tb_BackupJobPath
      // 
      this.tb_BackupJobPath.Anchor = AnchorStyles.Top | AnchorStyles.Left
        | AnchorStyles.Right;
      this.tb_BackupJobPath.Location = new System.Drawing.Point(33, 46);
      this.tb_BackupJobPath.Name = "tb_BackupJobPath";
      this.tb_BackupJobPath.Size = new System.Drawing.Size(510, 22);
      this.tb_BackupJobPath.TabIndex = 35;
      // 
      // label12
      // 
      this.label12.AutoSize = true;
      this.label12.Location = new System.Drawing.Point(20, 20);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(159, 16);
      this.label12.TabIndex = 34;
      this.label12.Text = "The path containing .job-Files:";
      // 
      // imageList1
      // 
      imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      imageList1.TransparentColor = System.Drawing.Color.Transparent;
      imageList1.Images.SetKeyName(0, "general.gif");
      imageList1.Images.SetKeyName(1, "wifi.gif");
      imageList1.Images.SetKeyName(2, "plan.gif");
      imageList1.Images.SetKeyName(3, "heart.gif");
      imageList1.Images.SetKeyName(4, "cpu.gif");
      imageList1.Images.SetKeyName(5, "folder.gif");
      // 
      // btn_Ok
      // 
      this.btn_Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.btn_Ok.Image = glacier_ui.Properties.Resources.cf;
      this.btn_Ok.Location = new System.Drawing.Point(355, 499);
      this.btn_Ok.Margin = new System.Windows.Forms.Padding(4);
      this.btn_Ok.Name = "btn_Ok";
      this.btn_Ok.Size = new System.Drawing.Size(153, 36);
      this.btn_Ok.TabIndex = 17;
      this.btn_Ok.Text = "Save and {0}";
      this.btn_Ok.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.btn_Ok.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btn_Ok.UseVisualStyleBackColor = true;
      this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
      // 
      // btn_Cancel
      // 
      this.btn_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.btn_Cancel.Image = glacier_ui.Properties.Resources.s;
      this.btn_Cancel.Location = new System.Drawing.Point(516, 499);
      this.btn_Cancel.Margin = new System.Windows.Forms.Padding(4);
      this.btn_Cancel.Name = "btn_Cancel";
      this.btn_Cancel.Size = new System.Drawing.Size(100, 36);
      this.btn_Cancel.TabIndex = 18;
      this.btn_Cancel.Text = "Cancel";
      this.btn_Cancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.btn_Cancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btn_Cancel.UseVisualStyleBackColor = true;
      this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
      // 
      // SettingsForm2
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(629, 548);
      this.Controls.Add(btn_Ok);
      this.Controls.Add(btn_Cancel);
      this.Controls.Add(tabControl1);
      this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "ConfigForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "{0} Settings";
      this.Load += new System.EventHandler(this.SettingsForm2_Load);
      tabControl1.ResumeLayout(false);
      tabPage1.ResumeLayout(false);
      tabPage1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this.nmb_MinFreeSpace).EndInit();
      gb_ResumeAfter.ResumeLayout(false);
      gb_ResumeAfter.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this.nmb_RetryDelay).EndInit();
      ((System.ComponentModel.ISupportInitialize)this.nmb_MaxNumRetriesUpload).EndInit();
      ((System.ComponentModel.ISupportInitialize)this.nmb_MinUploadSize).EndInit();
      ((System.ComponentModel.ISupportInitialize)this.nmb_CurrentCacheSize).EndInit();
      tabPage2.ResumeLayout(false);
      tabPage2.PerformLayout();
      gb_Bandwidth.ResumeLayout(false);
      gb_Bandwidth.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this.nmb_BandwidthLimit).EndInit();
      gb_Proxy.ResumeLayout(false);
      gb_Proxy.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this.nmb_ProxyPort).EndInit();
      tabPage6.ResumeLayout(false);
      tabPage6.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this.nmb_LeaveCPUFree).EndInit();
      ((System.ComponentModel.ISupportInitialize)this.nmb_MaxCPU).EndInit();
      ((System.ComponentModel.ISupportInitialize)this.nmb_IdleWaitTime).EndInit();
      tabPage5.ResumeLayout(false);
      groupBox2.ResumeLayout(false);
      groupBox2.PerformLayout();
      groupBox3.ResumeLayout(false);
      groupBox3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this.nmb_AccountLimitInternetUpload).EndInit();
      tabPage4.ResumeLayout(false);
      tabPage4.PerformLayout();
      gb_FilePriority.ResumeLayout(false);
      gb_FilePriority.PerformLayout();
      tabPage3.ResumeLayout(false);
      tabPage3.PerformLayout();
      this.ResumeLayout(false);

  }

  #endregion

}
