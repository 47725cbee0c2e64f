/*
 * Edits one ListEntry (region, name, path pattern, compression level, password and watch flag) in
 * a modal form. The constructor builds the controls, fills the region list, loads either a blank
 * or a given entry through the Settings setter, and only then wires the event handlers and syncs
 * widget state. The Settings getter rebuilds a fresh ListEntry from the controls on every read.
 * The three browse buttons share one folder picker that writes its choice back into the region,
 * name and path fields. OK stays disabled unless compression or encryption is on, and encryption
 * also needs a non-empty password.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zlib;
using System;

public class SettingsDialog : BaseForm {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox pb_icon;
    private System.Windows.Forms.Label lbl_subtitle;
    private System.Windows.Forms.Label lbl_title;
    private System.Windows.Forms.Button dialog_btn_cancel;
    private System.Windows.Forms.Button dialog_btn_ok;
    private SeparatorLine pb_h_separator;
    private System.Windows.Forms.TextBox tb_name;
    private System.Windows.Forms.TextBox tb_path;
    private System.Windows.Forms.Label lbl_path;
    private System.Windows.Forms.Label lbl_path_note;
    private System.Windows.Forms.Label lbl_name;
    private System.Windows.Forms.Label lbl_name_note;
    private HoverLinkLabel lbl_help_link;
    private System.Windows.Forms.CheckBox chb_watch;
    private System.Windows.Forms.Label lbl_watch_note;
    private System.Windows.Forms.Button btn_browse;
    private System.Windows.Forms.TabPage tab_encryption;
    private System.Windows.Forms.CheckBox cb_encryption;
    private System.Windows.Forms.TabPage tab_compression;
    private System.Windows.Forms.CheckBox cb_compression;
    private System.Windows.Forms.TabControl tab_options;
    private System.Windows.Forms.Label lbl_compression_level;
    private System.Windows.Forms.TrackBar tb_compression_level;
    private System.Windows.Forms.Label lbl_compression_low;
    private System.Windows.Forms.Label lbl_compression_high;
    private System.Windows.Forms.Label lbl_password_note;
    private System.Windows.Forms.Label lbl_password;
    private PasswordTextBox tb_password;
    private System.Windows.Forms.Label lbl_compression_value;
    private System.Windows.Forms.ComboBox cb_region;
    private System.Windows.Forms.Label lbl_region;
    private System.Windows.Forms.Label lbl_region_note;
    private System.Windows.Forms.Button btn_browse_name;
    private System.Windows.Forms.Button btn_browse_region;
    /// <summary>
    /// The first combo item is the extra entry added in InitControls, so index 0 yields a null
    /// RegionCode. Compression is the trackbar value (1 to 9) only while its box is checked, else
    /// 0; for example, checked at 6 gives (CompressionLevel)6. Password is null whenever encryption
    /// is off.
    /// </summary>
    public ListEntry Settings {
        get {
            return new ListEntry {
                RegionCode = ((this.cb_region.SelectedIndex > 0) ? Maintenance.PathHelper.GetRegionCodeByName(this.cb_region.Text) : (string)null), 
                Name = this.tb_name.Text, 
                PathPattern = this.tb_path.Text, 
                Compression = (CompressionLevel)(this.cb_compression.Checked ? this.tb_compression_level.Value : 0), 
                Password = (this.cb_encryption.Checked ? this.tb_password.Text : (string)null), 
                WatchChanges = this.chb_watch.Checked
            };
        }
        // The setter is the reverse of the getter: an empty RegionCode selects the first combo
        // item rather than any region.
        set {
            if (!string.IsNullOrEmpty(value.RegionCode)) {
                this.cb_region.Text = Maintenance.PathHelper.GetRegionNameByCode(value.RegionCode);
            } else {
                this.cb_region.SelectedIndex = 0;
            }
            this.tb_name.Text = value.Name;
            this.tb_path.Text = value.PathPattern;
            // A level of 0 or less means compression is off. The trackbar is written only when the
            // box is checked, because TrackBar rejects values outside its 1..9 range, and 0 would
            // fall outside it.
            this.cb_compression.Checked = (int)value.Compression > 0;
            if (this.cb_compression.Checked) {
                this.tb_compression_level.Value = (int)value.Compression;
            }
            // An empty password unchecks encryption but leaves whatever text tb_password already
            // holds.
            this.cb_encryption.Checked = !string.IsNullOrEmpty(value.Password);
            if (this.cb_encryption.Checked) {
                this.tb_password.Text = value.Password;
            }
            this.chb_watch.Checked = value.WatchChanges;
        }
    }
    /// <summary>
    /// InitControls must run before Settings is assigned, so the region combo already holds its
    /// items when the setter maps a code to a name.
    /// </summary>
    public SettingsDialog(ListEntry entry) : base(new System.Drawing.Size(675, 745)) {
        this.InitializeComponent();
        this.RestoreSizeAndPosition();
        this.InitControls();
        if (entry == null) {
            // If the new entry's RegionCode is empty, the setter replaces the default region that
            // InitControls picked with the first item.
            this.Settings = new ListEntry();
            this.Text = StringResources.GetString(28453);
            this.lbl_title.Text = StringResources.GetString(28613);
            this.lbl_subtitle.Text = StringResources.GetString(28563);
            this.dialog_btn_ok.Text = StringResources.GetString(28417);
            this.pb_icon.Image = global::glacier_ui.Properties.Resources.BitmapResource21;
            this.lbl_help_link.Click += (sender, e) => HelpLauncher.Open(ReportTexts.ConnectionSlow);
        } else {
            this.Settings = entry;
            this.Text = StringResources.GetString(28504);
            this.lbl_title.Text = StringResources.GetString(28504);
            this.lbl_subtitle.Text = StringResources.GetString(28532);
            this.dialog_btn_ok.Text = StringResources.GetString(26068);
            this.pb_icon.Image = global::glacier_ui.Properties.Resources.BitmapResource22;
            this.lbl_help_link.Click += (sender, e) => HelpLauncher.Open(ReportTexts.ConnectionOk);
        }
        // Handlers are attached only after the values are loaded, so loading fires none of them;
        // UpdateWidgetsState then applies the enable rules once by hand.
        this.InitUIEvents();
        this.UpdateWidgetsState();
    }
    /// <summary>
    /// Item 0 is a fixed resource string, not a region name; the Settings getter relies on this
    /// position.
    /// </summary>
    private void InitControls() {
        this.cb_region.Items.Add(StringResources.GetString(28297));
        this.cb_region.Items.AddRange(Maintenance.PathHelper.RegionNames);
        this.cb_region.Text = Maintenance.PathHelper.GetRegionNameByCode(AppContext3.Current.Account.DefaultRegionCode);
    }
    /// <summary>
    /// tb_compression_level gets two ValueChanged handlers, which run in subscription order: the
    /// value label first, then the restriction check.
    /// </summary>
    private void InitUIEvents() {
        this.tb_name.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleTextboxKeyPress);
        this.tb_path.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleTextboxKeyPress);
        this.tb_password.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleTextboxKeyPress);
        this.tb_password.TextChanged += new System.EventHandler(this.tb_password_TextChanged);
        this.btn_browse_region.Click += new System.EventHandler(this.btn_browse_region_Click);
        this.btn_browse_name.Click += new System.EventHandler(this.btn_browse_name_Click);
        this.btn_browse.Click += new System.EventHandler(this.btn_browse_Click);
        this.cb_compression.CheckedChanged += new System.EventHandler(this.cb_compression_CheckedChanged);
        this.cb_encryption.CheckedChanged += new System.EventHandler(this.cb_encryption_CheckedChanged);
        this.tb_compression_level.ValueChanged += new System.EventHandler(this.ValueChanged_UpdatePreview);
        this.dialog_btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
        this.dialog_btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
        this.tb_compression_level.ValueChanged += new System.EventHandler(this.tb_compression_level_ValueChanged);
    }
    /// <summary>
    /// Enables each option group's widgets from its own checkbox, then refreshes the OK button and
    /// the level label.
    /// </summary>
    private void UpdateWidgetsState() {
        this.lbl_compression_level.Enabled = this.cb_compression.Checked;
        this.tb_compression_level.Enabled = this.cb_compression.Checked;
        this.lbl_compression_low.Enabled = this.cb_compression.Checked;
        this.lbl_compression_high.Enabled = this.cb_compression.Checked;
        this.lbl_compression_value.Enabled = this.cb_compression.Checked;
        this.lbl_password.Enabled = this.cb_encryption.Checked;
        this.tb_password.Enabled = this.cb_encryption.Checked;
        this.UpdateBtnState();
        this.UpdateCompression();
    }
    /// <summary>
    /// Example: compression on, encryption on, empty password gives false, because the &amp;=
    /// applies whenever encryption is checked, whatever compression says.
    /// </summary>
    private void UpdateBtnState() {
        this.dialog_btn_ok.Enabled = this.cb_compression.Checked || this.cb_encryption.Checked;
        if (this.cb_encryption.Checked) {
            this.dialog_btn_ok.Enabled &= !string.IsNullOrEmpty(this.tb_password.Text);
        }
    }
    private void UpdateCompression() {
        this.lbl_compression_value.Text = this.tb_compression_level.Value.ToString();
    }
    /// <summary>
    /// KeyPress fires before the typed character reaches the text, so this refresh sees the old
    /// text; for the password box, TextChanged refreshes the button again afterwards. Enter (char
    /// 13) triggers the OK button's click.
    /// </summary>
    private void HandleTextboxKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
        if (e.KeyChar == 13) {
            this.dialog_btn_ok.PerformClick();
        }
        this.UpdateBtnState();
    }
    /// <summary>
    /// Trailing '*' characters are trimmed from the path so the browser opens on the folder itself.
    /// The region code is read through the Settings getter, which builds a whole ListEntry. On any
    /// result but OK, all fields stay as they were.
    /// </summary>
    private void HandleBrowseFolder() {
        var browser = new ResourceBrowserForm(new AppContext(this.Settings.RegionCode, this.tb_name.Text), this.tb_path.Text.TrimEnd(new char[1] {'*'}), true);
        if (browser.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
            return;
        }
        this.cb_region.Text = Maintenance.PathHelper.GetRegionNameByCode(browser.SelectedItem.RegionCode);
        this.tb_name.Text = browser.SelectedItem.Name;
        this.tb_path.Text = AppState.GetPath(browser.SelectedGroup) + StringResources.GetString(32570);
    }
    /// <summary>
    /// Frees the designer component container, if any, before the base form cleans up.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && this.components != null) {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Designer layout; most names and texts come from StringResources. The trackbar range of 1..9
    /// with a default of 6 is what the Settings setter and the restriction check depend on.
    /// </summary>
    private void InitializeComponent() {
        this.pb_icon = new System.Windows.Forms.PictureBox();
        this.lbl_subtitle = new System.Windows.Forms.Label();
        this.lbl_title = new System.Windows.Forms.Label();
        this.dialog_btn_cancel = new System.Windows.Forms.Button();
        this.dialog_btn_ok = new System.Windows.Forms.Button();
        this.pb_h_separator = new SeparatorLine();
        this.tb_name = new System.Windows.Forms.TextBox();
        this.tb_path = new System.Windows.Forms.TextBox();
        this.lbl_path = new System.Windows.Forms.Label();
        this.lbl_path_note = new System.Windows.Forms.Label();
        this.lbl_name = new System.Windows.Forms.Label();
        this.lbl_name_note = new System.Windows.Forms.Label();
        this.lbl_help_link = new HoverLinkLabel();
        this.chb_watch = new System.Windows.Forms.CheckBox();
        this.lbl_watch_note = new System.Windows.Forms.Label();
        this.btn_browse = new System.Windows.Forms.Button();
        this.tab_encryption = new System.Windows.Forms.TabPage();
        this.lbl_password_note = new System.Windows.Forms.Label();
        this.tb_password = new PasswordTextBox();
        this.lbl_password = new System.Windows.Forms.Label();
        this.cb_encryption = new System.Windows.Forms.CheckBox();
        this.tab_compression = new System.Windows.Forms.TabPage();
        this.lbl_compression_value = new System.Windows.Forms.Label();
        this.lbl_compression_high = new System.Windows.Forms.Label();
        this.lbl_compression_low = new System.Windows.Forms.Label();
        this.lbl_compression_level = new System.Windows.Forms.Label();
        this.tb_compression_level = new System.Windows.Forms.TrackBar();
        this.cb_compression = new System.Windows.Forms.CheckBox();
        this.tab_options = new System.Windows.Forms.TabControl();
        this.cb_region = new System.Windows.Forms.ComboBox();
        this.lbl_region = new System.Windows.Forms.Label();
        this.lbl_region_note = new System.Windows.Forms.Label();
        this.btn_browse_name = new System.Windows.Forms.Button();
        this.btn_browse_region = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize)(this.pb_icon)).BeginInit();
        this.tab_encryption.SuspendLayout();
        this.tab_compression.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.tb_compression_level)).BeginInit();
        this.tab_options.SuspendLayout();
        this.SuspendLayout();
        //
        // pb_icon
        // 
        this.pb_icon.Location = new System.Drawing.Point(16, 15);
        this.pb_icon.Margin = new System.Windows.Forms.Padding(4);
        this.pb_icon.Name = StringResources.GetString(27842);
        this.pb_icon.Size = new System.Drawing.Size(48, 48);
        this.pb_icon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pb_icon.TabIndex = 0;
        this.pb_icon.TabStop = false;
        //
        // lbl_subtitle
        // 
        this.lbl_subtitle.AutoSize = true;
        this.lbl_subtitle.Location = new System.Drawing.Point(79, 47);
        this.lbl_subtitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lbl_subtitle.Name = StringResources.GetString(25583);
        this.lbl_subtitle.Size = new System.Drawing.Size(163, 16);
        this.lbl_subtitle.TabIndex = 4;
        this.lbl_subtitle.Text = StringResources.GetString(27745);
        //
        // lbl_title
        // 
        this.lbl_title.AutoSize = true;
        this.lbl_title.Font = new System.Drawing.Font(StringResources.GetString(25245), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.lbl_title.Location = new System.Drawing.Point(79, 15);
        this.lbl_title.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lbl_title.Name = StringResources.GetString(25919);
        this.lbl_title.Size = new System.Drawing.Size(187, 16);
        this.lbl_title.TabIndex = 14;
        this.lbl_title.Text = StringResources.GetString(27703);
        //
        // dialog_btn_cancel
        // 
        this.dialog_btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.dialog_btn_cancel.Image = global::glacier_ui.Properties.Resources.BitmapResource18;
        this.dialog_btn_cancel.Location = new System.Drawing.Point(548, 658);
        this.dialog_btn_cancel.Margin = new System.Windows.Forms.Padding(4);
        this.dialog_btn_cancel.Name = StringResources.GetString(25052);
        this.dialog_btn_cancel.Size = new System.Drawing.Size(100, 36);
        this.dialog_btn_cancel.TabIndex = 16;
        this.dialog_btn_cancel.Text = StringResources.GetString(25346);
        this.dialog_btn_cancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.dialog_btn_cancel.UseVisualStyleBackColor = true;
        //
        // dialog_btn_ok
        // 
        this.dialog_btn_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.dialog_btn_ok.Image = global::glacier_ui.Properties.Resources.BitmapResource74;
        this.dialog_btn_ok.Location = new System.Drawing.Point(392, 658);
        this.dialog_btn_ok.Margin = new System.Windows.Forms.Padding(4);
        this.dialog_btn_ok.Name = StringResources.GetString(26901);
        this.dialog_btn_ok.Size = new System.Drawing.Size(148, 36);
        this.dialog_btn_ok.TabIndex = 15;
        this.dialog_btn_ok.Text = StringResources.GetString(27727);
        this.dialog_btn_ok.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.dialog_btn_ok.UseVisualStyleBackColor = true;
        //
        // pb_h_separator
        // 
        this.pb_h_separator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.pb_h_separator.Location = new System.Drawing.Point(16, 81);
        this.pb_h_separator.Name = StringResources.GetString(24897);
        this.pb_h_separator.Size = new System.Drawing.Size(630, 2);
        this.pb_h_separator.TabIndex = 35;
        this.pb_h_separator.TabStop = false;
        //
        // tb_name
        // 
        this.tb_name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.tb_name.Location = new System.Drawing.Point(34, 215);
        this.tb_name.Name = StringResources.GetString(21389);
        this.tb_name.Size = new System.Drawing.Size(562, 22);
        this.tb_name.TabIndex = 0;
        //
        // tb_path
        // 
        this.tb_path.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.tb_path.Location = new System.Drawing.Point(34, 307);
        this.tb_path.Name = StringResources.GetString(21491);
        this.tb_path.Size = new System.Drawing.Size(562, 22);
        this.tb_path.TabIndex = 1;
        //
        // lbl_path
        // 
        this.lbl_path.AutoSize = true;
        this.lbl_path.Location = new System.Drawing.Point(13, 281);
        this.lbl_path.Name = StringResources.GetString(27773);
        this.lbl_path.Size = new System.Drawing.Size(167, 16);
        this.lbl_path.TabIndex = 55;
        this.lbl_path.Text = StringResources.GetString(20540);
        //
        // lbl_path_note
        // 
        this.lbl_path_note.AutoSize = true;
        this.lbl_path_note.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.lbl_path_note.Location = new System.Drawing.Point(31, 337);
        this.lbl_path_note.Name = StringResources.GetString(25266);
        this.lbl_path_note.Size = new System.Drawing.Size(623, 16);
        this.lbl_path_note.TabIndex = 54;
        this.lbl_path_note.Text = StringResources.GetString(20498);
        //
        // lbl_name
        // 
        this.lbl_name.AutoSize = true;
        this.lbl_name.Location = new System.Drawing.Point(13, 189);
        this.lbl_name.Name = StringResources.GetString(26325);
        this.lbl_name.Size = new System.Drawing.Size(129, 16);
        this.lbl_name.TabIndex = 53;
        this.lbl_name.Text = StringResources.GetString(21460);
        //
        // lbl_name_note
        // 
        this.lbl_name_note.AutoSize = true;
        this.lbl_name_note.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.lbl_name_note.Location = new System.Drawing.Point(31, 245);
        this.lbl_name_note.Name = StringResources.GetString(25176);
        this.lbl_name_note.Size = new System.Drawing.Size(539, 16);
        this.lbl_name_note.TabIndex = 52;
        this.lbl_name_note.Text = StringResources.GetString(21440);
        //
        // lbl_help_link
        // 
        this.lbl_help_link.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.lbl_help_link.AutoSize = true;
        this.lbl_help_link.Location = new System.Drawing.Point(574, 9);
        this.lbl_help_link.Name = StringResources.GetString(25890);
        this.lbl_help_link.Size = new System.Drawing.Size(73, 16);
        this.lbl_help_link.TabIndex = 17;
        this.lbl_help_link.TabStop = true;
        this.lbl_help_link.Text = StringResources.GetString(26059);
        //
        // chb_watch
        // 
        this.chb_watch.AutoSize = true;
        this.chb_watch.Location = new System.Drawing.Point(16, 591);
        this.chb_watch.Name = StringResources.GetString(20897);
        this.chb_watch.Size = new System.Drawing.Size(78, 20);
        this.chb_watch.TabIndex = 14;
        this.chb_watch.Text = StringResources.GetString(31309);
        this.chb_watch.UseVisualStyleBackColor = true;
        //
        // lbl_watch_note
        // 
        this.lbl_watch_note.AutoSize = true;
        this.lbl_watch_note.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.lbl_watch_note.Location = new System.Drawing.Point(13, 616);
        this.lbl_watch_note.Name = StringResources.GetString(25043);
        this.lbl_watch_note.Size = new System.Drawing.Size(519, 16);
        this.lbl_watch_note.TabIndex = 66;
        this.lbl_watch_note.Text = StringResources.GetString(20945);
        //
        // btn_browse
        // 
        this.btn_browse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btn_browse.Image = global::glacier_ui.Properties.Resources.BitmapResource15;
        this.btn_browse.Location = new System.Drawing.Point(611, 305);
        this.btn_browse.Margin = new System.Windows.Forms.Padding(4);
        this.btn_browse.Name = StringResources.GetString(20853);
        this.btn_browse.Size = new System.Drawing.Size(32, 27);
        this.btn_browse.TabIndex = 2;
        this.btn_browse.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.btn_browse.UseVisualStyleBackColor = true;
        //
        // tab_encryption
        // 
        this.tab_encryption.BackColor = System.Drawing.SystemColors.Control;
        this.tab_encryption.Controls.Add(this.lbl_password_note);
        this.tab_encryption.Controls.Add(this.tb_password);
        this.tab_encryption.Controls.Add(this.lbl_password);
        this.tab_encryption.Controls.Add(this.cb_encryption);
        this.tab_encryption.Location = new System.Drawing.Point(4, 25);
        this.tab_encryption.Name = StringResources.GetString(20679);
        this.tab_encryption.Padding = new System.Windows.Forms.Padding(3);
        this.tab_encryption.Size = new System.Drawing.Size(616, 168);
        this.tab_encryption.TabIndex = 1;
        this.tab_encryption.Text = StringResources.GetString(20535);
        //
        // lbl_password_note
        // 
        this.lbl_password_note.AutoSize = true;
        this.lbl_password_note.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.lbl_password_note.Location = new System.Drawing.Point(18, 120);
        this.lbl_password_note.Name = StringResources.GetString(21202);
        this.lbl_password_note.Size = new System.Drawing.Size(292, 16);
        this.lbl_password_note.TabIndex = 53;
        this.lbl_password_note.Text = StringResources.GetString(21184);
        //
        // tb_password
        // 
        this.tb_password.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.tb_password.Location = new System.Drawing.Point(18, 86);
        this.tb_password.Name = StringResources.GetString(21009);
        this.tb_password.Size = new System.Drawing.Size(527, 22);
        this.tb_password.TabIndex = 25;
        this.tb_password.UseSystemPasswordChar = true;
        //
        // lbl_password
        // 
        this.lbl_password.AutoSize = true;
        this.lbl_password.Location = new System.Drawing.Point(15, 60);
        this.lbl_password.Name = StringResources.GetString(21002);
        this.lbl_password.Size = new System.Drawing.Size(136, 16);
        this.lbl_password.TabIndex = 24;
        this.lbl_password.Text = StringResources.GetString(21160);
        //
        // cb_encryption
        // 
        this.cb_encryption.AutoSize = true;
        this.cb_encryption.Location = new System.Drawing.Point(18, 20);
        this.cb_encryption.Name = StringResources.GetString(21123);
        this.cb_encryption.Size = new System.Drawing.Size(204, 20);
        this.cb_encryption.TabIndex = 14;
        this.cb_encryption.Text = StringResources.GetString(21233);
        this.cb_encryption.UseVisualStyleBackColor = true;
        //
        // tab_compression
        // 
        this.tab_compression.BackColor = System.Drawing.SystemColors.Control;
        this.tab_compression.Controls.Add(this.lbl_compression_value);
        this.tab_compression.Controls.Add(this.lbl_compression_high);
        this.tab_compression.Controls.Add(this.lbl_compression_low);
        this.tab_compression.Controls.Add(this.lbl_compression_level);
        this.tab_compression.Controls.Add(this.tb_compression_level);
        this.tab_compression.Controls.Add(this.cb_compression);
        this.tab_compression.Location = new System.Drawing.Point(4, 25);
        this.tab_compression.Name = StringResources.GetString(20831);
        this.tab_compression.Padding = new System.Windows.Forms.Padding(3);
        this.tab_compression.Size = new System.Drawing.Size(616, 168);
        this.tab_compression.TabIndex = 0;
        this.tab_compression.Text = StringResources.GetString(20815);
        //
        // lbl_compression_value
        // 
        this.lbl_compression_value.Anchor = System.Windows.Forms.AnchorStyles.Right;
        this.lbl_compression_value.AutoSize = true;
        this.lbl_compression_value.Location = new System.Drawing.Point(588, 93);
        this.lbl_compression_value.Name = StringResources.GetString(21171);
        this.lbl_compression_value.Size = new System.Drawing.Size(22, 16);
        this.lbl_compression_value.TabIndex = 28;
        this.lbl_compression_value.Text = StringResources.GetString(20884);
        //
        // lbl_compression_high
        // 
        this.lbl_compression_high.AutoSize = true;
        this.lbl_compression_high.Location = new System.Drawing.Point(495, 130);
        this.lbl_compression_high.Name = StringResources.GetString(20881);
        this.lbl_compression_high.Size = new System.Drawing.Size(115, 16);
        this.lbl_compression_high.TabIndex = 27;
        this.lbl_compression_high.Text = StringResources.GetString(20876);
        //
        // lbl_compression_low
        // 
        this.lbl_compression_low.AutoSize = true;
        this.lbl_compression_low.Location = new System.Drawing.Point(15, 130);
        this.lbl_compression_low.Name = StringResources.GetString(20987);
        this.lbl_compression_low.Size = new System.Drawing.Size(76, 16);
        this.lbl_compression_low.TabIndex = 26;
        this.lbl_compression_low.Text = StringResources.GetString(20972);
        //
        // lbl_compression_level
        // 
        this.lbl_compression_level.AutoSize = true;
        this.lbl_compression_level.Location = new System.Drawing.Point(15, 60);
        this.lbl_compression_level.Name = StringResources.GetString(21347);
        this.lbl_compression_level.Size = new System.Drawing.Size(171, 16);
        this.lbl_compression_level.TabIndex = 25;
        this.lbl_compression_level.Text = StringResources.GetString(21341);
        //
        // tb_compression_level
        // 
        this.tb_compression_level.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.tb_compression_level.Location = new System.Drawing.Point(18, 82);
        this.tb_compression_level.Maximum = 9;
        this.tb_compression_level.Minimum = 1;
        this.tb_compression_level.Name = StringResources.GetString(21683);
        this.tb_compression_level.Size = new System.Drawing.Size(555, 45);
        this.tb_compression_level.TabIndex = 5;
        this.tb_compression_level.TickStyle = System.Windows.Forms.TickStyle.Both;
        this.tb_compression_level.Value = 6;
        //
        // cb_compression
        // 
        this.cb_compression.AutoSize = true;
        this.cb_compression.Location = new System.Drawing.Point(18, 20);
        this.cb_compression.Name = StringResources.GetString(21090);
        this.cb_compression.Size = new System.Drawing.Size(221, 20);
        this.cb_compression.TabIndex = 4;
        this.cb_compression.Text = StringResources.GetString(21087);
        this.cb_compression.UseVisualStyleBackColor = true;
        //
        // tab_options
        // 
        this.tab_options.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.tab_options.Controls.Add(this.tab_compression);
        this.tab_options.Controls.Add(this.tab_encryption);
        this.tab_options.Location = new System.Drawing.Point(19, 379);
        this.tab_options.Name = StringResources.GetString(21439);
        this.tab_options.SelectedIndex = 0;
        this.tab_options.Size = new System.Drawing.Size(624, 197);
        this.tab_options.TabIndex = 3;
        //
        // cb_region
        // 
        this.cb_region.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.cb_region.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cb_region.FormattingEnabled = true;
        this.cb_region.Location = new System.Drawing.Point(34, 123);
        this.cb_region.Name = StringResources.GetString(26194);
        this.cb_region.Size = new System.Drawing.Size(562, 24);
        this.cb_region.TabIndex = 69;
        //
        // lbl_region
        // 
        this.lbl_region.AutoSize = true;
        this.lbl_region.Location = new System.Drawing.Point(13, 97);
        this.lbl_region.Name = StringResources.GetString(25567);
        this.lbl_region.Size = new System.Drawing.Size(101, 16);
        this.lbl_region.TabIndex = 68;
        this.lbl_region.Text = StringResources.GetString(20847);
        //
        // lbl_region_note
        // 
        this.lbl_region_note.AutoSize = true;
        this.lbl_region_note.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.lbl_region_note.Location = new System.Drawing.Point(31, 157);
        this.lbl_region_note.Name = StringResources.GetString(20647);
        this.lbl_region_note.Size = new System.Drawing.Size(390, 16);
        this.lbl_region_note.TabIndex = 67;
        this.lbl_region_note.Text = StringResources.GetString(20640);
        //
        // btn_browse_name
        // 
        this.btn_browse_name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btn_browse_name.Image = global::glacier_ui.Properties.Resources.BitmapResource15;
        this.btn_browse_name.Location = new System.Drawing.Point(611, 213);
        this.btn_browse_name.Margin = new System.Windows.Forms.Padding(4);
        this.btn_browse_name.Name = StringResources.GetString(20717);
        this.btn_browse_name.Size = new System.Drawing.Size(32, 27);
        this.btn_browse_name.TabIndex = 70;
        this.btn_browse_name.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.btn_browse_name.UseVisualStyleBackColor = true;
        //
        // btn_browse_region
        // 
        this.btn_browse_region.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btn_browse_region.Image = global::glacier_ui.Properties.Resources.BitmapResource15;
        this.btn_browse_region.Location = new System.Drawing.Point(611, 121);
        this.btn_browse_region.Margin = new System.Windows.Forms.Padding(4);
        this.btn_browse_region.Name = StringResources.GetString(21498);
        this.btn_browse_region.Size = new System.Drawing.Size(32, 27);
        this.btn_browse_region.TabIndex = 71;
        this.btn_browse_region.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.btn_browse_region.UseVisualStyleBackColor = true;
        //
        // SettingsDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(659, 707);
        this.Controls.Add(this.btn_browse_region);
        this.Controls.Add(this.btn_browse_name);
        this.Controls.Add(this.cb_region);
        this.Controls.Add(this.lbl_region);
        this.Controls.Add(this.lbl_region_note);
        this.Controls.Add(this.tab_options);
        this.Controls.Add(this.btn_browse);
        this.Controls.Add(this.lbl_watch_note);
        this.Controls.Add(this.chb_watch);
        this.Controls.Add(this.lbl_help_link);
        this.Controls.Add(this.tb_name);
        this.Controls.Add(this.tb_path);
        this.Controls.Add(this.lbl_path);
        this.Controls.Add(this.lbl_path_note);
        this.Controls.Add(this.lbl_name);
        this.Controls.Add(this.lbl_name_note);
        this.Controls.Add(this.pb_h_separator);
        this.Controls.Add(this.dialog_btn_ok);
        this.Controls.Add(this.dialog_btn_cancel);
        this.Controls.Add(this.lbl_title);
        this.Controls.Add(this.lbl_subtitle);
        this.Controls.Add(this.pb_icon);
        this.Font = new System.Drawing.Font(StringResources.GetString(25245), 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringResources.GetString(21410);
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringResources.GetString(27880);
        ((System.ComponentModel.ISupportInitialize)(this.pb_icon)).EndInit();
        this.tab_encryption.ResumeLayout(false);
        this.tab_encryption.PerformLayout();
        this.tab_compression.ResumeLayout(false);
        this.tab_compression.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.tb_compression_level)).EndInit();
        this.tab_options.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    /// <summary>
    /// Keeps the OK button in step with the password as it is typed or pasted.
    /// </summary>
    private void tb_password_TextChanged(object sender, System.EventArgs e) {
        this.UpdateBtnState();
    }
    /// <summary>
    /// All three browse buttons open the same picker, which can change region, name and path
    /// together.
    /// </summary>
    private void btn_browse_region_Click(object sender, System.EventArgs e) {
        this.HandleBrowseFolder();
    }
    private void btn_browse_name_Click(object sender, System.EventArgs e) {
        this.HandleBrowseFolder();
    }
    private void btn_browse_Click(object sender, System.EventArgs e) {
        this.HandleBrowseFolder();
    }
    /// <summary>
    /// Toggling compression enables or disables the level widgets and re-checks the OK rule.
    /// </summary>
    private void cb_compression_CheckedChanged(object sender, System.EventArgs e) {
        this.UpdateWidgetsState();
    }
    /// <summary>
    /// Toggling encryption enables or disables the password box and re-checks the OK rule.
    /// </summary>
    private void cb_encryption_CheckedChanged(object sender, System.EventArgs e) {
        this.UpdateWidgetsState();
    }
    /// <summary>
    /// Shows the current trackbar value as a number.
    /// </summary>
    private void ValueChanged_UpdatePreview(object sender, System.EventArgs e) {
        this.UpdateCompression();
    }
    /// <summary>
    /// Sets the result before closing so that ShowDialog returns OK.
    /// </summary>
    private void btn_ok_Click(object sender, System.EventArgs e) {
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.Close();
    }
    /// <summary>
    /// Sets the result before closing so that ShowDialog returns Cancel.
    /// </summary>
    private void btn_cancel_Click(object sender, System.EventArgs e) {
        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.Close();
    }
    /// <summary>
    /// When KeyRequest.IsRestricted is true, any level other than 6 shows a Yes/No message, Yes
    /// opens help, and either answer puts the level back to 6. That reset raises ValueChanged
    /// again; this handler then returns at once, and the label handler shows 6.
    /// </summary>
    private void tb_compression_level_ValueChanged(object sender, System.EventArgs e) {
        if (!KeyRequest.IsRestricted || this.tb_compression_level.Value == 6) {
            return;
        }
        System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(global::glacier_ui.Properties.Resources.TextResource09 + StringResources.GetString(31572) + global::glacier_ui.Properties.Resources.TextResource05, ReportTexts.Banner, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk);
        if (System.Windows.Forms.DialogResult.Yes == result) {
            HelpLauncher.Open(ReportTexts.Prompt(StringResources.GetString(21678)));
        }
        this.tb_compression_level.Value = 6;
    }
}
