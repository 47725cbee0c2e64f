/*
 * A WinForms dialog for creating or editing one StorageProvider's settings. The constructor builds
 * the controls, fills the storage-type list and wires the handlers. With no provider it opens in
 * "new" mode; with a provider it opens in edit mode and loads it through the Settings setter.
 * Reading Settings builds a new provider from the control values, along with fields that pass
 * through unchanged. UpdateLayout and UpdateButtons keep the visible fields and the enabled state
 * of btCancel in step with the storage type and the entered text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class StorageSettingsDialog : SettingsForm
{
	private ActionHost lbLicense;
	private PictureBox imageBackground;
	private Button btCancel;
	private Button btOk;
	private Label lbTitle;
	private TextBox tbPublicKey;
	private TextBox tbAccessKey;
	private Label lbAccessKey;
	private CheckBox cbUseSubset;
	private TextBox tbVaultName;
	private PasswordTextBox tbSecretKey;
	private Label lbName;
	private Label lbSecretKey;
	private Label lbLabel1;
	private TextBox tbEncKey;
	private TextBox tbDecKey;
	private Label lbLabel0;
	private ActionHost lbGetID;
	private DividerLine threedLine1;
	private Label lbTxtTitle;
	private Label lbTxtSub1;
	private Label lbStorageType;
	private ComboBox cbStorageType;
	private System.ComponentModel.IContainer components;

	/// <summary>
	/// vaultName and entries have no control; they are copied from the Settings setter to the
	/// getter so an edited provider keeps them.
	/// </summary>
	private string vaultName;
	private Entry[] entries;
	/// <summary>
	/// The selection lives only in the combo's text, which GlacierEndpoints maps to and from the
	/// enum.
	/// </summary>
	private glacier_ui.StorageType SelectedStorageType
	{
		get
		{
			return GlacierEndpoints.FindStorageType(cbStorageType.Text);
		}
		set
		{
			cbStorageType.Text = GlacierEndpoints.GetEndpoint(value);
		}
	}
	public StorageProvider Settings
	{
		get
		{
			// Each read creates a fresh provider, so callers get a new object every time.
			StorageProvider provider = StorageProvider.CreateProvider(SelectedStorageType);
			provider.Label = label;
			provider.AccessKey = tbAccessKey.Text;
			provider.SecretKey = tbSecretKey.Text;
			provider.VaultName = vaultName;
			// RegionCode stays null unless the checkbox is ticked, in which case even an empty
			// tbPublicKey text is stored.
			provider.RegionCode = null;
			if (cbUseSubset.Checked)
			{
				provider.RegionCode = tbPublicKey.Text;
			}
			provider.Entries = entries;
			// Username is read from tbVaultName, while VaultName comes from the hidden field.
			provider.Username = tbVaultName.Text;
			return provider;
		}
		set
		{
			label = value.Label;
			SelectedStorageType = value.StorageType;
			tbAccessKey.Text = value.AccessKey;
			tbSecretKey.Text = value.SecretKey;
			vaultName = value.VaultName;
			// tbPublicKey is enabled to match the override flag, and its text is kept as-is when
			// there is no override.
			cbUseSubset.Checked = value.HasRegionOverride;
			tbPublicKey.Enabled = value.HasRegionOverride;
			if (value.HasRegionOverride)
			{
				tbPublicKey.Text = value.RegionCode;
			}
			entries = value.Entries;
			tbVaultName.Text = value.Username;
		}
	}
	/// <summary>
	/// Gives a new provider a generated label; the Settings setter replaces it in edit mode.
	/// </summary>
	private string label = ShortIdGenerator.NewShortId();
	public StorageSettingsDialog(StorageProvider settings) : base(normalSize)
	{
		InitializeComponent();
		RestoreSizeAndPosition();
		// Events are not attached yet, so InitStorageTypes calls UpdateLayout itself rather than
		// relying on SelectedIndexChanged.
		InitStorageTypes();
		AttachEvents();
		if (settings == null)
		{
			imageBackground.Image = glacier_ui.Properties.Resources.ImageL;
			Text = StringTable2.a(27320);
			lbTxtTitle.Text = Text;
			btCancel.Text = StringTable2.a(27304);
			lbTxtSub1.Text = StringTable2.a(27352) + btCancel.Text;
			lbGetID.Click += OnGetIdClick;
		}
		else
		{
			imageBackground.Image = glacier_ui.Properties.Resources.ImageM;
			Text = StringTable2.a(27389);
			lbTxtTitle.Text = Text;
			btCancel.Text = StringTable2.a(27402);
			lbTxtSub1.Text = StringTable2.a(27370) + btCancel.Text;
			// Runs after AttachEvents, so filling the controls fires their change handlers, and
			// may fire UpdateLayout through the combo.
			Settings = settings;
			lbGetID.Click += OnHelpLinkClick;
			// Re-checks btCancel because pre-filled fields may already satisfy UpdateButtons.
			UpdateButtons();
		}
	}
	private void InitStorageTypes()
	{
		cbStorageType.Items.AddRange(GlacierEndpoints.Endpoints);
		cbStorageType.Text = GlacierEndpoints.FirstEndpoint;
		UpdateLayout();
	}
	private void AttachEvents()
	{
		btCancel.Click += OnConfirmClick;
		btOk.Click += OnCloseClick;
		tbVaultName.TextChanged += OnVaultNameChanged;
		tbVaultName.KeyPress += OnFieldKeyPress;
		cbStorageType.SelectedIndexChanged += OnStorageTypeChanged;
		tbAccessKey.TextChanged += OnAccessKeyChanged;
		tbAccessKey.KeyPress += OnFieldKeyPress;
		tbSecretKey.TextChanged += OnSecretKeyChanged;
		tbSecretKey.KeyPress += OnFieldKeyPress;
		tbPublicKey.TextChanged += OnPublicKeyChanged;
		tbPublicKey.KeyPress += OnFieldKeyPress;
		cbUseSubset.CheckedChanged += OnUseSubsetChanged;
		lbLicense.Click += OnLicenseClick;
	}
	private void UpdateButtons()
	{
		// IAM-role storage needs only the tbVaultName text. Other types also need both keys: with
		// a vault name and access key but an empty secret, btCancel stays disabled.
		if (glacier_ui.StorageType.GlacierViaIAMRole == SelectedStorageType)
		{
			btCancel.Enabled = (!string.IsNullOrEmpty(tbVaultName.Text));
		}
		else
		{
			btCancel.Enabled = (!string.IsNullOrEmpty(tbVaultName.Text) && !string.IsNullOrEmpty(tbAccessKey.Text) && !string.IsNullOrEmpty(tbSecretKey.Text));
		}
	}
	private void OnFieldKeyPress(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '\r')
		{
			// PerformClick has no effect while btCancel is disabled, so Enter cannot bypass
			// UpdateButtons.
			btCancel.PerformClick();
		}
	}
	private void UpdateLayout()
	{
		glacier_ui.StorageType tp = GlacierEndpoints.FindStorageType(cbStorageType.Text);
		switch (tp)
		{
			case glacier_ui.StorageType.LOCALDEVICE:
				// MinimumSize is set before Size so shrinking to compactSize is not clamped by the
				// old minimum.
				MinimumSize = compactSize;
				Size = compactSize;
				lbAccessKey.Visible = false;
				tbAccessKey.Visible = false;
				lbSecretKey.Visible = false;
				tbSecretKey.Visible = false;
				tbEncKey.Visible = false;
				cbUseSubset.Visible = false;
				lbLabel1.Visible = false;
				tbDecKey.Visible = false;
				break;
			default:
				MinimumSize = normalSize;
				Size = normalSize;
				lbAccessKey.Visible = true;
				tbAccessKey.Visible = true;
				lbSecretKey.Visible = true;
				tbSecretKey.Visible = true;
				tbEncKey.Visible = true;
				cbUseSubset.Visible = true;
				lbLabel1.Visible = true;
				tbDecKey.Visible = true;
				break;
		}
		// Stacks each row 90 pixels below the previous one. For example, lbAccessKey at 277 gives
		// lbSecretKey 367 and cbUseSubset 457, matching the designer positions.
		lbSecretKey.Top = lbAccessKey.Top + 90;
		tbSecretKey.Top = tbAccessKey.Top + 90;
		tbDecKey.Top = tbEncKey.Top + 90;
		cbUseSubset.Top = lbSecretKey.Top + 90;
		tbPublicKey.Top = tbSecretKey.Top + 90;
		lbLabel1.Top = tbDecKey.Top + 90;
		UpdateButtons();
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		lbLicense = new ActionHost();
		this.imageBackground = new System.Windows.Forms.PictureBox();
		btCancel = new System.Windows.Forms.Button();
		btOk = new System.Windows.Forms.Button();
		this.lbTitle = new System.Windows.Forms.Label();
		tbPublicKey = new System.Windows.Forms.TextBox();
		this.tbAccessKey = new System.Windows.Forms.TextBox();
		this.lbAccessKey = new System.Windows.Forms.Label();
		cbUseSubset = new System.Windows.Forms.CheckBox();
		tbVaultName = new System.Windows.Forms.TextBox();
		this.tbSecretKey = new PasswordTextBox();
		lbName = new System.Windows.Forms.Label();
		this.lbSecretKey = new System.Windows.Forms.Label();
		this.lbLabel1 = new System.Windows.Forms.Label();
		this.tbEncKey = new System.Windows.Forms.TextBox();
		this.tbDecKey = new System.Windows.Forms.TextBox();
		this.lbLabel0 = new System.Windows.Forms.Label();
		lbGetID = new ActionHost();
		threedLine1 = new DividerLine();
		lbTxtTitle = new System.Windows.Forms.Label();
		lbTxtSub1 = new System.Windows.Forms.Label();
		this.lbStorageType = new System.Windows.Forms.Label();
		this.cbStorageType = new System.Windows.Forms.ComboBox();
		((System.ComponentModel.ISupportInitialize)(this.imageBackground)).BeginInit();
		this.SuspendLayout();
		// 
		// lbLicense
		// 
		lbLicense.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		lbLicense.AutoSize = true;
		lbLicense.Location = new System.Drawing.Point(13, 568);
		lbLicense.Name = "lbLicense";
		lbLicense.RightToLeft = System.Windows.Forms.RightToLeft.No;
		lbLicense.Size = new System.Drawing.Size(249, 16);
		lbLicense.TabIndex = 9;
		lbLicense.TabStop = true;
		lbLicense.Text = "http://www.gnu.org/licenses/gpl-2.0.html";
		// 
		// imageBackground
		// 
		this.imageBackground.Image = global::glacier_ui.Properties.Resources.ImageL;
		this.imageBackground.Location = new System.Drawing.Point(16, 15);
		this.imageBackground.Margin = new System.Windows.Forms.Padding(4);
		this.imageBackground.Name = "imageBackground";
		this.imageBackground.Size = new System.Drawing.Size(48, 48);
		this.imageBackground.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
		this.imageBackground.TabIndex = 40;
		this.imageBackground.TabStop = false;
		// 
		// btCancel
		// 
		btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		btCancel.AutoSize = true;
		btCancel.Enabled = false;
		btCancel.Image = global::glacier_ui.Properties.Resources.ImageCf;
		btCancel.Location = new System.Drawing.Point(438, 548);
		btCancel.Margin = new System.Windows.Forms.Padding(4);
		btCancel.Name = "btCancel";
		btCancel.Size = new System.Drawing.Size(150, 36);
		btCancel.TabIndex = 7;
		btCancel.Text = "Verify connection";
		btCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		btCancel.UseVisualStyleBackColor = true;
		// 
		// btOk
		// 
		btOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		btOk.Image = global::glacier_ui.Properties.Resources.ImageS;
		btOk.Location = new System.Drawing.Point(596, 548);
		btOk.Margin = new System.Windows.Forms.Padding(4);
		btOk.Name = "btOk";
		btOk.Size = new System.Drawing.Size(100, 36);
		btOk.TabIndex = 8;
		btOk.Text = "&Ok";
		btOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		btOk.UseVisualStyleBackColor = true;
		// 
		// lbTitle
		// 
		this.lbTitle.AutoSize = true;
		this.lbTitle.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.lbTitle.Location = new System.Drawing.Point(30, 153);
		this.lbTitle.Name = "lbTitle";
		this.lbTitle.Size = new System.Drawing.Size(258, 16);
		this.lbTitle.TabIndex = 49;
		this.lbTitle.Text = "Find details on the AWS Portal";
		// 
		// tbAccessKey
		// 
		this.tbAccessKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
		this.tbAccessKey.Location = new System.Drawing.Point(33, 303);
		this.tbAccessKey.Margin = new System.Windows.Forms.Padding(5);
		this.tbAccessKey.Name = "tbAccessKey";
		this.tbAccessKey.Size = new System.Drawing.Size(662, 22);
		this.tbAccessKey.TabIndex = 3;
		// 
		// lbAccessKey
		// 
		this.lbAccessKey.AutoSize = true;
		this.lbAccessKey.Location = new System.Drawing.Point(13, 277);
		this.lbAccessKey.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
		this.lbAccessKey.Name = "lbAccessKey";
		this.lbAccessKey.Size = new System.Drawing.Size(98, 16);
		this.lbAccessKey.TabIndex = 51;
		this.lbAccessKey.Text = "AWS Access Key";
		// 
		// cbUseSubset
		// 
		cbUseSubset.AutoSize = true;
		cbUseSubset.Location = new System.Drawing.Point(16, 457);
		cbUseSubset.Name = "cbUseSubset";
		cbUseSubset.Size = new System.Drawing.Size(254, 20);
		cbUseSubset.TabIndex = 5;
		cbUseSubset.Text = "&Encrypt data with a public key file";
		cbUseSubset.UseVisualStyleBackColor = true;
		// 
		tbPublicKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
		tbPublicKey.Enabled = false;
		tbPublicKey.Location = new System.Drawing.Point(33, 483);
		tbPublicKey.Margin = new System.Windows.Forms.Padding(5);
		tbPublicKey.Name = StringTable2.a(26927);
		tbPublicKey.PasswordChar = '*';
		tbPublicKey.Size = new System.Drawing.Size(662, 22);
		tbPublicKey.TabIndex = 6;
		tbPublicKey.UseSystemPasswordChar = true;
		// 
		// tbVaultName
		// 
		tbVaultName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
		tbVaultName.Location = new System.Drawing.Point(33, 123);
		tbVaultName.Margin = new System.Windows.Forms.Padding(5);
		tbVaultName.Name = "tbVaultName";
		tbVaultName.Size = new System.Drawing.Size(662, 22);
		tbVaultName.TabIndex = 0;
		// 
		// tbSecretKey
		// 
		this.tbSecretKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
		this.tbSecretKey.Location = new System.Drawing.Point(33, 393);
		this.tbSecretKey.Margin = new System.Windows.Forms.Padding(5);
		this.tbSecretKey.Name = "tbSecretKey";
		this.tbSecretKey.Size = new System.Drawing.Size(662, 22);
		this.tbSecretKey.TabIndex = 4;
		this.tbSecretKey.UseSystemPasswordChar = true;
		// 
		// lbName
		// 
		lbName.AutoSize = true;
		lbName.Location = new System.Drawing.Point(13, 97);
		lbName.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
		lbName.Name = "lbName";
		lbName.Size = new System.Drawing.Size(99, 16);
		lbName.TabIndex = 16;
		lbName.Text = "Vault Name";
		// 
		// lbSecretKey
		// 
		this.lbSecretKey.AutoSize = true;
		this.lbSecretKey.Location = new System.Drawing.Point(13, 367);
		this.lbSecretKey.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
		this.lbSecretKey.Name = "lbSecretKey";
		this.lbSecretKey.Size = new System.Drawing.Size(124, 16);
		this.lbSecretKey.TabIndex = 55;
		this.lbSecretKey.Text = "AWS Secret Key";
		// 
		// lbLabel1
		// 
		this.lbLabel1.AutoSize = true;
		this.lbLabel1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.lbLabel1.Location = new System.Drawing.Point(30, 513);
		this.lbLabel1.Name = "lbLabel1";
		this.lbLabel1.Size = new System.Drawing.Size(493, 16);
		this.lbLabel1.TabIndex = 58;
		this.lbLabel1.Text = "Generate a public key and add it as the writer to your vault in the AWS console.";
		// 
		// tbEncKey
		// 
		this.tbEncKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
		this.tbEncKey.BackColor = System.Drawing.SystemColors.Control;
		this.tbEncKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this.tbEncKey.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.tbEncKey.Location = new System.Drawing.Point(33, 333);
		this.tbEncKey.Name = "tbEncKey";
		this.tbEncKey.ReadOnly = true;
		this.tbEncKey.Size = new System.Drawing.Size(660, 15);
		this.tbEncKey.TabIndex = 95;
		this.tbEncKey.TabStop = false;
		this.tbEncKey.Text = "These keys must be listed in your IAM user\'s policy";
		// 
		// tbDecKey
		// 
		this.tbDecKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
		this.tbDecKey.BackColor = System.Drawing.SystemColors.Control;
		this.tbDecKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this.tbDecKey.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.tbDecKey.Location = new System.Drawing.Point(33, 423);
		this.tbDecKey.Name = "tbDecKey";
		this.tbDecKey.ReadOnly = true;
		this.tbDecKey.Size = new System.Drawing.Size(660, 15);
		this.tbDecKey.TabIndex = 96;
		this.tbDecKey.TabStop = false;
		this.tbDecKey.Text = "The IAM user who has this configuration will be able to decrypt the data listed in" +
			" these keys.";
		// 
		// lbLabel0
		// 
		this.lbLabel0.AutoSize = true;
		this.lbLabel0.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.lbLabel0.Location = new System.Drawing.Point(30, 243);
		this.lbLabel0.Name = "lbLabel0";
		this.lbLabel0.Size = new System.Drawing.Size(499, 16);
		this.lbLabel0.TabIndex = 100;
		this.lbLabel0.Text = "A IAM user with read/write permissions on your vault, will be used to sync your f" +
			"olders.";
		// 
		// lbGetID
		// 
		lbGetID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		lbGetID.AutoSize = true;
		lbGetID.Location = new System.Drawing.Point(624, 9);
		lbGetID.Name = "lbGetID";
		lbGetID.RightToLeft = System.Windows.Forms.RightToLeft.No;
		lbGetID.Size = new System.Drawing.Size(73, 16);
		lbGetID.TabIndex = 10;
		lbGetID.TabStop = true;
		lbGetID.Text = "Get an Id...";
		// 
		// threedLine1
		// 
		threedLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		threedLine1.Location = new System.Drawing.Point(16, 81);
		threedLine1.Name = "threedLine1";
		threedLine1.Size = new System.Drawing.Size(679, 2);
		threedLine1.TabIndex = 43;
		threedLine1.TabStop = false;
		// 
		// lbTxtTitle
		// 
		lbTxtTitle.AutoSize = true;
		lbTxtTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		lbTxtTitle.Location = new System.Drawing.Point(79, 15);
		lbTxtTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		lbTxtTitle.Name = "lbTxtTitle";
		lbTxtTitle.Size = new System.Drawing.Size(162, 16);
		lbTxtTitle.TabIndex = 42;
		lbTxtTitle.Text = "Create an account on";
		// 
		// lbTxtSub1
		// 
		lbTxtSub1.AutoSize = true;
		lbTxtSub1.Location = new System.Drawing.Point(79, 47);
		lbTxtSub1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		lbTxtSub1.Name = "lbTxtSub1";
		lbTxtSub1.Size = new System.Drawing.Size(168, 16);
		lbTxtSub1.TabIndex = 41;
		lbTxtSub1.Text = "and then click add for";
		// 
		// lbStorageType
		// 
		this.lbStorageType.AutoSize = true;
		this.lbStorageType.Location = new System.Drawing.Point(13, 187);
		this.lbStorageType.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
		this.lbStorageType.Name = "lbStorageType";
		this.lbStorageType.Size = new System.Drawing.Size(94, 16);
		this.lbStorageType.TabIndex = 99;
		this.lbStorageType.Text = "Storage Type";
		// 
		// cbStorageType
		// 
		this.cbStorageType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
		this.cbStorageType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbStorageType.FormattingEnabled = true;
		this.cbStorageType.Location = new System.Drawing.Point(33, 213);
		this.cbStorageType.Name = "cbStorageType";
		this.cbStorageType.Size = new System.Drawing.Size(662, 24);
		this.cbStorageType.TabIndex = 1;
		// 
		// form0
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(709, 597);
		this.Controls.Add(this.cbStorageType);
		this.Controls.Add(this.lbLabel0);
		this.Controls.Add(this.lbStorageType);
		this.Controls.Add(this.tbDecKey);
		this.Controls.Add(this.tbEncKey);
		this.Controls.Add(this.lbLabel1);
		this.Controls.Add(this.tbSecretKey);
		this.Controls.Add(this.lbSecretKey);
		this.Controls.Add(this.tbAccessKey);
		this.Controls.Add(this.lbAccessKey);
		this.Controls.Add(this.lbTitle);
		this.Controls.Add(threedLine1);
		this.Controls.Add(lbTxtTitle);
		this.Controls.Add(lbTxtSub1);
		this.Controls.Add(this.imageBackground);
		this.Controls.Add(lbGetID);
		this.Controls.Add(tbVaultName);
		this.Controls.Add(lbName);
		this.Controls.Add(cbUseSubset);
		this.Controls.Add(tbPublicKey);
		this.Controls.Add(btCancel);
		this.Controls.Add(btOk);
		this.Controls.Add(lbLicense);
		this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
		this.Margin = new System.Windows.Forms.Padding(4);
		this.Name = "form0";
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.Text = "Vault Setting";
		((System.ComponentModel.ISupportInitialize)(this.imageBackground)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	private static void OnGetIdClick(object sender, EventArgs e)
	{
		// The help topic depends on whether NameFormatter.Accounts is empty.
		if (NameFormatter.Accounts.Length == 0)
		{
			HelpLauncher.ShowHelpFile(ReportStrings.Footer);
		}
		else
		{
			HelpLauncher.ShowHelpFile(ReportStrings.NoticeWithDetails);
		}
	}
	private static void OnHelpLinkClick(object sender, EventArgs e)
	{
		HelpLauncher.ShowHelpFile(ReportStrings.NoticeWithLink);
	}
	private void OnConfirmClick(object sender, EventArgs e)
	{
		// btCancel is wired here, so it closes the dialog with OK.
		DialogResult = DialogResult.OK;
		Close();
	}
	private void OnCloseClick(object sender, EventArgs e)
	{
		// btOk is wired here, so it closes the dialog with Cancel.
		DialogResult = DialogResult.Cancel;
		Close();
	}
	/// <summary>
	/// normalSize is also the base-constructor argument; compactSize applies only to LOCALDEVICE.
	/// </summary>
	private static System.Drawing.Size normalSize = new Size(725, 635);
	private static System.Drawing.Size compactSize = new Size(700, 375);
	private void OnVaultNameChanged(object sender, EventArgs e)
	{
		UpdateButtons();
	}
	private void OnStorageTypeChanged(object sender, EventArgs e)
	{
		UpdateLayout();
	}
	private void OnAccessKeyChanged(object sender, EventArgs e)
	{
		UpdateButtons();
	}
	private void OnSecretKeyChanged(object sender, EventArgs e)
	{
		UpdateButtons();
	}
	private void OnPublicKeyChanged(object sender, EventArgs e)
	{
		UpdateButtons();
	}
	private void OnUseSubsetChanged(object sender, EventArgs e)
	{
		// Only the enabled state follows the checkbox; any text already entered is kept.
		tbPublicKey.Enabled = cbUseSubset.Checked;
	}
	private static void OnLicenseClick(object sender, EventArgs e)
	{
		HelpLauncher.ShowWebHelp(StringTable2.a(26378));
	}
}
