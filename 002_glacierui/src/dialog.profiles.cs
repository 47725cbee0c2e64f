/*
 * Dialog for creating or editing one PhoneNumberMatch record. The constructor picks new or edit
 * texts, image and help link depending on whether a record is passed. It then fills the entry list
 * and loads the record into the controls through the ConnectionSettings setter, and only after
 * that attaches most event handlers and syncs enabled states. While the dialog is open, the
 * checkboxes, secret box and track bar drive UpdateControlStates and UpdateOkButton, and the three
 * browse buttons share one picker. ConnectionSettings reads the current control values back into a
 * new record.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class SettingsForm3 : SettingsForm
{
    /// <summary>
    /// ConnectionSettings stores tbIncludeFileSpec's text as Password and tbSecret's text as
    /// RemotePath, so these controls do not map to the record by their names.
    /// </summary>
    private IContainer components; private PictureBox pbIcon; private Label lWelcome1; private Label lWelcome2; private Button bCancel; private Button bOK; private DividerLine lHLine1; private TextBox tbProfileName; private TextBox tbIncludeFileSpec; private Label lIncludeFileSpec; private Label lIncludeFileSpecHint; private Label lProfileName; private Label lProfileNameHint; private ActionHost llHelp; private CheckBox cbStore; private Label lNote; private Button bBrowseFileSpec; private TabPage tpEncryption; private CheckBox cbUseCertificate; private TabPage tpCompression; private CheckBox cbCompress; private TabControl tcProfileOptions; private Label lCompressionLevel; private TrackBar tbCompressionLevel; private Label lFastest; private Label lStrongest; private Label lSecurityNote; private Label lSecret; private PasswordTextBox tbSecret; private Label lCompressionValue; private ComboBox cbEntryName; private Label lEntryName; private Label lEntryNameHint; private Button bBrowseProfile; private Button bBrowseEntry;

    /// <summary>
    /// The getter builds a new record on every read, so each read reflects the controls at that
    /// moment.
    /// </summary>
    public PhoneNumberMatch ConnectionSettings
    {
        get
        {
            // Selecting the placeholder at index 0 gives a null Host. With cbCompress off,
            // Compression is 0 whatever the slider shows; with it on and the slider at 7,
            // Compression is 7.
            return new PhoneNumberMatch() { Host = cbEntryName.SelectedIndex <= 0 ? null : NameFormatter.ValueFormatter.d(cbEntryName.Text), UserName = tbProfileName.Text, Password = tbIncludeFileSpec.Text, Compression = (Ionic.Zlib.CompressionLevel)(cbCompress.Checked ? tbCompressionLevel.Value : 0), RemotePath = cbUseCertificate.Checked ? tbSecret.Text : null, Enabled = cbStore.Checked };
        }
        set
        {
            // An empty Host selects the placeholder that PopulateEntries puts at index 0, so the
            // list must be filled before this setter runs.
            if (string.IsNullOrEmpty(value.Host)) { cbEntryName.SelectedIndex = 0; } else { cbEntryName.Text = NameFormatter.ValueFormatter.e(value.Host); }
            tbProfileName.Text = value.UserName; tbIncludeFileSpec.Text = value.Password; cbCompress.Checked = (int)value.Compression > 0;
            // The slider is set only for positive levels because its range is 1–9, and TrackBar
            // throws on values outside that range.
            if (cbCompress.Checked) { tbCompressionLevel.Value = (int)value.Compression; }
            cbUseCertificate.Checked = !string.IsNullOrEmpty(value.RemotePath);
            // When RemotePath is empty, tbSecret keeps its earlier text, but the getter ignores it
            // while cbUseCertificate is off.
            if (cbUseCertificate.Checked) { tbSecret.Text = value.RemotePath; }
            cbStore.Checked = value.Enabled;
        }
    }

    public SettingsForm3(PhoneNumberMatch settings) : base(new System.Drawing.Size(675, 745))
    {
        // The controls must exist before the list is filled, and the list must be filled before
        // ConnectionSettings is assigned below.
        InitializeComponent(); RestoreSizeAndPosition(); PopulateEntries();
        if (settings == null)
        {
            ConnectionSettings = new PhoneNumberMatch();
            pbIcon.Image = global::glacier_ui.Properties.Resources.ImageV; lWelcome2.Text = StringTable2.a(30718); lWelcome1.Text = StringTable2.a(29726); this.Text = StringTable2.a(29772); bOK.Text = StringTable2.a(29792);
            llHelp.Click += new System.EventHandler(OnHelpNewClick);
        }
        else
        {
            ConnectionSettings = settings;
            pbIcon.Image = global::glacier_ui.Properties.Resources.ImageW; lWelcome2.Text = StringTable2.a(29853); lWelcome1.Text = StringTable2.a(29886); this.Text = StringTable2.a(29853); bOK.Text = StringTable2.a(27402);
            llHelp.Click += new System.EventHandler(OnHelpEditClick);
        }
        // Handlers are attached after the record is loaded, so the setter's checkbox and slider
        // changes trigger none of them, including the level reset. UpdateControlStates then syncs
        // all enabled states once.
        WireEvents(); UpdateControlStates();
    }
    private void PopulateEntries()
    {
        // Index 0 is a placeholder that the getter maps to a null Host.
        cbEntryName.Items.Add(StringTable2.a(30396));
        foreach (string s in NameFormatter.ValueFormatter.k_)
            cbEntryName.Items.Add(s);
        // This preselection is overwritten when the constructor assigns ConnectionSettings.
        cbEntryName.Text = NameFormatter.ValueFormatter.e(AppSettings.Instance.Theme.a);
    }
    private void WireEvents()
    {
        tbProfileName.KeyPress += new KeyPressEventHandler(OnKeyPress); // profile name 
        tbIncludeFileSpec.KeyPress += new KeyPressEventHandler(OnKeyPress); // include file spec 
        tbSecret.KeyPress += new KeyPressEventHandler(OnKeyPress); // encrypt password 
        tbSecret.TextChanged += new System.EventHandler(OnSecretChanged); // encrypt password 
        bBrowseEntry.Click += new System.EventHandler(OnBrowseEntryClick);
        bBrowseProfile.Click += new System.EventHandler(OnBrowseProfileClick);
        bBrowseFileSpec.Click += new System.EventHandler(OnBrowseFileSpecClick); // include file spec 
        cbCompress.CheckedChanged += new System.EventHandler(OnCompressCheckedChanged);
        cbUseCertificate.CheckedChanged += new System.EventHandler(OnCertificateCheckedChanged); // use certificate encryption 
        tbCompressionLevel.ValueChanged += new System.EventHandler(OnCompressionLevelChanged); // compression level 
        bOK.Click += new System.EventHandler(OnOkClick); // OK 
        bCancel.Click += new System.EventHandler(OnCancelClick); // CANCEL 
        // Subscribed after OnCompressionLevelChanged, so the label updates first. The reset to 6
        // raises ValueChanged again, which runs both handlers once more.
        tbCompressionLevel.ValueChanged += new System.EventHandler(OnCompressionLevelCheck); // compression level 
    }
    private void UpdateControlStates() { lCompressionLevel.Enabled = cbCompress.Checked; tbCompressionLevel.Enabled = cbCompress.Checked; lFastest.Enabled = cbCompress.Checked; lStrongest.Enabled = cbCompress.Checked; lCompressionValue.Enabled = cbCompress.Checked; lSecret.Enabled = cbUseCertificate.Checked; tbSecret.Enabled = cbUseCertificate.Checked; this.UpdateOkButton(); this.UpdateCompressionLabel(); }
    /// <summary>
    /// OK needs at least one option checked, plus a non-empty secret when certificate use is on.
    /// For example, compression on, certificate on and an empty secret leaves OK disabled.
    /// </summary>
    private void UpdateOkButton() { bOK.Enabled = cbCompress.Checked || cbUseCertificate.Checked; if (cbUseCertificate.Checked) { bOK.Enabled &= !string.IsNullOrEmpty(tbSecret.Text); } }
    private void UpdateCompressionLabel() { lCompressionValue.Text = tbCompressionLevel.Value.ToString(); }
    /// <summary>
    /// KeyPress fires before the character reaches the box, so this check sees the earlier text.
    /// The secret box is rechecked by its TextChanged handler.
    /// </summary>
    private void OnKeyPress(object sender, KeyPressEventArgs e) { char key = e.KeyChar; if (key == (char)Keys.Return) bOK.PerformClick(); this.UpdateOkButton(); }
    private void BrowseEntry()
    {
        // TrimEnd removes every trailing asterisk, so "C:\Data\*" is passed as "C:\Data\". On OK,
        // the entry, name and file spec are all replaced from the picker's selection.
        using (EntryBrowserForm browser = new EntryBrowserForm(new TaskContext(ConnectionSettings.Host, tbProfileName.Text), tbIncludeFileSpec.Text.TrimEnd('*'), true))
        if (browser.ShowDialog() == DialogResult.OK) { cbEntryName.Text = NameFormatter.ValueFormatter.e(browser.selectedEntry.a); tbProfileName.Text = browser.selectedEntry.b; tbIncludeFileSpec.Text = FileWriter.EnsureTrailingBackslash(browser.selectedPath) + StringTable2.a(22383); }
    }
    protected override void Dispose(bool disposing) { if (disposing && (components != null)) { components.Dispose(); } base.Dispose(disposing); }

    /// <summary>
    /// The designer sets the slider range to 1–9 with 6 as the default. That range is why a
    /// Compression of 0 can stand for "off".
    /// </summary>
    private void InitializeComponent()
    { // required method for Designer support - do not modify 
		this.pbIcon = new System.Windows.Forms.PictureBox(); this.lWelcome1 = new System.Windows.Forms.Label(); this.lWelcome2 = new System.Windows.Forms.Label(); this.bCancel = new System.Windows.Forms.Button(); this.bOK = new System.Windows.Forms.Button(); this.lHLine1 = new DividerLine(); this.tbProfileName = new System.Windows.Forms.TextBox(); this.tbIncludeFileSpec = new System.Windows.Forms.TextBox(); this.lIncludeFileSpec = new System.Windows.Forms.Label(); this.lIncludeFileSpecHint = new System.Windows.Forms.Label(); this.lProfileName = new System.Windows.Forms.Label(); this.lProfileNameHint = new System.Windows.Forms.Label(); this.llHelp = new ActionHost(); this.cbStore = new System.Windows.Forms.CheckBox(); this.lNote = new System.Windows.Forms.Label(); this.bBrowseFileSpec = new System.Windows.Forms.Button(); this.tpEncryption = new System.Windows.Forms.TabPage(); this.lSecurityNote = new System.Windows.Forms.Label(); this.tbSecret = new PasswordTextBox(); this.lSecret = new System.Windows.Forms.Label(); this.cbUseCertificate = new System.Windows.Forms.CheckBox(); this.tpCompression = new System.Windows.Forms.TabPage(); this.lCompressionValue = new System.Windows.Forms.Label(); this.lStrongest = new System.Windows.Forms.Label(); this.lFastest = new System.Windows.Forms.Label(); this.lCompressionLevel = new System.Windows.Forms.Label(); this.tbCompressionLevel = new System.Windows.Forms.TrackBar(); this.cbCompress = new System.Windows.Forms.CheckBox(); this.tcProfileOptions = new System.Windows.Forms.TabControl(); this.cbEntryName = new System.Windows.Forms.ComboBox(); this.lEntryName = new System.Windows.Forms.Label(); this.lEntryNameHint = new System.Windows.Forms.Label(); this.bBrowseProfile = new System.Windows.Forms.Button(); this.bBrowseEntry = new System.Windows.Forms.Button(); ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit(); this.tpEncryption.SuspendLayout(); this.tpCompression.SuspendLayout(); ((System.ComponentModel.ISupportInitialize)(this.tbCompressionLevel)).BeginInit(); this.tcProfileOptions.SuspendLayout(); this.SuspendLayout();
        // 
		// pbIcon 
		// 
		this.pbIcon.Location = new System.Drawing.Point(16, 15); this.pbIcon.Margin = new System.Windows.Forms.Padding(4); this.pbIcon.Name = StringTable2.a(30672); this.pbIcon.Size = new System.Drawing.Size(48, 48); this.pbIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize; this.pbIcon.TabIndex = 0; this.pbIcon.TabStop = false;
        // 
		// lWelcome1 
		// 
		this.lWelcome1.AutoSize = true; this.lWelcome1.Location = new System.Drawing.Point(79, 47); this.lWelcome1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0); this.lWelcome1.Name = StringTable2.a(21016); this.lWelcome1.Size = new System.Drawing.Size(163, 16); this.lWelcome1.TabIndex = 4; this.lWelcome1.Text = "Please type in a descriptive profile name.";
        // 
		// lWelcome2 
		// 
		this.lWelcome2.AutoSize = true; this.lWelcome2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204))); this.lWelcome2.Location = new System.Drawing.Point(79, 15); this.lWelcome2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0); this.lWelcome2.Name = StringTable2.a(25843); this.lWelcome2.Size = new System.Drawing.Size(187, 16); this.lWelcome2.TabIndex = 14; this.lWelcome2.Text = "Type in a descriptive profile name.";
        // 
		// bCancel 
		// 
		this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))); this.bCancel.Image = global::glacier_ui.Properties.Resources.ImageS; this.bCancel.Location = new System.Drawing.Point(548, 658); this.bCancel.Margin = new System.Windows.Forms.Padding(4); this.bCancel.Name = StringTable2.a(21846); this.bCancel.Size = new System.Drawing.Size(100, 36); this.bCancel.TabIndex = 16; this.bCancel.Text = "CANCEL"; this.bCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText; this.bCancel.UseVisualStyleBackColor = true;
        // 
		// bOK 
		// 
		this.bOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))); this.bOK.Image = global::glacier_ui.Properties.Resources.ImageCf; this.bOK.Location = new System.Drawing.Point(392, 658); this.bOK.Margin = new System.Windows.Forms.Padding(4); this.bOK.Name = StringTable2.a(27609); this.bOK.Size = new System.Drawing.Size(148, 36); this.bOK.TabIndex = 15; this.bOK.Text = "OK, save profile"; this.bOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText; this.bOK.UseVisualStyleBackColor = true;
        // 
		// lHLine1 
		// 
		this.lHLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))); this.lHLine1.Location = new System.Drawing.Point(16, 81); this.lHLine1.Name = StringTable2.a(20487); this.lHLine1.Size = new System.Drawing.Size(630, 2); this.lHLine1.TabIndex = 35; this.lHLine1.TabStop = false;
        // 
		// tbProfileName 
		// 
		this.tbProfileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))); this.tbProfileName.Location = new System.Drawing.Point(34, 215); this.tbProfileName.Name = StringTable2.a(30147); this.tbProfileName.Size = new System.Drawing.Size(562, 22); this.tbProfileName.TabIndex = 0;
        // 
		// tbIncludeFileSpec 
		// 
		this.tbIncludeFileSpec.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))); this.tbIncludeFileSpec.Location = new System.Drawing.Point(34, 307); this.tbIncludeFileSpec.Name = StringTable2.a(30205); this.tbIncludeFileSpec.Size = new System.Drawing.Size(562, 22); this.tbIncludeFileSpec.TabIndex = 1;
        // 
		// lIncludeFileSpec 
		// 
		this.lIncludeFileSpec.AutoSize = true; this.lIncludeFileSpec.Location = new System.Drawing.Point(13, 281); this.lIncludeFileSpec.Name = StringTable2.a(29898); this.lIncludeFileSpec.Size = new System.Drawing.Size(167, 16); this.lIncludeFileSpec.TabIndex = 55; this.lIncludeFileSpec.Text = "Include File &Specification:";
        // 
		// lIncludeFileSpecHint 
		// 
		this.lIncludeFileSpecHint.AutoSize = true; this.lIncludeFileSpecHint.ForeColor = System.Drawing.SystemColors.ControlDark; this.lIncludeFileSpecHint.Location = new System.Drawing.Point(31, 337); this.lIncludeFileSpecHint.Name = StringTable2.a(21171); this.lIncludeFileSpecHint.Size = new System.Drawing.Size(623, 16); this.lIncludeFileSpecHint.TabIndex = 54; this.lIncludeFileSpecHint.Text = "Specifying * includes all folders, files and blanks. Use - to exclude e.g. -*.tmp.";
        // 
		// lProfileName 
		// 
		this.lProfileName.AutoSize = true; this.lProfileName.Location = new System.Drawing.Point(13, 189); this.lProfileName.Name = StringTable2.a(25689); this.lProfileName.Size = new System.Drawing.Size(129, 16); this.lProfileName.TabIndex = 53; this.lProfileName.Text = "Profile Name:";
        // 
		// lProfileNameHint 
		// 
		this.lProfileNameHint.AutoSize = true; this.lProfileNameHint.ForeColor = System.Drawing.SystemColors.ControlDark; this.lProfileNameHint.Location = new System.Drawing.Point(31, 245); this.lProfileNameHint.Name = StringTable2.a(21370); this.lProfileNameHint.Size = new System.Drawing.Size(539, 16); this.lProfileNameHint.TabIndex = 52; this.lProfileNameHint.Text = "A descriptive name to save this profile under, e.g. Daily, Monthly or Yearly backup" + "";
        // 
		// llHelp 
		// 
		this.llHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))); this.llHelp.AutoSize = true; this.llHelp.Location = new System.Drawing.Point(574, 9); this.llHelp.Name = StringTable2.a(21918); this.llHelp.Size = new System.Drawing.Size(73, 16); this.llHelp.TabIndex = 17; ((System.Windows.Forms.Label)this.llHelp).TabStop = true; this.llHelp.Text = StringTable2.a(26398);
        // 
		// cbStore 
		// 
		this.cbStore.AutoSize = true; this.cbStore.Location = new System.Drawing.Point(16, 591); this.cbStore.Name = StringTable2.a(29272); this.cbStore.Size = new System.Drawing.Size(78, 20); this.cbStore.TabIndex = 14; this.cbStore.Text = "&Store zip"; this.cbStore.UseVisualStyleBackColor = true;
        // 
		// lNote 
		// 
		this.lNote.AutoSize = true; this.lNote.ForeColor = System.Drawing.SystemColors.ControlDark; this.lNote.Location = new System.Drawing.Point(13, 616); this.lNote.Name = StringTable2.a(21192); this.lNote.Size = new System.Drawing.Size(519, 16); this.lNote.TabIndex = 66; this.lNote.Text = StringTable2.a(30065);
        // 
		// bBrowseFileSpec 
		// 
		this.bBrowseFileSpec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))); this.bBrowseFileSpec.Image = global::glacier_ui.Properties.Resources.ImageP; this.bBrowseFileSpec.Location = new System.Drawing.Point(611, 305); this.bBrowseFileSpec.Margin = new System.Windows.Forms.Padding(4); this.bBrowseFileSpec.Name = StringTable2.a(30173); this.bBrowseFileSpec.Size = new System.Drawing.Size(32, 27); this.bBrowseFileSpec.TabIndex = 2; this.bBrowseFileSpec.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText; this.bBrowseFileSpec.UseVisualStyleBackColor = true;
        // 
		// tpEncryption 
		// 
		this.tpEncryption.BackColor = System.Drawing.SystemColors.Control; this.tpEncryption.Controls.Add(this.lSecurityNote); this.tpEncryption.Controls.Add(this.tbSecret); this.tpEncryption.Controls.Add(this.lSecret); this.tpEncryption.Controls.Add(this.cbUseCertificate); this.tpEncryption.Location = new System.Drawing.Point(4, 25); this.tpEncryption.Name = StringTable2.a(29290); this.tpEncryption.Padding = new System.Windows.Forms.Padding(3); this.tpEncryption.Size = new System.Drawing.Size(616, 168); this.tpEncryption.TabIndex = 1; this.tpEncryption.Text = "No encryption";
        // 
		// lSecurityNote 
		// 
		this.lSecurityNote.AutoSize = true; this.lSecurityNote.ForeColor = System.Drawing.SystemColors.ControlDark; this.lSecurityNote.Location = new System.Drawing.Point(18, 120); this.lSecurityNote.Name = StringTable2.a(29598); this.lSecurityNote.Size = new System.Drawing.Size(292, 16); this.lSecurityNote.TabIndex = 53; this.lSecurityNote.Text = "Use AES-256, up to 10 unencrypted files per zip ZIP.";
        // 
		// tbSecret 
		// 
		this.tbSecret.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))); this.tbSecret.Location = new System.Drawing.Point(18, 86); this.tbSecret.Name = StringTable2.a(29663); this.tbSecret.Size = new System.Drawing.Size(527, 22); this.tbSecret.TabIndex = 25; this.tbSecret.UseSystemPasswordChar = true;
        // 
		// lSecret 
		// 
		this.lSecret.AutoSize = true; this.lSecret.Location = new System.Drawing.Point(15, 60); this.lSecret.Name = StringTable2.a(29638); this.lSecret.Size = new System.Drawing.Size(136, 16); this.lSecret.TabIndex = 24; this.lSecret.Text = "Provide your certificate";
        // 
		// cbUseCertificate 
		// 
		this.cbUseCertificate.AutoSize = true; this.cbUseCertificate.Location = new System.Drawing.Point(18, 20); this.cbUseCertificate.Name = StringTable2.a(29211); this.cbUseCertificate.Size = new System.Drawing.Size(204, 20); this.cbUseCertificate.TabIndex = 14; this.cbUseCertificate.Text = "Use RSA certificate encryption"; this.cbUseCertificate.UseVisualStyleBackColor = true;
        // 
		// tpCompression 
		// 
		this.tpCompression.BackColor = System.Drawing.SystemColors.Control; this.tpCompression.Controls.Add(this.lCompressionValue); this.tpCompression.Controls.Add(this.lStrongest); this.tpCompression.Controls.Add(this.lFastest); this.tpCompression.Controls.Add(this.lCompressionLevel); this.tpCompression.Controls.Add(this.tbCompressionLevel); this.tpCompression.Controls.Add(this.cbCompress); this.tpCompression.Location = new System.Drawing.Point(4, 25); this.tpCompression.Name = StringTable2.a(28774); this.tpCompression.Padding = new System.Windows.Forms.Padding(3); this.tpCompression.Size = new System.Drawing.Size(616, 168); this.tpCompression.TabIndex = 0; this.tpCompression.Text = "Compression";
        // 
		// lCompressionValue 
		// 
		this.lCompressionValue.Anchor = System.Windows.Forms.AnchorStyles.Right; this.lCompressionValue.AutoSize = true; this.lCompressionValue.Location = new System.Drawing.Point(588, 93); this.lCompressionValue.Name = StringTable2.a(28802); this.lCompressionValue.Size = new System.Drawing.Size(22, 16); this.lCompressionValue.TabIndex = 28; this.lCompressionValue.Text = "99";
        // 
		// lStrongest 
		// 
		this.lStrongest.AutoSize = true; this.lStrongest.Location = new System.Drawing.Point(495, 130); this.lStrongest.Name = StringTable2.a(29665); this.lStrongest.Size = new System.Drawing.Size(115, 16); this.lStrongest.TabIndex = 27; this.lStrongest.Text = "Strongest / slowest";
        // 
		// lFastest 
		// 
		this.lFastest.AutoSize = true; this.lFastest.Location = new System.Drawing.Point(15, 130); this.lFastest.Name = StringTable2.a(28679); this.lFastest.Size = new System.Drawing.Size(76, 16); this.lFastest.TabIndex = 26; this.lFastest.Text = "Fastest, no";
        // 
		// lCompressionLevel 
		// 
		this.lCompressionLevel.AutoSize = true; this.lCompressionLevel.Location = new System.Drawing.Point(15, 60); this.lCompressionLevel.Name = StringTable2.a(28705); this.lCompressionLevel.Size = new System.Drawing.Size(171, 16); this.lCompressionLevel.TabIndex = 25; this.lCompressionLevel.Text = "Level of compression: 6";
        // 
		// tbCompressionLevel 
		// 
		this.tbCompressionLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))); this.tbCompressionLevel.Location = new System.Drawing.Point(18, 82); this.tbCompressionLevel.Maximum = 9; this.tbCompressionLevel.Minimum = 1; this.tbCompressionLevel.Name = StringTable2.a(28785); this.tbCompressionLevel.Size = new System.Drawing.Size(555, 45); this.tbCompressionLevel.TabIndex = 5; this.tbCompressionLevel.TickStyle = System.Windows.Forms.TickStyle.Both; this.tbCompressionLevel.Value = 6;
        // 
		// cbCompress 
		// 
		this.cbCompress.AutoSize = true; this.cbCompress.Location = new System.Drawing.Point(18, 20); this.cbCompress.Name = StringTable2.a(29375); this.cbCompress.Size = new System.Drawing.Size(221, 20); this.cbCompress.TabIndex = 4; this.cbCompress.Text = "Enable ZIP compression (slows)"; this.cbCompress.UseVisualStyleBackColor = true;
        // 
		// tcProfileOptions 
		// 
		this.tcProfileOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))); this.tcProfileOptions.Controls.Add(this.tpCompression); this.tcProfileOptions.Controls.Add(this.tpEncryption); this.tcProfileOptions.Location = new System.Drawing.Point(19, 379); this.tcProfileOptions.Name = StringTable2.a(29378); this.tcProfileOptions.SelectedIndex = 0; this.tcProfileOptions.Size = new System.Drawing.Size(624, 197); this.tcProfileOptions.TabIndex = 3;
        // 
		// cbEntryName 
		// 
		this.cbEntryName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))); this.cbEntryName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList; this.cbEntryName.FormattingEnabled = true; this.cbEntryName.Location = new System.Drawing.Point(34, 123); this.cbEntryName.Name = StringTable2.a(25646); this.cbEntryName.Size = new System.Drawing.Size(562, 24); this.cbEntryName.TabIndex = 69;
        // 
		// lEntryName 
		// 
		this.lEntryName.AutoSize = true; this.lEntryName.Location = new System.Drawing.Point(13, 97); this.lEntryName.Name = StringTable2.a(21459); this.lEntryName.Size = new System.Drawing.Size(101, 16); this.lEntryName.TabIndex = 68; this.lEntryName.Text = "Encryption Type:";
        // 
		// lEntryNameHint 
		// 
		this.lEntryNameHint.AutoSize = true; this.lEntryNameHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark; this.lEntryNameHint.Location = new System.Drawing.Point(31, 157); this.lEntryNameHint.Name = StringTable2.a(29439); this.lEntryNameHint.Size = new System.Drawing.Size(390, 16); this.lEntryNameHint.TabIndex = 67; this.lEntryNameHint.Text = "Encryption is recommended, else profile remains visible to anyone" + ".";
        // 
		// bBrowseProfile 
		// 
		this.bBrowseProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))); this.bBrowseProfile.Image = global::glacier_ui.Properties.Resources.ImageP; this.bBrowseProfile.Location = new System.Drawing.Point(611, 213); this.bBrowseProfile.Margin = new System.Windows.Forms.Padding(4); this.bBrowseProfile.Name = StringTable2.a(29481); this.bBrowseProfile.Size = new System.Drawing.Size(32, 27); this.bBrowseProfile.TabIndex = 70; this.bBrowseProfile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText; this.bBrowseProfile.UseVisualStyleBackColor = true;
        // 
		// bBrowseEntry 
		// 
		this.bBrowseEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))); this.bBrowseEntry.Image = global::glacier_ui.Properties.Resources.ImageP; this.bBrowseEntry.Location = new System.Drawing.Point(611, 121); this.bBrowseEntry.Margin = new System.Windows.Forms.Padding(4); this.bBrowseEntry.Name = StringTable2.a(29560); this.bBrowseEntry.Size = new System.Drawing.Size(32, 27); this.bBrowseEntry.TabIndex = 71; this.bBrowseEntry.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText; this.bBrowseEntry.UseVisualStyleBackColor = true;
        // 
		// SettingsForm3 
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font; this.ClientSize = new System.Drawing.Size(659, 707); this.Controls.Add(this.bBrowseEntry); this.Controls.Add(this.bBrowseProfile); this.Controls.Add(this.cbEntryName); this.Controls.Add(this.lEntryName); this.Controls.Add(this.lEntryNameHint); this.Controls.Add(this.tcProfileOptions); this.Controls.Add(this.bBrowseFileSpec); this.Controls.Add(this.lNote); this.Controls.Add(this.cbStore); this.Controls.Add(this.llHelp); this.Controls.Add(this.tbProfileName); this.Controls.Add(this.tbIncludeFileSpec); this.Controls.Add(this.lIncludeFileSpec); this.Controls.Add(this.lIncludeFileSpecHint); this.Controls.Add(this.lProfileName); this.Controls.Add(this.lProfileNameHint); this.Controls.Add(this.lHLine1); this.Controls.Add(this.bOK); this.Controls.Add(this.bCancel); this.Controls.Add(this.lWelcome2); this.Controls.Add(this.lWelcome1); this.Controls.Add(this.pbIcon);
		this.Font = new System.Drawing.Font("Segoe UI", 9.75F); this.Margin = new System.Windows.Forms.Padding(4); this.Name = StringTable2.a(29338); this.StartPosition = System.Windows.Forms.FormStartPosition.Manual; this.Text = StringTable2.a(26227);
    ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit(); this.tpEncryption.ResumeLayout(false); this.tpEncryption.PerformLayout(); this.tpCompression.ResumeLayout(false); this.tpCompression.PerformLayout(); ((System.ComponentModel.ISupportInitialize)(this.tbCompressionLevel)).EndInit(); this.tcProfileOptions.ResumeLayout(false); this.ResumeLayout(false); this.PerformLayout();
	}
    /// <summary>
    /// The constructor attaches this help link in new-profile mode and the next one in edit mode.
    /// </summary>
    private static void OnHelpNewClick(object sender, EventArgs e) { HelpLauncher.ShowHelpFile(ReportStrings.Link18); }
    private static void OnHelpEditClick(object sender, EventArgs e) { HelpLauncher.ShowHelpFile(ReportStrings.Link19); }
    private void OnSecretChanged(object sender, EventArgs e) { this.UpdateOkButton(); }
    private void OnBrowseEntryClick(object sender, EventArgs e) { this.BrowseEntry(); }
    private void OnBrowseProfileClick(object sender, EventArgs e) { this.BrowseEntry(); }
    /// <summary>
    /// All three browse buttons open the same picker, which fills all three fields.
    /// </summary>
    private void OnBrowseFileSpecClick(object sender, EventArgs e) { this.BrowseEntry(); }
    private void OnCompressCheckedChanged(object sender, EventArgs e) { this.UpdateControlStates(); }
    private void OnCertificateCheckedChanged(object sender, EventArgs e) { this.UpdateControlStates(); }
    private void OnCompressionLevelChanged(object sender, EventArgs e) { this.UpdateCompressionLabel(); }
    /// <summary>
    /// The form does no validation of its own here beyond OK's enabled state.
    /// </summary>
    private void OnOkClick(object sender, EventArgs e) { DialogResult = DialogResult.OK; Close(); }
    private void OnCancelClick(object sender, EventArgs e) { DialogResult = DialogResult.Cancel; Close(); }
    private void OnCompressionLevelCheck(object sender, EventArgs e)
    {
        // When ActivationCheck.IsDefault is set, any level but 6 is forced back to 6. The reset raises
        // ValueChanged again, which returns here because the value is 6, so there is no loop.
        if (!ActivationCheck.IsDefault || tbCompressionLevel.Value == 6) return;
        // The answer only decides whether help opens; the level is reset to 6 either way.
        if (MessageBox.Show(glacier_ui.Properties.Resources.TextCb + " (2-8)" + glacier_ui.Properties.Resources.TextBx, ReportStrings.DebugInfo, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes) HelpLauncher.ShowHelpFile(ReportStrings.BuildLinkMessage(StringTable2.a(28990)));
        tbCompressionLevel.Value = 6;
    }
}
