/*
 * A modal dialog that creates or edits a ServerProfile. The constructor fills the controls through
 * the Settings setter, and the Settings getter builds a new profile from the current control
 * values each time it is read. Handlers wired in AttachEvents keep the compression controls, the
 * encryption controls and the OK button in step with the check boxes and the password text. Three
 * browse buttons share BrowseEntry, which writes the picked entry back into the account, vault and
 * path fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


public class ConnectionDialog : PersistentForm
{
	private IContainer components;
	private PictureBox iconPictureBox;
	private Label subtitleLabel;
	private Label titleLabel;
	private Button cancelButton;
	private Button okButton;
	private BorderedUserControl separatorLine;
	private TextBox vaultTextBox;
	private TextBox pathTextBox;
	private Label pathLabel;
	private Label pathHintLabel;
	private Label vaultLabel;
	private Label vaultHintLabel;
	private HoverLinkLabel helpLinkLabel;
	private CheckBox enabledCheckBox;
	private Label enabledHintLabel;
	private Button browsePathButton;
	private TabPage encryptionTabPage;
	private CheckBox encryptionCheckBox;
	private TabPage compressionTabPage;
	private CheckBox compressionCheckBox;
	private TabControl optionsTabControl;
	private Label compressionLevelLabel;
	private TrackBar compressionTrackBar;
	private Label minCompressionLabel;
	private Label maxCompressionLabel;
	private Label passwordHintLabel;
	private Label passwordLabel;
	private AutoMaskTextBox passwordTextBox;
	private Label compressionValueLabel;
	private ComboBox accountComboBox;
	private Label accountLabel;
	private Label accountHintLabel;
	private Button browseVaultButton;
	private Button browseAccountButton;

	/// <summary>
	/// The getter maps vaultTextBox to UserName, pathTextBox to Password and passwordTextBox to
	/// RemotePath. Index 0 of the combo box is the placeholder from LoadAccounts, so it gives a
	/// null AccountKey. Compression is 0 when unchecked, or else the track bar value in 1..9;
	/// RemotePath is null when encryption is unchecked.
	/// </summary>
	public ServerProfile Settings
	{
		get
		{
			return new ServerProfile
			{
				AccountKey = ((accountComboBox.SelectedIndex > 0) ? ProxyStore.ProfileCatalog.KeyFromName(accountComboBox.Text) : null),
				UserName = vaultTextBox.Text,
				Password = pathTextBox.Text,
				Compression = (Ionic.Zlib.CompressionLevel)((!compressionCheckBox.Checked) ? 0 : compressionTrackBar.Value),
				RemotePath = ((!encryptionCheckBox.Checked) ? null : passwordTextBox.Text),
				Enabled = enabledCheckBox.Checked
			};
		}
		// The track bar is only assigned when Compression is above 0; a value outside its 1..9
		// range makes TrackBar throw. An empty RemotePath leaves encryption unchecked and
		// passwordTextBox untouched.
		set
		{
			if (!string.IsNullOrEmpty(value.AccountKey))
			{
				accountComboBox.Text = ProxyStore.ProfileCatalog.NameFromKey(value.AccountKey);
			}
			else
			{
				accountComboBox.SelectedIndex = 0;
			}
			vaultTextBox.Text = value.UserName;
			compressionCheckBox.Checked = 0 < (int)value.Compression;
			if (compressionCheckBox.Checked)
			{
				compressionTrackBar.Value = (int)value.Compression;
			}
			pathTextBox.Text = value.Password;
			encryptionCheckBox.Checked = !string.IsNullOrEmpty(value.RemotePath);
			if (encryptionCheckBox.Checked)
			{
				passwordTextBox.Text = value.RemotePath;
			}
			enabledCheckBox.Checked = value.Enabled;
		}
	}

	/// <summary>
	/// The order matters: accounts must be loaded before Settings selects one by name or index 0.
	/// Settings is assigned before AttachEvents, so loading a compression level other than 6 does
	/// not trigger CheckCompressionAllowed. UpdateOptionStates runs last because no CheckedChanged
	/// handler was attached while the values were set.
	/// </summary>
	public ConnectionDialog(ServerProfile profile)
		: base(new Size(675, 745))
	{
		InitializeComponent();
		RestoreSizeAndPosition();
		LoadAccounts();
		// A null profile puts the dialog in create mode with a fresh ServerProfile; otherwise the
		// given profile is edited.
		if (profile == null)
		{
			Settings = new ServerProfile();
			Text = StringTable.Get(5152);
			titleLabel.Text = StringTable.Get(5312);
			subtitleLabel.Text = StringTable.Get(5124);
			iconPictureBox.Image = glacier_ui.Properties.Resources.Image021;
			okButton.Text = StringTable.Get(5367);
			helpLinkLabel.Click += (sender, e) => HelpLauncher.ShowHelpTopic(UiText.HelpTopic);
		}
		else
		{
			Settings = profile;
			Text = StringTable.Get(5206);
			titleLabel.Text = StringTable.Get(5206);
			subtitleLabel.Text = StringTable.Get(5047);
			iconPictureBox.Image = glacier_ui.Properties.Resources.Image022;
			okButton.Text = StringTable.Get(31083);
			helpLinkLabel.Click += (sender, e) => HelpLauncher.ShowHelpTopic(UiText.WebsiteTopic);
		}
		AttachEvents();
		UpdateOptionStates();
	}

	/// <summary>
	/// The first item is a placeholder that the Settings getter and setter treat as no account. The
	/// selection then defaults to the account of the default entry.
	/// </summary>
	private void LoadAccounts()
	{
		accountComboBox.Items.Add(StringTable.Get(5560));
		accountComboBox.Items.AddRange(ProxyStore.ProfileCatalog.Names);
		accountComboBox.Text = ProxyStore.ProfileCatalog.NameFromKey(AppConfig.DefaultEntry.Account.Key);
	}

	private void AttachEvents()
	{
		vaultTextBox.KeyPress += OnTextBoxKeyPress;
		pathTextBox.KeyPress += OnTextBoxKeyPress;
		passwordTextBox.KeyPress += OnTextBoxKeyPress;
		passwordTextBox.TextChanged += OnPasswordTextChanged;
		browsePathButton.Click += OnBrowsePathClick;
		browseVaultButton.Click += OnBrowseVaultClick;
		browseAccountButton.Click += OnBrowseAccountClick;
		compressionTrackBar.ValueChanged += OnCompressionValueChanged;
		encryptionCheckBox.CheckedChanged += OnEncryptionCheckedChanged;
		compressionCheckBox.CheckedChanged += OnCompressionCheckedChanged;
		okButton.Click += OnOkClick;
		cancelButton.Click += OnCancelClick;
		// This handler is attached after OnCompressionValueChanged, so the value label is updated
		// before the check can reset the track bar.
		compressionTrackBar.ValueChanged += CheckCompressionAllowed;
	}

	private void UpdateOptionStates()
	{
		compressionLevelLabel.Enabled = compressionCheckBox.Checked;
		minCompressionLabel.Enabled = compressionCheckBox.Checked;
		maxCompressionLabel.Enabled = compressionCheckBox.Checked;
		compressionTrackBar.Enabled = compressionCheckBox.Checked;
		compressionValueLabel.Enabled = compressionCheckBox.Checked;
		passwordLabel.Enabled = encryptionCheckBox.Checked;
		passwordTextBox.Enabled = encryptionCheckBox.Checked;
		UpdateOkButton();
		UpdateCompressionLabel();
	}

	/// <summary>
	/// OK is enabled only when compression or encryption is checked. With encryption on, the
	/// password must also be non-empty. For example, compression off, encryption on and an empty
	/// password leaves OK disabled.
	/// </summary>
	private void UpdateOkButton()
	{
		okButton.Enabled = (compressionCheckBox.Checked || encryptionCheckBox.Checked);
		if (encryptionCheckBox.Checked)
		{
			okButton.Enabled &= !string.IsNullOrEmpty(passwordTextBox.Text);
		}
	}

	private void UpdateCompressionLabel()
	{
		compressionValueLabel.Text = compressionTrackBar.Value.ToString();
	}

	/// <summary>
	/// KeyPress fires before the typed character reaches the text, so this check sees the old text.
	/// OnPasswordTextChanged re-checks the password after each change.
	/// </summary>
	private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
	{
		char keyChar = e.KeyChar;
		if (keyChar == '\r')
		{
			okButton.PerformClick();
		}
		UpdateOkButton();
	}

	private void BrowseEntry()
	{
		// Trailing '*' characters are trimmed from the path before it is passed in. When the
		// browser returns OK, the path is rebuilt as the chosen folder with a trailing slash plus
		// a fixed suffix.
		EntryBrowserForm browser = new EntryBrowserForm(new TextPair(Settings.AccountKey, vaultTextBox.Text), pathTextBox.Text.TrimEnd('*'), true);
		if (DialogResult.OK == browser.ShowDialog())
		{
			vaultTextBox.Text = browser.Entry.SecondValue;
			accountComboBox.Text = ProxyStore.ProfileCatalog.NameFromKey(browser.Entry.FirstValue);
			pathTextBox.Text = PathHelper.EnsureTrailingSlash(browser.CurrentPath) + StringTable.Get(22292);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		iconPictureBox = new PictureBox();
		subtitleLabel = new Label();
		titleLabel = new Label();
		cancelButton = new Button();
		okButton = new Button();
		separatorLine = new BorderedUserControl();
		vaultTextBox = new TextBox();
		pathTextBox = new TextBox();
		pathLabel = new Label();
		pathHintLabel = new Label();
		vaultLabel = new Label();
		vaultHintLabel = new Label();
		helpLinkLabel = new HoverLinkLabel();
		enabledCheckBox = new CheckBox();
		enabledHintLabel = new Label();
		browsePathButton = new Button();
		encryptionTabPage = new TabPage();
		passwordHintLabel = new Label();
		passwordTextBox = new AutoMaskTextBox();
		passwordLabel = new Label();
		encryptionCheckBox = new CheckBox();
		compressionTabPage = new TabPage();
		compressionValueLabel = new Label();
		maxCompressionLabel = new Label();
		minCompressionLabel = new Label();
		compressionLevelLabel = new Label();
		compressionTrackBar = new TrackBar();
		compressionCheckBox = new CheckBox();
		optionsTabControl = new TabControl();
		accountComboBox = new ComboBox();
		accountLabel = new Label();
		accountHintLabel = new Label();
		browseVaultButton = new Button();
		browseAccountButton = new Button();
		((ISupportInitialize)iconPictureBox).BeginInit();
		encryptionTabPage.SuspendLayout();
		compressionTabPage.SuspendLayout();
		((ISupportInitialize)compressionTrackBar).BeginInit();
		optionsTabControl.SuspendLayout();
		SuspendLayout();
		iconPictureBox.Location = new Point(16, 15);
		iconPictureBox.Margin = new Padding(4, 4, 4, 4);
		iconPictureBox.Name = StringTable.Get(5255);
		iconPictureBox.Size = new Size(48, 48);
		iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
		iconPictureBox.TabIndex = 0;
		iconPictureBox.TabStop = false;
		subtitleLabel.AutoSize = true;
		subtitleLabel.Location = new Point(79, 47);
		subtitleLabel.Margin = new Padding(4, 0, 4, 0);
		subtitleLabel.Name = StringTable.Get(29334);
		subtitleLabel.Size = new Size(163, 16);
		subtitleLabel.TabIndex = 4;
		subtitleLabel.Text = StringTable.Get(4672);
		titleLabel.AutoSize = true;
		titleLabel.Font = new Font(StringTable.Get(29367), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
		titleLabel.Location = new Point(79, 15);
		titleLabel.Margin = new Padding(4, 0, 4, 0);
		titleLabel.Name = StringTable.Get(24912);
		titleLabel.Size = new Size(187, 16);
		titleLabel.TabIndex = 14;
		titleLabel.Text = StringTable.Get(4981);
		cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		cancelButton.Image = glacier_ui.Properties.Resources.Image018;
		cancelButton.Location = new Point(548, 658);
		cancelButton.Margin = new Padding(4, 4, 4, 4);
		cancelButton.Name = StringTable.Get(28898);
		cancelButton.Size = new Size(100, 36);
		cancelButton.TabIndex = 16;
		cancelButton.Text = StringTable.Get(28883);
		cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		cancelButton.UseVisualStyleBackColor = true;
		okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		okButton.Image = glacier_ui.Properties.Resources.Image074;
		okButton.Location = new Point(392, 658);
		okButton.Margin = new Padding(4, 4, 4, 4);
		okButton.Name = StringTable.Get(25492);
		okButton.Size = new Size(148, 36);
		okButton.TabIndex = 15;
		okButton.Text = StringTable.Get(4724);
		okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		okButton.UseVisualStyleBackColor = true;
		separatorLine.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		separatorLine.Location = new Point(16, 81);
		separatorLine.Name = StringTable.Get(32673);
		separatorLine.Size = new Size(630, 2);
		separatorLine.TabIndex = 35;
		separatorLine.TabStop = false;
		vaultTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		vaultTextBox.Location = new Point(34, 215);
		vaultTextBox.Name = StringTable.Get(4318);
		vaultTextBox.Size = new Size(562, 22);
		vaultTextBox.TabIndex = 0;
		pathTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		pathTextBox.Location = new Point(34, 307);
		pathTextBox.Name = StringTable.Get(4132);
		pathTextBox.Size = new Size(562, 22);
		pathTextBox.TabIndex = 1;
		pathLabel.AutoSize = true;
		pathLabel.Location = new Point(13, 281);
		pathLabel.Name = StringTable.Get(4702);
		pathLabel.Size = new Size(167, 16);
		pathLabel.TabIndex = 55;
		pathLabel.Text = StringTable.Get(4522);
		pathHintLabel.AutoSize = true;
		pathHintLabel.ForeColor = SystemColors.ControlDark;
		pathHintLabel.Location = new Point(31, 337);
		pathHintLabel.Name = StringTable.Get(28910);
		pathHintLabel.Size = new Size(623, 16);
		pathHintLabel.TabIndex = 54;
		pathHintLabel.Text = StringTable.Get(4480);
		vaultLabel.AutoSize = true;
		vaultLabel.Location = new Point(13, 189);
		vaultLabel.Name = StringTable.Get(25207);
		vaultLabel.Size = new Size(129, 16);
		vaultLabel.TabIndex = 53;
		vaultLabel.Text = StringTable.Get(4118);
		vaultHintLabel.AutoSize = true;
		vaultHintLabel.ForeColor = SystemColors.ControlDark;
		vaultHintLabel.Location = new Point(31, 245);
		vaultHintLabel.Name = StringTable.Get(29069);
		vaultHintLabel.Size = new Size(539, 16);
		vaultHintLabel.TabIndex = 52;
		vaultHintLabel.Text = StringTable.Get(4202);
		helpLinkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		helpLinkLabel.AutoSize = true;
		helpLinkLabel.Location = new Point(574, 9);
		helpLinkLabel.Name = StringTable.Get(25675);
		helpLinkLabel.Size = new Size(73, 16);
		helpLinkLabel.TabIndex = 17;
		helpLinkLabel.TabStop = true;
		helpLinkLabel.Text = StringTable.Get(25952);
		enabledCheckBox.AutoSize = true;
		enabledCheckBox.Location = new Point(16, 591);
		enabledCheckBox.Name = StringTable.Get(4474);
		enabledCheckBox.Size = new Size(78, 20);
		enabledCheckBox.TabIndex = 14;
		enabledCheckBox.Text = StringTable.Get(19819);
		enabledCheckBox.UseVisualStyleBackColor = true;
		enabledHintLabel.AutoSize = true;
		enabledHintLabel.ForeColor = SystemColors.ControlDark;
		enabledHintLabel.Location = new Point(13, 616);
		enabledHintLabel.Name = StringTable.Get(28827);
		enabledHintLabel.Size = new Size(519, 16);
		enabledHintLabel.TabIndex = 66;
		enabledHintLabel.Text = StringTable.Get(4946);
		browsePathButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		browsePathButton.Image = glacier_ui.Properties.Resources.Image015;
		browsePathButton.Location = new Point(611, 305);
		browsePathButton.Margin = new Padding(4, 4, 4, 4);
		browsePathButton.Name = StringTable.Get(4846);
		browsePathButton.Size = new Size(32, 27);
		browsePathButton.TabIndex = 2;
		browsePathButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		browsePathButton.UseVisualStyleBackColor = true;
		encryptionTabPage.BackColor = SystemColors.Control;
		encryptionTabPage.Controls.Add(passwordHintLabel);
		encryptionTabPage.Controls.Add(passwordTextBox);
		encryptionTabPage.Controls.Add(passwordLabel);
		encryptionTabPage.Controls.Add(encryptionCheckBox);
		encryptionTabPage.Location = new Point(4, 25);
		encryptionTabPage.Name = StringTable.Get(4800);
		encryptionTabPage.Padding = new Padding(3, 3, 3, 3);
		encryptionTabPage.Size = new Size(616, 168);
		encryptionTabPage.TabIndex = 1;
		encryptionTabPage.Text = StringTable.Get(4816);
		passwordHintLabel.AutoSize = true;
		passwordHintLabel.ForeColor = SystemColors.ControlDark;
		passwordHintLabel.Location = new Point(18, 120);
		passwordHintLabel.Name = StringTable.Get(8071);
		passwordHintLabel.Size = new Size(292, 16);
		passwordHintLabel.TabIndex = 53;
		passwordHintLabel.Text = StringTable.Get(8085);
		passwordTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		passwordTextBox.Location = new Point(18, 86);
		passwordTextBox.Name = StringTable.Get(8132);
		passwordTextBox.Size = new Size(527, 22);
		passwordTextBox.TabIndex = 25;
		passwordTextBox.UseSystemPasswordChar = true;
		passwordLabel.AutoSize = true;
		passwordLabel.Location = new Point(15, 60);
		passwordLabel.Name = StringTable.Get(8159);
		passwordLabel.Size = new Size(136, 16);
		passwordLabel.TabIndex = 24;
		passwordLabel.Text = StringTable.Get(4915);
		encryptionCheckBox.AutoSize = true;
		encryptionCheckBox.Location = new Point(18, 20);
		encryptionCheckBox.Name = StringTable.Get(4868);
		encryptionCheckBox.Size = new Size(204, 20);
		encryptionCheckBox.TabIndex = 14;
		encryptionCheckBox.Text = StringTable.Get(4890);
		encryptionCheckBox.UseVisualStyleBackColor = true;
		compressionTabPage.BackColor = SystemColors.Control;
		compressionTabPage.Controls.Add(compressionValueLabel);
		compressionTabPage.Controls.Add(maxCompressionLabel);
		compressionTabPage.Controls.Add(minCompressionLabel);
		compressionTabPage.Controls.Add(compressionLevelLabel);
		compressionTabPage.Controls.Add(compressionTrackBar);
		compressionTabPage.Controls.Add(compressionCheckBox);
		compressionTabPage.Location = new Point(4, 25);
		compressionTabPage.Name = StringTable.Get(4327);
		compressionTabPage.Padding = new Padding(3, 3, 3, 3);
		compressionTabPage.Size = new Size(616, 168);
		compressionTabPage.TabIndex = 0;
		compressionTabPage.Text = StringTable.Get(4343);
		compressionValueLabel.Anchor = AnchorStyles.Right;
		compressionValueLabel.AutoSize = true;
		compressionValueLabel.Location = new Point(588, 93);
		compressionValueLabel.Name = StringTable.Get(4291);
		compressionValueLabel.Size = new Size(22, 16);
		compressionValueLabel.TabIndex = 28;
		compressionValueLabel.Text = StringTable.Get(4657);
		maxCompressionLabel.AutoSize = true;
		maxCompressionLabel.Location = new Point(495, 130);
		maxCompressionLabel.Name = StringTable.Get(4660);
		maxCompressionLabel.Size = new Size(115, 16);
		maxCompressionLabel.TabIndex = 27;
		maxCompressionLabel.Text = StringTable.Get(4617);
		minCompressionLabel.AutoSize = true;
		minCompressionLabel.Location = new Point(15, 130);
		minCompressionLabel.Name = StringTable.Get(4638);
		minCompressionLabel.Size = new Size(76, 16);
		minCompressionLabel.TabIndex = 26;
		minCompressionLabel.Text = StringTable.Get(4713);
		compressionLevelLabel.AutoSize = true;
		compressionLevelLabel.Location = new Point(15, 60);
		compressionLevelLabel.Name = StringTable.Get(4401);
		compressionLevelLabel.Size = new Size(171, 16);
		compressionLevelLabel.TabIndex = 25;
		compressionLevelLabel.Text = StringTable.Get(4363);
		compressionTrackBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		compressionTrackBar.Location = new Point(18, 82);
		compressionTrackBar.Maximum = 9;
		compressionTrackBar.Minimum = 1;
		compressionTrackBar.Name = StringTable.Get(4449);
		compressionTrackBar.Size = new Size(555, 45);
		compressionTrackBar.TabIndex = 5;
		compressionTrackBar.TickStyle = TickStyle.Both;
		compressionTrackBar.Value = 6;
		compressionCheckBox.AutoSize = true;
		compressionCheckBox.Location = new Point(18, 20);
		compressionCheckBox.Name = StringTable.Get(5091);
		compressionCheckBox.Size = new Size(221, 20);
		compressionCheckBox.TabIndex = 4;
		compressionCheckBox.Text = StringTable.Get(5110);
		compressionCheckBox.UseVisualStyleBackColor = true;
		optionsTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		optionsTabControl.Controls.Add(compressionTabPage);
		optionsTabControl.Controls.Add(encryptionTabPage);
		optionsTabControl.Location = new Point(19, 379);
		optionsTabControl.Name = StringTable.Get(5078);
		optionsTabControl.SelectedIndex = 0;
		optionsTabControl.Size = new Size(624, 197);
		optionsTabControl.TabIndex = 3;
		accountComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		accountComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		accountComboBox.FormattingEnabled = true;
		accountComboBox.Location = new Point(34, 123);
		accountComboBox.Name = StringTable.Get(25170);
		accountComboBox.Size = new Size(562, 24);
		accountComboBox.TabIndex = 69;
		accountLabel.AutoSize = true;
		accountLabel.Location = new Point(13, 97);
		accountLabel.Name = StringTable.Get(29127);
		accountLabel.Size = new Size(101, 16);
		accountLabel.TabIndex = 68;
		accountLabel.Text = StringTable.Get(4899);
		accountHintLabel.AutoSize = true;
		accountHintLabel.ForeColor = SystemColors.ControlDarkDark;
		accountHintLabel.Location = new Point(31, 157);
		accountHintLabel.Name = StringTable.Get(4423);
		accountHintLabel.Size = new Size(390, 16);
		accountHintLabel.TabIndex = 67;
		accountHintLabel.Text = StringTable.Get(4430);
		browseVaultButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		browseVaultButton.Image = glacier_ui.Properties.Resources.Image015;
		browseVaultButton.Location = new Point(611, 213);
		browseVaultButton.Margin = new Padding(4, 4, 4, 4);
		browseVaultButton.Name = StringTable.Get(4237);
		browseVaultButton.Size = new Size(32, 27);
		browseVaultButton.TabIndex = 70;
		browseVaultButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		browseVaultButton.UseVisualStyleBackColor = true;
		browseAccountButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		browseAccountButton.Image = glacier_ui.Properties.Resources.Image015;
		browseAccountButton.Location = new Point(611, 121);
		browseAccountButton.Margin = new Padding(4, 4, 4, 4);
		browseAccountButton.Name = StringTable.Get(4831);
		browseAccountButton.Size = new Size(32, 27);
		browseAccountButton.TabIndex = 71;
		browseAccountButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		browseAccountButton.UseVisualStyleBackColor = true;
		base.AutoScaleDimensions = new SizeF(8f, 16f);
		base.AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(659, 707);
		Controls.Add(browseAccountButton);
		Controls.Add(browseVaultButton);
		Controls.Add(accountComboBox);
		Controls.Add(accountLabel);
		Controls.Add(accountHintLabel);
		Controls.Add(optionsTabControl);
		Controls.Add(browsePathButton);
		Controls.Add(enabledHintLabel);
		Controls.Add(enabledCheckBox);
		Controls.Add(helpLinkLabel);
		Controls.Add(vaultTextBox);
		Controls.Add(pathTextBox);
		Controls.Add(pathLabel);
		Controls.Add(pathHintLabel);
		Controls.Add(vaultLabel);
		Controls.Add(vaultHintLabel);
		Controls.Add(separatorLine);
		Controls.Add(okButton);
		Controls.Add(cancelButton);
		Controls.Add(titleLabel);
		Controls.Add(subtitleLabel);
		Controls.Add(iconPictureBox);
		Font = new Font(StringTable.Get(29367), 9.75f);
		Margin = new Padding(4, 4, 4, 4);
		Name = StringTable.Get(4141);
		StartPosition = FormStartPosition.Manual;
		Text = StringTable.Get(25381);
		((ISupportInitialize)iconPictureBox).EndInit();
		encryptionTabPage.ResumeLayout(false);
		encryptionTabPage.PerformLayout();
		compressionTabPage.ResumeLayout(false);
		compressionTabPage.PerformLayout();
		((ISupportInitialize)compressionTrackBar).EndInit();
		optionsTabControl.ResumeLayout(false);
		ResumeLayout(false);
		PerformLayout();
	}

	private void OnPasswordTextChanged(object sender, EventArgs e)
	{
		UpdateOkButton();
	}

	private void OnBrowseAccountClick(object sender, EventArgs e)
	{
		BrowseEntry();
	}

	private void OnBrowseVaultClick(object sender, EventArgs e)
	{
		BrowseEntry();
	}

	private void OnBrowsePathClick(object sender, EventArgs e)
	{
		BrowseEntry();
	}

	private void OnCompressionCheckedChanged(object sender, EventArgs e)
	{
		UpdateOptionStates();
	}

	private void OnEncryptionCheckedChanged(object sender, EventArgs e)
	{
		UpdateOptionStates();
	}

	private void OnCompressionValueChanged(object sender, EventArgs e)
	{
		UpdateCompressionLabel();
	}

	private void OnOkClick(object sender, EventArgs e)
	{
		DialogResult = DialogResult.OK;
		Close();
	}

	private void OnCancelClick(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}

	/// <summary>
	/// When the value is reset to 6, ValueChanged fires again. This second pass finds 6, so it
	/// shows no message and does not recurse, and the value label is refreshed to 6.
	/// </summary>
	private void CheckCompressionAllowed(object sender, EventArgs e)
	{
		if (ActivationCheck.IsDefault && compressionTrackBar.Value != 6)
		{
			DialogResult dialogResult = MessageBox.Show(glacier_ui.Properties.Resources.Text009 + StringTable.Get(16851) + glacier_ui.Properties.Resources.Text005, UiText.Title,
				MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
			if (DialogResult.Yes == dialogResult)
			{
				HelpLauncher.ShowHelpTopic(UiText.BuildLinkMessage(StringTable.Get(7991)));
			}
			compressionTrackBar.Value = 6;
		}
	}
}
