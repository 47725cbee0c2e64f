/*
 * Shows a dialog for creating or editing a Glacier account, and turns its controls back into a
 * fresh account object. The constructor builds the controls, fills the account-type list and
 * applies a layout before wiring events; in edit mode it then loads the given account through the
 * Profile setter. Choosing an account type runs UpdateLocation, which switches among three layouts
 * (full keys, config file, minimal) and then calls InitializeUI to decide whether OK and the
 * regions link are enabled. Text edits also go through InitializeUI. The regions link opens a
 * picker on a Profile snapshot and keeps the chosen region codes in the form until Profile is read
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using glacier_ui;

public class AccountSettingsForm : BaseForm {
    /// <summary>
    /// Layout for the key-based types, and also the size handed to the base constructor.
    /// ShowDynamoDbFields sets MinimumSize, Width and Height to it, so switching back from a
    /// smaller layout grows the form again.
    /// </summary>
    private static Size KeysLayoutSize = new Size (700, 700);
    
    /// <summary>
    /// Layout for the IAM-role and environment-variable types, where the key and region rows are
    /// hidden. It is 270 px shorter than the full layout, which is exactly three 90 px rows.
    /// </summary>
    private static Size MinimalLayoutSize = new Size (700, 430);
    
    /// <summary>
    /// Config-file layout height: 80 px shorter than the full layout, because the region rows are
    /// hidden and the enabled row moves up into their place.
    /// </summary>
    private static Size ConfigFileLayoutSize = new Size (700, 620);
    
    /// <summary>
    /// Copied from the edited account and written back unchanged by the Profile getter; no control
    /// shows or edits it, and it stays null for a new account.
    /// </summary>
    private string profileName;
    
    /// <summary>
    /// Only carried through from the edited account into the Profile result; the form never reads
    /// or changes the entries.
    /// </summary>
    private ManifestEntry[] archives;
    
    private IContainer components;
    
    private HoverLinkLabel infoLink;
    
    private Button okButton;
    
    private Button cancelButton;
    
    private TextBox customRegionTextBox;
    
    private CheckBox customRegionCheckBox;
    
    private TextBox accountIdTextBox;
    
    private Label accountIdLabel;
    
    private HoverLinkLabel headerHelpLink;
    
    private SeparatorLine separatorLine;
    
    private Label titleLabel;
    
    private Label subtitleLabel;
    
    private PictureBox headerPictureBox;
    
    private Label accountIdHintLabel;
    
    private TextBox accessKeyTextBox;
    
    private Label accessKeyLabel;
    
    private PasswordTextBox secretKeyTextBox;
    
    private Label secretKeyLabel;
    
    private Label customRegionHintLabel;
    
    private TextBox accessKeyHintTextBox;
    
    private TextBox secretKeyHintTextBox;
    
    private Label accountTypeHintLabel;
    
    private Label accountTypeLabel;
    
    private ComboBox accountTypeComboBox;
    
    private Label enabledHintLabel;
    
    private CheckBox enabledCheckBox;
    
    private PictureBox browsePictureBox;
    
    private HoverLinkLabel regionsLink;
    
    /// <summary>
    /// Maps between the combo text and an AccountType through AccountRegistry, in both directions.
    /// The combo is a DropDownList, so setting Text selects the matching item, and
    /// SelectedIndexChanged then re-runs UpdateLocation once events are wired.
    /// </summary>
    private AccountType SelectedAccountType {
        get { return AccountRegistry.FindAccountType (this.accountTypeComboBox.Text); }
        set { accountTypeComboBox.Text = AccountRegistry.GetAccountName (value); }
    }
    
    public GlacierAccount Profile {
        // Builds a new account object on every read, so two reads give two separate objects that
        // reflect the controls at that moment.
        get {
            GlacierAccount jg = GlacierAccount.CreateForAccountType (this.SelectedAccountType);
            jg.SecretKey = this.secretKeyTextBox.Text;
            jg.IsEnabled = enabledCheckBox.Checked;
            jg.Description = this.description;
            jg.AccountId = this.accountIdTextBox.Text;
            jg.ProfileName = this.profileName;
            jg.AccessKey = this.accessKeyTextBox.Text;
            // Region is null whenever the checkbox is unchecked, even if the box still holds text
            // from earlier.
            jg.Region = this.customRegionCheckBox.Checked ? this.customRegionTextBox.Text : null;
            // In config-file mode the access-key and secret-key boxes hold the credentials file
            // path and a profile name. Both are copied into the config-file properties as well as
            // into AccessKey and SecretKey above.
            if (jg is ConfigFileAccount) {
                ((ConfigFileAccount)jg).CredentialsFilePath = this.accessKeyTextBox.Text;
                ((ConfigFileAccount)jg).ProfileName2 = this.secretKeyTextBox.Text;
            }
            // Archives and region codes are not edited by any control here. They come from the
            // loaded account, or from the region picker for the codes, and would otherwise be lost
            // on save.
            jg.Archives = archives;
            jg.EnabledRegionCodes = this.enabledRegionCodes;
            return jg;
        }
        // Sets the type before filling the key boxes, so the layout change from
        // SelectedIndexChanged happens first and does not act on the loaded values. For
        // config-file accounts the path and profile name then overwrite the key values that were
        // just written.
        set {
            this.description = value.Description;
            this.customRegionCheckBox.Checked = value.HasCustomRegion;
            this.SelectedAccountType = value.AccountType;
            this.enabledCheckBox.Checked = value.IsEnabled;
            this.profileName = value.ProfileName;
            this.accessKeyTextBox.Text = value.AccessKey;
            this.secretKeyTextBox.Text = value.SecretKey;
            this.accountIdTextBox.Text = value.AccountId;
            // The region box is filled only for a custom region; otherwise it keeps its previous
            // content, which is empty for a freshly built form.
            if (value.HasCustomRegion) {
                this.customRegionTextBox.Text = value.Region;
            }
            if (value is ConfigFileAccount) {
                this.accessKeyTextBox.Text = ((ConfigFileAccount)value).CredentialsFilePath;
                this.secretKeyTextBox.Text = ((ConfigFileAccount)value).ProfileName2;
            }
            this.archives = value.Archives;
            this.enabledRegionCodes = value.EnabledRegionCodes;
            // Sets the region box state directly, so it matches HasCustomRegion even when the
            // Checked assignment above did not change the value and raised no CheckedChanged.
            this.customRegionTextBox.Enabled = value.HasCustomRegion;
        }
    }
    
    /// <summary>
    /// Starts as an empty array rather than null. It is replaced by the Profile setter or by a
    /// confirmed region picker.
    /// </summary>
    private string[] enabledRegionCodes = new String[0];
    
    /// <summary>
    /// The description is never shown or edited. A new account gets the value from he.a(); an
    /// edited account keeps its own.
    /// </summary>
    private string description = he.a();
    
    /// <summary>
    /// Order matters. Controls must exist before anything touches them. InitializeAwsRegions lays
    /// out the form before InitializeEvents attaches handlers, so filling the combo does not run
    /// UpdateLocation twice. Loading an account happens after the events are wired, so its type
    /// change re-lays out the form. A null account means create mode.
    /// </summary>
    public AccountSettingsForm (GlacierAccount account) : base (KeysLayoutSize) {
        InitializeComponent ();
        RestoreSizeAndPosition ();
        InitializeAwsRegions ();
        InitializeEvents ();
        // Create mode: whether OK is enabled was already decided by the UpdateLocation call inside
        // InitializeAwsRegions, using the default account-id text.
        if (account == null) {
            headerPictureBox.Image = glacier_ui.Properties.Resources.BitmapResource10;
            Text = StringResources.GetString (12104);
            titleLabel.Text = Text;
            okButton.Text = StringResources.GetString (4280);
            // The subtitle ends with the OK button's own text, so the button text must be set
            // first.
            subtitleLabel.Text = StringResources.GetString (4264) + okButton.Text;
            // The help target is chosen when the link is clicked, not when the form is built,
            // because Maintenance.s_ is checked inside the handler.
            headerHelpLink.Click += delegate(Object a, EventArgs b) {
                if (Maintenance.s_.Length == 0) {
                    HelpLauncher.a (ReportTexts.Help);
                } else {
                    HelpLauncher.a (ReportTexts.ErrorDetails);
                }
            };
        } else {
            headerPictureBox.Image = glacier_ui.Properties.Resources.BitmapResource11;
            // Runs after InitializeEvents, so the type assignment inside the setter fires
            // SelectedIndexChanged and applies the matching layout.
            Profile = account;
            okButton.Text = StringResources.GetString (26068);
            Text = StringResources.GetString (4339);
            titleLabel.Text = Text;
            subtitleLabel.Text = StringResources.GetString (4326) + okButton.Text;
            headerHelpLink.Click += delegate(Object a, EventArgs b) {
                HelpLauncher.a (ReportTexts.ErrorHint);
            };
            // Needed because the setter filled the id and key boxes after the layout change had
            // already run InitializeUI on incomplete fields.
            InitializeUI ();
        }
    }
    
    /// <summary>
    /// Puts a default string into the account-id box, loads the registered type names and selects
    /// the default one. Handlers are not attached yet, so UpdateLocation is called directly to
    /// apply the first layout and OK state.
    /// </summary>
    private void InitializeAwsRegions () {
        accountIdTextBox.Text = StringResources.GetString (4294);
        accountTypeComboBox.Items.AddRange (AccountRegistry.AccountNames);
        accountTypeComboBox.Text = AccountRegistry.DefaultAccountName;
        UpdateLocation ();
    }
    
    /// <summary>
    /// Enter in any of the four text boxes routes to OK. Edits to the id, key and region boxes
    /// re-check OK, and a type change re-lays out the form. The browse icon changes image on hover
    /// or focus of either the icon or the access-key box.
    /// </summary>
    private void InitializeEvents () {
        okButton.Click += new EventHandler (this.OnOk);
        accessKeyTextBox.KeyPress += new KeyPressEventHandler (this.ProcessEnter);
        secretKeyTextBox.KeyPress += new KeyPressEventHandler (this.ProcessEnter);
        customRegionCheckBox.CheckedChanged += new EventHandler (this.ToggleEnableIamField);
        accountIdTextBox.KeyPress += new KeyPressEventHandler (this.ProcessEnter);
        accountIdTextBox.TextChanged += new EventHandler (this.OnAccountIdChanged);
        accountTypeComboBox.SelectedIndexChanged += new EventHandler (this.UpdateLocation);
        customRegionTextBox.TextChanged += new EventHandler (this.OnRegionChanged);
        customRegionTextBox.KeyPress += new KeyPressEventHandler (this.ProcessEnter);
        accessKeyTextBox.TextChanged += new EventHandler (this.OnAccessKeyChanged);
        cancelButton.Click += new EventHandler (this.OnCancel);
        secretKeyTextBox.TextChanged += new EventHandler (this.OnSecretKeyChanged);
        infoLink.Click += delegate(Object a, EventArgs b) {
            HelpLauncher.b (StringResources.GetString (5766));
        };
        regionsLink.Click += new EventHandler (this.ShowPrimaryActAccounts);
        browsePictureBox.MouseEnter += new EventHandler (this.OnBrowseIconMouseEnter);
        browsePictureBox.Click += new EventHandler (this.OnBrowseButton);
        accessKeyTextBox.LostFocus += new EventHandler (this.OnAccessKeyLostFocus);
        accessKeyTextBox.GotFocus += new EventHandler (this.OnAccessKeyGotFocus);
        accessKeyTextBox.MouseEnter += new EventHandler (this.OnAccessKeyMouseEnter);
        browsePictureBox.MouseLeave += new EventHandler (this.OnBrowseIconMouseLeave);
        accessKeyTextBox.MouseLeave += new EventHandler (this.OnAccessKeyMouseLeave);
    }
    
    /// <summary>
    /// Recomputes enablement only. Types that need no typed keys require just a non-empty account
    /// id; every other type also needs both key boxes non-empty. For example, an IAM-role account
    /// with id "x" enables OK, while a plain Glacier account with an empty secret key does not. The
    /// regions link follows OK, so the picker never opens on an incomplete profile.
    /// </summary>
    private void InitializeUI () {
        if (AccountType.GlacierViaIAMRole == SelectedAccountType
            || AccountType.GlacierViaEnvironmentVariables == SelectedAccountType
            || AccountType.GlacierViaConfigFile == SelectedAccountType) {
            okButton.Enabled = !String.IsNullOrEmpty (this.accountIdTextBox.Text);
        } else {
            okButton.Enabled = !String.IsNullOrEmpty (this.accountIdTextBox.Text) && !String.IsNullOrEmpty (this.accessKeyTextBox.Text) && !String.IsNullOrEmpty (this.secretKeyTextBox.Text);
        }
        regionsLink.Enabled = okButton.Enabled;
    }
    
    private void ProcessEnter (Object sender, KeyPressEventArgs kpe) {
        // '\r' is the key char for Enter. WinForms raises Click from PerformClick only when the
        // button can be selected, so Enter does nothing while OK is disabled.
        if (kpe.KeyChar == '\r') {
            okButton.PerformClick ();
        }
    }
    
    /// <summary>
    /// The config-file case first applies the full layout and then overrides part of it.
    /// ShowConfigFileKeys counts on the positions and visibility that ShowDynamoDbFields has just
    /// set. An unknown type is logged, the layout stays as it was, and OK is still re-evaluated.
    /// </summary>
    private void UpdateLocation () {
        switch (AccountRegistry.FindAccountType (this.accountTypeComboBox.Text)) {
        case AccountType.Glacier:
        case AccountType.GlacierChina:
        case AccountType.GlacierGovCloud:
            ShowDynamoDbFields ();
            break;
        case AccountType.GlacierViaConfigFile:
            ShowDynamoDbFields ();
            ShowConfigFileKeys ();
            break;
        case AccountType.GlacierViaIAMRole:
        case AccountType.GlacierViaEnvironmentVariables:
            ShowMinimalKeys ();
            break;
        default:
            Logger.Logger.j (StringResources.GetString (4298));
            break;
        }
        InitializeUI ();
    }
    
    /// <summary>
    /// Restores everything the other two layouts hide or relabel, so switching back from either one
    /// works. Rows are stacked 90 px apart from the access-key row. Labels go 277 → 367 (secret) →
    /// 457 (region checkbox) → 547 (enabled), and boxes go 303 → 393 → 483 → 573 for the enabled
    /// hint, matching the designer positions.
    /// </summary>
    private void ShowDynamoDbFields () {
        this.MinimumSize = KeysLayoutSize;
        accessKeyHintTextBox.Text = StringResources.GetString (4109);
        secretKeyHintTextBox.Text = StringResources.GetString (4493);
        accessKeyLabel.Visible = true;
        accessKeyTextBox.Visible = true;
        secretKeyTextBox.Visible = true;
        browsePictureBox.Visible = false;
        customRegionTextBox.Visible = true;
        customRegionCheckBox.Visible = true;
        secretKeyLabel.Visible = true;
        customRegionHintLabel.Visible = true;
        Width = KeysLayoutSize.Width;
        Height = KeysLayoutSize.Height;
        accessKeyHintTextBox.Visible = true;
        secretKeyHintTextBox.Visible = true;
        secretKeyLabel.Text = StringResources.GetString (4527);
        // Key mode masks the secret key; config-file mode turns masking off because that box then
        // holds a profile name.
        secretKeyTextBox.MaskWhenIdle = true;
        accessKeyLabel.Text = StringResources.GetString (4508);
        secretKeyLabel.Top = this.accessKeyLabel.Top + 90;
        this.secretKeyTextBox.Top = this.accessKeyTextBox.Top + 90;
        this.customRegionTextBox.Top = this.secretKeyTextBox.Top + 90;
        secretKeyHintTextBox.Top = this.accessKeyHintTextBox.Top + 90;
        customRegionCheckBox.Top = secretKeyLabel.Top + 90;
        customRegionHintLabel.Top = secretKeyHintTextBox.Top + 90;
        enabledCheckBox.Top = customRegionCheckBox.Top + 90;
        enabledHintLabel.Top = customRegionTextBox.Top + 90;
    }
    
    /// <summary>
    /// Hides the key and region rows and moves the enabled checkbox and its hint up into the
    /// access-key row. Labels and hint texts are not reset here, because ShowDynamoDbFields
    /// rewrites them when the user switches back.
    /// </summary>
    private void ShowMinimalKeys () {
        MinimumSize = MinimalLayoutSize;
        accessKeyLabel.Visible = false;
        this.accessKeyTextBox.Visible = false;
        secretKeyLabel.Visible = false;
        secretKeyTextBox.Visible = false;
        Width = MinimalLayoutSize.Width;
        Height = MinimalLayoutSize.Height;
        accessKeyHintTextBox.Visible = false;
        secretKeyHintTextBox.Visible = false;
        customRegionTextBox.Visible = false;
        customRegionCheckBox.Visible = false;
        browsePictureBox.Visible = false;
        customRegionHintLabel.Visible = false;
        enabledCheckBox.Top = accessKeyLabel.Top;
        enabledHintLabel.Top = this.accessKeyTextBox.Top;
    }
    
    /// <summary>
    /// Turns the access-key box into a file-path field, with the browse icon drawn inside its right
    /// edge. With the designer values the icon's Left is 33 + 662 − 16 minus the 3D border width.
    /// The region rows are hidden, so the enabled row moves up one slot to 457 (393 + 90 for its
    /// hint).
    /// </summary>
    private void ShowConfigFileKeys () {
        this.MinimumSize = ConfigFileLayoutSize;
        accessKeyHintTextBox.Text = StringResources.GetString (4395);
        browsePictureBox.Left = this.accessKeyTextBox.Left + this.accessKeyTextBox.Width - this.browsePictureBox.Width - System.Windows.Forms.SystemInformation.Border3DSize.Width;
        browsePictureBox.Visible = true;
        Height = ConfigFileLayoutSize.Height;
        // The icon overlaps the text box, so it must sit above it in z-order to be visible and
        // clickable.
        browsePictureBox.BringToFront ();
        enabledHintLabel.Top = this.secretKeyTextBox.Top + 90;
        browsePictureBox.Top = this.accessKeyTextBox.Top + 3;
        accessKeyLabel.Text = StringResources.GetString (4791);
        secretKeyHintTextBox.Text = StringResources.GetString (4776);
        customRegionHintLabel.Visible = false;
        customRegionTextBox.Visible = false;
        customRegionCheckBox.Visible = false;
        secretKeyLabel.Text = StringResources.GetString (4656);
        // The secret-key box now holds a profile name, so it is shown unmasked.
        secretKeyTextBox.MaskWhenIdle = false;
        enabledCheckBox.Top = this.secretKeyLabel.Top + 90;
        Width = ConfigFileLayoutSize.Width;
    }
    
    /// <summary>
    /// Disposes the designer component container as well as the form itself.
    /// </summary>
    protected override void Dispose (bool disposing) {
        if (disposing && components != null) {
            components.Dispose ();
        }
        base.Dispose (disposing);
    }
    
    /// <summary>
    /// Designer-style setup. Control names and texts come from StringResources by numeric id. OK
    /// and the regions link start disabled, the region box starts disabled and masked, and the
    /// browse icon starts hidden. Layout and picture-box initialisation are suspended until every
    /// control is added.
    /// </summary>
    private void InitializeComponent () {
        infoLink = new HoverLinkLabel ();
        titleLabel = new Label ();
        subtitleLabel = new Label ();
        headerPictureBox = new PictureBox ();
        accountIdHintLabel = new Label ();
        accessKeyTextBox = new TextBox ();
        accessKeyLabel = new Label ();
        secretKeyTextBox = new PasswordTextBox ();
        secretKeyLabel = new Label ();
        customRegionHintLabel = new Label ();
        accessKeyHintTextBox = new TextBox ();
        secretKeyHintTextBox = new TextBox ();
        accountTypeHintLabel = new Label ();
        accountTypeLabel = new Label ();
        accountTypeComboBox = new ComboBox ();
        enabledHintLabel = new Label ();
        enabledCheckBox = new CheckBox ();
        browsePictureBox = new PictureBox ();
        regionsLink = new HoverLinkLabel ();
        this.okButton = new Button ();
        cancelButton = new Button ();
        this.customRegionTextBox = new TextBox ();
        customRegionCheckBox = new CheckBox ();
        accountIdTextBox = new TextBox ();
        accountIdLabel = new Label ();
        headerHelpLink = new HoverLinkLabel ();
        separatorLine = new SeparatorLine ();
        ((System.ComponentModel.ISupportInitialize)this.headerPictureBox).BeginInit ();
        ((System.ComponentModel.ISupportInitialize)this.browsePictureBox).BeginInit ();
        SuspendLayout ();
        infoLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        infoLink.AutoSize = true;
        infoLink.Location = new System.Drawing.Point (13, 633);
        infoLink.Name = StringResources.GetString (5571);
        infoLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        infoLink.Size = new System.Drawing.Size (249, 16);
        infoLink.TabIndex = 9;
        infoLink.TabStop = true;
        infoLink.Text = StringResources.GetString (4921);
        this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.okButton.AutoSize = true;
        // Stays disabled until InitializeUI finds the required fields filled.
        this.okButton.Enabled = false;
        this.okButton.Image = glacier_ui.Properties.Resources.BitmapResource74;
        this.okButton.Location = new System.Drawing.Point (438, 613);
        this.okButton.Margin = new System.Windows.Forms.Padding (4);
        this.okButton.Name = StringResources.GetString (26901);
        this.okButton.Size = new System.Drawing.Size (150, 36);
        this.okButton.TabIndex = 7;
        this.okButton.Text = StringResources.GetString (4878);
        this.okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        cancelButton.Image = glacier_ui.Properties.Resources.BitmapResource18;
        cancelButton.Location = new System.Drawing.Point (596, 613);
        cancelButton.Margin = new System.Windows.Forms.Padding (4);
        cancelButton.Name = StringResources.GetString (25052);
        cancelButton.Size = new System.Drawing.Size (100, 36);
        cancelButton.TabIndex = 8;
        cancelButton.Text = StringResources.GetString (25346);
        cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        cancelButton.UseVisualStyleBackColor = true;
        this.customRegionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        // Editable only while the custom-region checkbox is checked (see ToggleEnableIamField).
        this.customRegionTextBox.Enabled = false;
        this.customRegionTextBox.Location = new System.Drawing.Point (33, 483);
        this.customRegionTextBox.Margin = new System.Windows.Forms.Padding (5);
        this.customRegionTextBox.Name = StringResources.GetString (5349);
        this.customRegionTextBox.PasswordChar = '*';
        this.customRegionTextBox.Size = new System.Drawing.Size (662, 22);
        this.customRegionTextBox.TabIndex = 6;
        this.customRegionTextBox.UseSystemPasswordChar = true;
        customRegionCheckBox.AutoSize = true;
        customRegionCheckBox.Location = new System.Drawing.Point (16, 457);
        customRegionCheckBox.Name = StringResources.GetString (5330);
        customRegionCheckBox.Size = new System.Drawing.Size (254, 20);
        customRegionCheckBox.TabIndex = 5;
        customRegionCheckBox.Text = StringResources.GetString (5290);
        customRegionCheckBox.UseVisualStyleBackColor = true;
        accountIdTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        accountIdTextBox.Location = new System.Drawing.Point (33, 123);
        accountIdTextBox.Margin = new System.Windows.Forms.Padding (5);
        accountIdTextBox.Name = StringResources.GetString (5365);
        accountIdTextBox.Size = new System.Drawing.Size (662, 22);
        accountIdTextBox.TabIndex = 0;
        accountIdLabel.AutoSize = true;
        accountIdLabel.Location = new System.Drawing.Point (13, 97);
        accountIdLabel.Margin = new System.Windows.Forms.Padding (5, 0, 5, 0);
        accountIdLabel.Name = StringResources.GetString (5158);
        accountIdLabel.Size = new System.Drawing.Size (99, 16);
        accountIdLabel.TabIndex = 16;
        accountIdLabel.Text = StringResources.GetString (5141);
        headerHelpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        headerHelpLink.AutoSize = true;
        headerHelpLink.Location = new System.Drawing.Point (624, 9);
        headerHelpLink.Name = StringResources.GetString (25890);
        headerHelpLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        headerHelpLink.Size = new System.Drawing.Size (73, 16);
        headerHelpLink.TabIndex = 10;
        headerHelpLink.TabStop = true;
        headerHelpLink.Text = StringResources.GetString (26059);
        separatorLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        separatorLine.Location = new System.Drawing.Point (16, 81);
        separatorLine.Name = StringResources.GetString (24897);
        separatorLine.Size = new System.Drawing.Size (679, 2);
        separatorLine.TabIndex = 43;
        separatorLine.TabStop = false;
        titleLabel.AutoSize = true;
        titleLabel.Font = new System.Drawing.Font (StringResources.GetString (25245), 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        titleLabel.Location = new System.Drawing.Point (79, 15);
        titleLabel.Margin = new System.Windows.Forms.Padding (4, 0, 4, 0);
        titleLabel.Name = StringResources.GetString (21528);
        titleLabel.Size = new System.Drawing.Size (162, 16);
        titleLabel.TabIndex = 42;
        titleLabel.Text = StringResources.GetString (27880);
        subtitleLabel.AutoSize = true;
        subtitleLabel.Location = new System.Drawing.Point (79, 47);
        subtitleLabel.Margin = new System.Windows.Forms.Padding (4, 0, 4, 0);
        subtitleLabel.Name = StringResources.GetString (22001);
        subtitleLabel.Size = new System.Drawing.Size (168, 16);
        subtitleLabel.TabIndex = 41;
        subtitleLabel.Text = StringResources.GetString (5613);
        headerPictureBox.Image = glacier_ui.Properties.Resources.BitmapResource10;
        headerPictureBox.Location = new System.Drawing.Point (16, 15);
        headerPictureBox.Margin = new System.Windows.Forms.Padding (4);
        headerPictureBox.Name = StringResources.GetString (25295);
        headerPictureBox.Size = new System.Drawing.Size (48, 48);
        headerPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        headerPictureBox.TabIndex = 40;
        headerPictureBox.TabStop = false;
        accountIdHintLabel.AutoSize = true;
        accountIdHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        accountIdHintLabel.Location = new System.Drawing.Point (30, 153);
        accountIdHintLabel.Name = StringResources.GetString (5618);
        accountIdHintLabel.Size = new System.Drawing.Size (207, 16);
        accountIdHintLabel.TabIndex = 49;
        accountIdHintLabel.Text = StringResources.GetString (4642);
        accessKeyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        accessKeyTextBox.Location = new System.Drawing.Point (33, 303);
        accessKeyTextBox.Margin = new System.Windows.Forms.Padding (5);
        accessKeyTextBox.Name = StringResources.GetString (4609);
        accessKeyTextBox.Size = new System.Drawing.Size (662, 22);
        accessKeyTextBox.TabIndex = 3;
        accessKeyLabel.AutoSize = true;
        accessKeyLabel.Location = new System.Drawing.Point (13, 277);
        accessKeyLabel.Margin = new System.Windows.Forms.Padding (5, 0, 5, 0);
        accessKeyLabel.Name = StringResources.GetString (4721);
        accessKeyLabel.Size = new System.Drawing.Size (98, 16);
        accessKeyLabel.TabIndex = 51;
        accessKeyLabel.Text = StringResources.GetString (4508);
        secretKeyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        secretKeyTextBox.Location = new System.Drawing.Point (33, 393);
        secretKeyTextBox.Margin = new System.Windows.Forms.Padding (5);
        secretKeyTextBox.Name = StringResources.GetString (5510);
        secretKeyTextBox.Size = new System.Drawing.Size (662, 22);
        secretKeyTextBox.TabIndex = 4;
        secretKeyTextBox.UseSystemPasswordChar = true;
        secretKeyLabel.AutoSize = true;
        secretKeyLabel.Location = new System.Drawing.Point (13, 367);
        secretKeyLabel.Margin = new System.Windows.Forms.Padding (5, 0, 5, 0);
        secretKeyLabel.Name = StringResources.GetString (5425);
        secretKeyLabel.Size = new System.Drawing.Size (124, 16);
        secretKeyLabel.TabIndex = 55;
        secretKeyLabel.Text = StringResources.GetString (4527);
        customRegionHintLabel.AutoSize = true;
        customRegionHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        customRegionHintLabel.Location = new System.Drawing.Point (30, 513);
        customRegionHintLabel.Name = StringResources.GetString (5420);
        customRegionHintLabel.Size = new System.Drawing.Size (493, 16);
        customRegionHintLabel.TabIndex = 58;
        customRegionHintLabel.Text = StringResources.GetString (5377);
        accessKeyHintTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        accessKeyHintTextBox.BackColor = System.Drawing.SystemColors.Control;
        accessKeyHintTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        accessKeyHintTextBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        accessKeyHintTextBox.Location = new System.Drawing.Point (33, 333);
        accessKeyHintTextBox.Name = StringResources.GetString (5323);
        accessKeyHintTextBox.ReadOnly = true;
        accessKeyHintTextBox.Size = new System.Drawing.Size (660, 15);
        accessKeyHintTextBox.TabIndex = 95;
        accessKeyHintTextBox.TabStop = false;
        accessKeyHintTextBox.Text = StringResources.GetString (4109);
        secretKeyHintTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        secretKeyHintTextBox.BackColor = System.Drawing.SystemColors.Control;
        secretKeyHintTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        secretKeyHintTextBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        secretKeyHintTextBox.Location = new System.Drawing.Point (33, 423);
        secretKeyHintTextBox.Name = StringResources.GetString (5299);
        secretKeyHintTextBox.ReadOnly = true;
        secretKeyHintTextBox.Size = new System.Drawing.Size (660, 15);
        secretKeyHintTextBox.TabIndex = 96;
        secretKeyHintTextBox.TabStop = false;
        secretKeyHintTextBox.Text = StringResources.GetString (4493);
        accountTypeHintLabel.AutoSize = true;
        accountTypeHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        accountTypeHintLabel.Location = new System.Drawing.Point (30, 243);
        accountTypeHintLabel.Name = StringResources.GetString (5127);
        accountTypeHintLabel.Size = new System.Drawing.Size (463, 16);
        accountTypeHintLabel.TabIndex = 100;
        accountTypeHintLabel.Text = StringResources.GetString (5234);
        accountTypeLabel.AutoSize = true;
        accountTypeLabel.Location = new System.Drawing.Point (13, 187);
        accountTypeLabel.Margin = new System.Windows.Forms.Padding (5, 0, 5, 0);
        accountTypeLabel.Name = StringResources.GetString (5541);
        accountTypeLabel.Size = new System.Drawing.Size (94, 16);
        accountTypeLabel.TabIndex = 99;
        accountTypeLabel.Text = StringResources.GetString (5524);
        accountTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        // DropDownList stops free typing, so the combo text is always a registered name that
        // SelectedAccountType can resolve.
        accountTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        accountTypeComboBox.FormattingEnabled = true;
        accountTypeComboBox.Location = new System.Drawing.Point (33, 213);
        accountTypeComboBox.Name = StringResources.GetString (4944);
        accountTypeComboBox.Size = new System.Drawing.Size (662, 24);
        accountTypeComboBox.TabIndex = 1;
        enabledHintLabel.AutoSize = true;
        enabledHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        enabledHintLabel.Location = new System.Drawing.Point (30, 572);
        enabledHintLabel.Name = StringResources.GetString (4928);
        enabledHintLabel.Size = new System.Drawing.Size (541, 16);
        enabledHintLabel.TabIndex = 106;
        enabledHintLabel.Text = StringResources.GetString (4704);
        enabledCheckBox.AutoSize = true;
        enabledCheckBox.Location = new System.Drawing.Point (16, 547);
        enabledCheckBox.Name = StringResources.GetString (4998);
        enabledCheckBox.Size = new System.Drawing.Size (208, 20);
        enabledCheckBox.TabIndex = 105;
        enabledCheckBox.Text = StringResources.GetString (5111);
        enabledCheckBox.UseVisualStyleBackColor = true;
        browsePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        browsePictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
        browsePictureBox.Image = glacier_ui.Properties.Resources.BitmapResource54;
        browsePictureBox.Location = new System.Drawing.Point (676, 396);
        browsePictureBox.Name = StringResources.GetString (5097);
        browsePictureBox.Size = new System.Drawing.Size (16, 16);
        browsePictureBox.TabIndex = 107;
        browsePictureBox.TabStop = false;
        // Shown only by the config-file layout.
        browsePictureBox.Visible = false;
        regionsLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        regionsLink.AutoSize = true;
        // Enabled together with OK by InitializeUI.
        regionsLink.Enabled = false;
        regionsLink.Location = new System.Drawing.Point (13, 609);
        regionsLink.Name = StringResources.GetString (5062);
        regionsLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        regionsLink.Size = new System.Drawing.Size (175, 16);
        regionsLink.TabIndex = 108;
        regionsLink.TabStop = true;
        regionsLink.Text = StringResources.GetString (4988);
        AutoScaleDimensions = new System.Drawing.SizeF (8f, 16f);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        // This is only the designer size; the layout methods set Width and Height from the layout
        // sizes afterwards.
        ClientSize = new System.Drawing.Size (709, 662);
        Controls.Add (this.regionsLink);
        Controls.Add (this.browsePictureBox);
        Controls.Add (this.enabledHintLabel);
        Controls.Add (this.enabledCheckBox);
        Controls.Add (this.accountTypeComboBox);
        Controls.Add (this.accountTypeHintLabel);
        Controls.Add (this.accountTypeLabel);
        Controls.Add (this.secretKeyLabel);
        Controls.Add (this.accessKeyHintTextBox);
        Controls.Add (this.customRegionHintLabel);
        Controls.Add (secretKeyHintTextBox);
        Controls.Add (this.secretKeyTextBox);
        Controls.Add (this.accessKeyLabel);
        Controls.Add (this.subtitleLabel);
        Controls.Add (headerPictureBox);
        Controls.Add (this.accountIdHintLabel);
        Controls.Add (this.accessKeyTextBox);
        Controls.Add (separatorLine);
        Controls.Add (headerHelpLink);
        Controls.Add (this.accountIdTextBox);
        Controls.Add (this.accountIdLabel);
        Controls.Add (customRegionCheckBox);
        Controls.Add (this.titleLabel);
        Controls.Add (this.customRegionTextBox);
        Controls.Add (this.okButton);
        Controls.Add (cancelButton);
        Controls.Add (infoLink);
        Font = new System.Drawing.Font (StringResources.GetString (25245), 9.75f);
        Margin = new System.Windows.Forms.Padding (4);
        Name = StringResources.GetString (5821);
        // With a manual start position, Windows does not choose a location; whatever Location is
        // set before the form is shown is used.
        StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        Text = StringResources.GetString (5802);
        ((System.ComponentModel.ISupportInitialize)this.headerPictureBox).EndInit ();
        ((System.ComponentModel.ISupportInitialize)this.browsePictureBox).EndInit ();
        ResumeLayout (false);
        PerformLayout ();
    }
    
    /// <summary>
    /// DialogResult is set before Close so that ShowDialog returns OK. A form shown with ShowDialog
    /// is hidden on Close rather than disposed, so its controls and Profile can still be read
    /// afterwards.
    /// </summary>
    private void OnOk (Object sender, EventArgs e) {
        DialogResult = DialogResult.OK;
        this.Close ();
    }
    
    /// <summary>
    /// Sets Cancel explicitly, so the result is the same as closing the window.
    /// </summary>
    private void OnCancel (Object sender, EventArgs e) {
        DialogResult = DialogResult.Cancel;
        this.Close ();
    }
    
    /// <summary>
    /// Account id is required for every type, so each edit re-checks OK.
    /// </summary>
    private void OnAccountIdChanged (Object sender, EventArgs e) {
        InitializeUI ();
    }
    
    /// <summary>
    /// Adapts the parameterless UpdateLocation to the EventHandler signature used by
    /// SelectedIndexChanged.
    /// </summary>
    private void UpdateLocation (Object sender, EventArgs e) {
        UpdateLocation ();
    }
    
    /// <summary>
    /// Key text is required for the key-based types, so each edit re-checks OK and the regions
    /// link.
    /// </summary>
    private void OnAccessKeyChanged (Object sender, EventArgs e) {
        InitializeUI ();
    }
    
    private void OnSecretKeyChanged (Object sender, EventArgs e) {
        InitializeUI ();
    }
    
    /// <summary>
    /// Region edits also re-run the check, although the region is not part of the OK rule.
    /// </summary>
    private void OnRegionChanged (Object sender, EventArgs e) {
        InitializeUI ();
    }
    
    /// <summary>
    /// Unchecking only disables the box and keeps its text; the Profile getter then ignores that
    /// text and reports a null region.
    /// </summary>
    private void ToggleEnableIamField (Object sender, EventArgs e) {
        this.customRegionTextBox.Enabled = this.customRegionCheckBox.Checked;
    }
    
    /// <summary>
    /// Passes a Profile snapshot of the current fields, including the current region codes, to the
    /// picker. Only an OK result replaces enabledRegionCodes; a cancel keeps the previous
    /// selection.
    /// </summary>
    private void ShowPrimaryActAccounts (Object sender, EventArgs e) {
        RegionPickerForm acl = new RegionPickerForm (Profile);
        if (DialogResult.OK == acl.ShowDialog ()) {
            this.enabledRegionCodes = acl.CheckedRegionIds;
        }
    }
    
    /// <summary>
    /// The highlight image is shown when the pointer enters, or focus reaches, either the icon or
    /// the access-key box.
    /// </summary>
    private void OnBrowseIconMouseEnter (Object sender, EventArgs e) {
        browsePictureBox.Image = glacier_ui.Properties.Resources.BitmapResource63;
    }
    
    private void OnAccessKeyMouseEnter (Object sender, EventArgs e) {
        browsePictureBox.Image = glacier_ui.Properties.Resources.BitmapResource63;
    }
    
    private void OnAccessKeyGotFocus (Object sender, EventArgs e) {
        browsePictureBox.Image = glacier_ui.Properties.Resources.BitmapResource63;
    }
    
    /// <summary>
    /// Moving the pointer off the icon or the text box restores the normal image, even while the
    /// text box still has focus.
    /// </summary>
    private void OnBrowseIconMouseLeave (Object sender, EventArgs e) {
        browsePictureBox.Image = glacier_ui.Properties.Resources.BitmapResource54;
    }
    
    private void OnAccessKeyMouseLeave (Object sender, EventArgs e) {
        browsePictureBox.Image = glacier_ui.Properties.Resources.BitmapResource54;
    }
    
    private void OnAccessKeyLostFocus (Object sender, EventArgs e) {
        browsePictureBox.Image = glacier_ui.Properties.Resources.BitmapResource54;
    }
    
    /// <summary>
    /// The chosen path goes into the access-key box, which is the credentials path in config-file
    /// mode. Its TextChanged handler then re-checks OK. Cancelling the dialog leaves the box
    /// unchanged.
    /// </summary>
    private void OnBrowseButton (Object sender, EventArgs e) {
        OpenFileDialog ofd = new OpenFileDialog ();
        if (DialogResult.OK == ofd.ShowDialog ()) {
            accessKeyTextBox.Text = ofd.FileName;
        }
    }
}
