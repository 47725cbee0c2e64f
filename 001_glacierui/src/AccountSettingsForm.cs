/*
 * Edits one GlacierAccount in a dialog. The constructor loads an existing account into the
 * controls through Settings, or starts a blank one when given null, and after the dialog closes
 * with OK the caller reads Settings to get a freshly built account. The account type combo drives
 * everything else: ApplyAccountType picks one of three layouts that resize the form, show or hide
 * field rows and relabel them, then UpdateButtons decides whether Save and the region link are
 * enabled. Entries, hidden region codes, comment and label have no controls; they sit in fields
 * and are copied through, and only the region picker can replace the region codes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Versioning;
using System.Windows.Forms;
using glacier_ui.Properties;

public class AccountSettingsForm : PersistentForm
{
    /// <summary>
    /// Sizes for the three layouts. KeyLayoutSize is also passed to the base constructor, so it has
    /// to be set before any instance exists, and the static constructor guarantees that.
    /// </summary>
    static AccountSettingsForm()
    {

        KeyLayoutSize = new System.Drawing.Size(700, 700);
        ConfigFileLayoutSize = new System.Drawing.Size(700, 620);
        RoleLayoutSize = new System.Drawing.Size(700, 430);
    }
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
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
        this.multipleAccountsLink = new HoverLinkLabel();
        this.okButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.proxyPassword = new System.Windows.Forms.TextBox();
        this.useProxy = new System.Windows.Forms.CheckBox();
        this.awsAccessKeyID = new System.Windows.Forms.TextBox();
        this.accessKeyIdLabel = new System.Windows.Forms.Label();
        this.howToUseLink = new HoverLinkLabel();
        this.headerSeparator = new BorderedUserControl();
        this.titleLabel = new System.Windows.Forms.Label();
        this.descriptionLabel = new System.Windows.Forms.Label();
        this.headerPicture = new System.Windows.Forms.PictureBox();
        this.accessKeyIdHint = new System.Windows.Forms.Label();
        this.awsSecretAccessKey = new System.Windows.Forms.TextBox();
        this.secretKeyLabel = new System.Windows.Forms.Label();
        this.secretAccessKeyDisplay = new AutoMaskTextBox();
        this.confirmSecretLabel = new System.Windows.Forms.Label();
        this.proxyHint = new System.Windows.Forms.Label();
        this.accessKeyID = new System.Windows.Forms.TextBox();
        this.confirmedSecretAccessKey = new System.Windows.Forms.TextBox();
        this.accountTypeHint = new System.Windows.Forms.Label();
        this.accountTypeLabel = new System.Windows.Forms.Label();
        this.accountType = new System.Windows.Forms.ComboBox();
        this.sslHint = new System.Windows.Forms.Label();
        this.sslDisable = new System.Windows.Forms.CheckBox();
        this.browsePicture = new System.Windows.Forms.PictureBox();
        this.regionsLink = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)(this.headerPicture)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.browsePicture)).BeginInit();
        this.SuspendLayout();
        // 
        // linkLabel2
        // 
        this.multipleAccountsLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.multipleAccountsLink.AutoSize = true;
        this.multipleAccountsLink.Location = new System.Drawing.Point(13, 633);
        this.multipleAccountsLink.Name = "linkLabel2";
        this.multipleAccountsLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.multipleAccountsLink.Size = new System.Drawing.Size(249, 16);
        this.multipleAccountsLink.TabIndex = 9;
        this.multipleAccountsLink.TabStop = true;
        this.multipleAccountsLink.Text = "How can I use Glacier with multiple accounts?";
        // 
        // ok
        // 
        this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.okButton.AutoSize = true;
        this.okButton.Enabled = false;
        this.okButton.Image = global::glacier_ui.Properties.Resources.Image074;
        this.okButton.Location = new System.Drawing.Point(438, 613);
        this.okButton.Margin = new System.Windows.Forms.Padding(4);
        this.okButton.Name = "ok";
        this.okButton.Size = new System.Drawing.Size(150, 36);
        this.okButton.TabIndex = 7;
        this.okButton.Text = "&Save";
        this.okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        // 
        // cancel
        // 
        this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cancelButton.Image = global::glacier_ui.Properties.Resources.Image018;
        this.cancelButton.Location = new System.Drawing.Point(596, 613);
        this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
        this.cancelButton.Name = "cancel";
        this.cancelButton.Size = new System.Drawing.Size(100, 36);
        this.cancelButton.TabIndex = 8;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        // 
        // proxyPassword
        // 
        this.proxyPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.proxyPassword.Enabled = false;
        this.proxyPassword.Location = new System.Drawing.Point(33, 483);
        this.proxyPassword.Margin = new System.Windows.Forms.Padding(5);
        this.proxyPassword.Name = "proxyPassword";
        this.proxyPassword.PasswordChar = '*';
        this.proxyPassword.Size = new System.Drawing.Size(662, 22);
        this.proxyPassword.TabIndex = 6;
        this.proxyPassword.UseSystemPasswordChar = true;
        // 
        // useProxy
        // 
        this.useProxy.AutoSize = true;
        this.useProxy.Location = new System.Drawing.Point(16, 457);
        this.useProxy.Name = "useProxy";
        this.useProxy.Size = new System.Drawing.Size(254, 20);
        this.useProxy.TabIndex = 5;
        this.useProxy.Text = "Use proxy settings to connect to Glacier";
        this.useProxy.UseVisualStyleBackColor = true;
        // 
        // awsAccessKeyID
        // 
        this.awsAccessKeyID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.awsAccessKeyID.Location = new System.Drawing.Point(33, 123);
        this.awsAccessKeyID.Margin = new System.Windows.Forms.Padding(5);
        this.awsAccessKeyID.Name = "awsAccessKeyID";
        this.awsAccessKeyID.Size = new System.Drawing.Size(662, 22);
        this.awsAccessKeyID.TabIndex = 0;
        // 
        // label4
        // 
        this.accessKeyIdLabel.AutoSize = true;
        this.accessKeyIdLabel.Location = new System.Drawing.Point(13, 97);
        this.accessKeyIdLabel.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
        this.accessKeyIdLabel.Name = "label4";
        this.accessKeyIdLabel.Size = new System.Drawing.Size(99, 16);
        this.accessKeyIdLabel.TabIndex = 16;
        this.accessKeyIdLabel.Text = "Access Key ID";
        // 
        // linkLabel1
        // 
        this.howToUseLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.howToUseLink.AutoSize = true;
        this.howToUseLink.Location = new System.Drawing.Point(624, 9);
        this.howToUseLink.Name = "linkLabel1";
        this.howToUseLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.howToUseLink.Size = new System.Drawing.Size(73, 16);
        this.howToUseLink.TabIndex = 10;
        this.howToUseLink.TabStop = true;
        this.howToUseLink.Text = "How to use...";
        // 
        // groupBox2
        // 
        this.headerSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.headerSeparator.Location = new System.Drawing.Point(16, 81);
        this.headerSeparator.Name = "groupBox2";
        this.headerSeparator.Size = new System.Drawing.Size(679, 2);
        this.headerSeparator.TabIndex = 43;
        this.headerSeparator.TabStop = false;
        // 
        // label6
        // 
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.titleLabel.Location = new System.Drawing.Point(79, 15);
        this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.titleLabel.Name = "label6";
        this.titleLabel.Size = new System.Drawing.Size(162, 16);
        this.titleLabel.TabIndex = 42;
        this.titleLabel.Text = "Amazon Glacier Account";
        // 
        // label7
        // 
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new System.Drawing.Point(79, 47);
        this.descriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = "label7";
        this.descriptionLabel.Size = new System.Drawing.Size(168, 16);
        this.descriptionLabel.TabIndex = 41;
        this.descriptionLabel.Text = "Enter your Amazon AWS Credentials.";
        // 
        // close
        // 
        this.headerPicture.Image = global::glacier_ui.Properties.Resources.Image010;
        this.headerPicture.Location = new System.Drawing.Point(16, 15);
        this.headerPicture.Margin = new System.Windows.Forms.Padding(4);
        this.headerPicture.Name = "close";
        this.headerPicture.Size = new System.Drawing.Size(48, 48);
        this.headerPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.headerPicture.TabIndex = 40;
        this.headerPicture.TabStop = false;
        // 
        // label3
        // 
        this.accessKeyIdHint.AutoSize = true;
        this.accessKeyIdHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.accessKeyIdHint.Location = new System.Drawing.Point(30, 153);
        this.accessKeyIdHint.Name = "label3";
        this.accessKeyIdHint.Size = new System.Drawing.Size(207, 16);
        this.accessKeyIdHint.TabIndex = 49;
        this.accessKeyIdHint.Text = "From the AWS Account => Api Console";
        // 
        // awsSecretAccessKey
        // 
        this.awsSecretAccessKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.awsSecretAccessKey.Location = new System.Drawing.Point(33, 303);
        this.awsSecretAccessKey.Margin = new System.Windows.Forms.Padding(5);
        this.awsSecretAccessKey.Name = "awsSecretAccessKey";
        this.awsSecretAccessKey.Size = new System.Drawing.Size(662, 22);
        this.awsSecretAccessKey.TabIndex = 3;
        // 
        // label5
        // 
        this.secretKeyLabel.AutoSize = true;
        this.secretKeyLabel.Location = new System.Drawing.Point(13, 277);
        this.secretKeyLabel.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
        this.secretKeyLabel.Name = "label5";
        this.secretKeyLabel.Size = new System.Drawing.Size(98, 16);
        this.secretKeyLabel.TabIndex = 51;
        this.secretKeyLabel.Text = "Access Key Secret";
        // 
        // secretAccessKeyDisplay
        // 
        this.secretAccessKeyDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.secretAccessKeyDisplay.Location = new System.Drawing.Point(33, 393);
        this.secretAccessKeyDisplay.Margin = new System.Windows.Forms.Padding(5);
        this.secretAccessKeyDisplay.Name = "secretAccessKeyDisplay";
        this.secretAccessKeyDisplay.Size = new System.Drawing.Size(662, 22);
        this.secretAccessKeyDisplay.TabIndex = 4;
        this.secretAccessKeyDisplay.UseSystemPasswordChar = true;
        // 
        // label8
        // 
        this.confirmSecretLabel.AutoSize = true;
        this.confirmSecretLabel.Location = new System.Drawing.Point(13, 367);
        this.confirmSecretLabel.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
        this.confirmSecretLabel.Name = "label8";
        this.confirmSecretLabel.Size = new System.Drawing.Size(124, 16);
        this.confirmSecretLabel.TabIndex = 55;
        this.confirmSecretLabel.Text = "Confirm Key Secret";
        // 
        // label11
        // 
        this.proxyHint.AutoSize = true;
        this.proxyHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.proxyHint.Location = new System.Drawing.Point(30, 513);
        this.proxyHint.Name = "label11";
        this.proxyHint.Size = new System.Drawing.Size(493, 16);
        this.proxyHint.TabIndex = 58;
        this.proxyHint.Text = "To configure a proxy server, use TechNet, as you would any other Windows service." +
            "";
        // 
        // accessKeyID
        // 
        this.accessKeyID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.accessKeyID.BackColor = System.Drawing.SystemColors.Control;
        this.accessKeyID.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.accessKeyID.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.accessKeyID.Location = new System.Drawing.Point(33, 333);
        this.accessKeyID.Name = "accessKeyID";
        this.accessKeyID.ReadOnly = true;
        this.accessKeyID.Size = new System.Drawing.Size(660, 15);
        this.accessKeyID.TabIndex = 95;
        this.accessKeyID.TabStop = false;
        this.accessKeyID.Text = "accessKeyID";
        // 
        // confirmedSecretAccessKey
        // 
        this.confirmedSecretAccessKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.confirmedSecretAccessKey.BackColor = System.Drawing.SystemColors.Control;
        this.confirmedSecretAccessKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.confirmedSecretAccessKey.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.confirmedSecretAccessKey.Location = new System.Drawing.Point(33, 423);
        this.confirmedSecretAccessKey.Name = "confirmedSecretAccessKey";
        this.confirmedSecretAccessKey.ReadOnly = true;
        this.confirmedSecretAccessKey.Size = new System.Drawing.Size(660, 15);
        this.confirmedSecretAccessKey.TabIndex = 96;
        this.confirmedSecretAccessKey.TabStop = false;
        this.confirmedSecretAccessKey.Text = "confirmedSecretAccessKey";
        // 
        // label9
        // 
        this.accountTypeHint.AutoSize = true;
        this.accountTypeHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.accountTypeHint.Location = new System.Drawing.Point(30, 243);
        this.accountTypeHint.Name = "label9";
        this.accountTypeHint.Size = new System.Drawing.Size(463, 16);
        this.accountTypeHint.TabIndex = 100;
        this.accountTypeHint.Text = "From most European and Asian accounts (uses communication servers outside the US)" +
            "";
        // 
        // label10
        // 
        this.accountTypeLabel.AutoSize = true;
        this.accountTypeLabel.Location = new System.Drawing.Point(13, 187);
        this.accountTypeLabel.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
        this.accountTypeLabel.Name = "label10";
        this.accountTypeLabel.Size = new System.Drawing.Size(94, 16);
        this.accountTypeLabel.TabIndex = 99;
        this.accountTypeLabel.Text = "Account Type";
        // 
        // accountType
        // 
        this.accountType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.accountType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.accountType.FormattingEnabled = true;
        this.accountType.Location = new System.Drawing.Point(33, 213);
        this.accountType.Name = "accountType";
        this.accountType.Size = new System.Drawing.Size(662, 24);
        this.accountType.TabIndex = 1;
        // 
        // label12
        // 
        this.sslHint.AutoSize = true;
        this.sslHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.sslHint.Location = new System.Drawing.Point(30, 572);
        this.sslHint.Name = "label12";
        this.sslHint.Size = new System.Drawing.Size(541, 16);
        this.sslHint.TabIndex = 106;
        this.sslHint.Text = "Please configure SSL validate of your certification, then you can accelerate data" +
            " transferred speed.";
        // 
        // sslDisable
        // 
        this.sslDisable.AutoSize = true;
        this.sslDisable.Location = new System.Drawing.Point(16, 547);
        this.sslDisable.Name = "sslDisable";
        this.sslDisable.Size = new System.Drawing.Size(208, 20);
        this.sslDisable.TabIndex = 105;
        this.sslDisable.Text = "Disable SSL validation";
        this.sslDisable.UseVisualStyleBackColor = true;
        // 
        // pictureBox1
        // 
        this.browsePicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.browsePicture.Cursor = System.Windows.Forms.Cursors.Hand;
        this.browsePicture.Image = global::glacier_ui.Properties.Resources.Image054;
        this.browsePicture.Location = new System.Drawing.Point(676, 396);
        this.browsePicture.Name = "pictureBox1";
        this.browsePicture.Size = new System.Drawing.Size(16, 16);
        this.browsePicture.TabIndex = 107;
        this.browsePicture.TabStop = false;
        this.browsePicture.Visible = false;
        // 
        // linkLabel3
        // 
        this.regionsLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.regionsLink.AutoSize = true;
        this.regionsLink.Enabled = false;
        this.regionsLink.Location = new System.Drawing.Point(13, 609);
        this.regionsLink.Name = "linkLabel3";
        this.regionsLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.regionsLink.Size = new System.Drawing.Size(175, 16);
        this.regionsLink.TabIndex = 108;
        this.regionsLink.TabStop = true;
        this.regionsLink.Text = "Clear Glacier Account Data";
        // 
        // glacierAccountConfigForm_Original
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(709, 662);
        this.Controls.Add(this.regionsLink);
        this.Controls.Add(this.browsePicture);
        this.Controls.Add(this.sslHint);
        this.Controls.Add(this.sslDisable);
        this.Controls.Add(this.accountType);
        this.Controls.Add(this.accountTypeHint);
        this.Controls.Add(this.accountTypeLabel);
        this.Controls.Add(this.confirmedSecretAccessKey);
        this.Controls.Add(this.accessKeyID);
        this.Controls.Add(this.proxyHint);
        this.Controls.Add(this.secretAccessKeyDisplay);
        this.Controls.Add(this.confirmSecretLabel);
        this.Controls.Add(this.awsSecretAccessKey);
        this.Controls.Add(this.secretKeyLabel);
        this.Controls.Add(this.accessKeyIdHint);
        this.Controls.Add(this.headerSeparator);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.headerPicture);
        this.Controls.Add(this.howToUseLink);
        this.Controls.Add(this.awsAccessKeyID);
        this.Controls.Add(this.accessKeyIdLabel);
        this.Controls.Add(this.useProxy);
        this.Controls.Add(this.proxyPassword);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.multipleAccountsLink);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "glacierAccountConfigForm_Original";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Glacier Account";
        ((System.ComponentModel.ISupportInitialize)(this.headerPicture)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.browsePicture)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private HoverLinkLabel multipleAccountsLink;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.TextBox proxyPassword;
    private System.Windows.Forms.CheckBox useProxy;
    private System.Windows.Forms.TextBox awsAccessKeyID;
    private System.Windows.Forms.Label accessKeyIdLabel;
    private HoverLinkLabel howToUseLink;
    private BorderedUserControl headerSeparator;
    private System.Windows.Forms.Label titleLabel;
    private System.Windows.Forms.Label descriptionLabel;
    private System.Windows.Forms.PictureBox headerPicture;
    private System.Windows.Forms.Label accessKeyIdHint;
    private System.Windows.Forms.TextBox awsSecretAccessKey;
    private System.Windows.Forms.Label secretKeyLabel;
    /// <summary>
    /// Masked in the key layout and unmasked in the config file layout, where it holds a profile
    /// name instead of a secret.
    /// </summary>
    private AutoMaskTextBox secretAccessKeyDisplay;
    private System.Windows.Forms.Label confirmSecretLabel;
    private System.Windows.Forms.Label proxyHint;
    /// <summary>
    /// A read-only, borderless box used as a caption under the secret-key row; each layout replaces
    /// its text.
    /// </summary>
    private System.Windows.Forms.TextBox accessKeyID;
    private System.Windows.Forms.TextBox confirmedSecretAccessKey;
    private System.Windows.Forms.Label accountTypeHint;
    private System.Windows.Forms.Label accountTypeLabel;
    private System.Windows.Forms.ComboBox accountType;
    private System.Windows.Forms.Label sslHint;
    private System.Windows.Forms.CheckBox sslDisable;
    /// <summary>
    /// Shown only in the config file layout, placed inside the right end of awsSecretAccessKey;
    /// clicking it puts a chosen file path into that box.
    /// </summary>
    private System.Windows.Forms.PictureBox browsePicture;
    private HoverLinkLabel regionsLink;

    /// <summary>
    /// The combo's display text is the only place the type is stored, and AccountTypeNames converts
    /// it in both directions.
    /// </summary>
    private glacier_ui.AccountType SelectedAccountType
    {
        get { return AccountTypeNames.GetAccountType(accountType.Text); }
        set { accountType.Text = AccountTypeNames.GetAccountName(value); }
    }

    private static System.Drawing.Size KeyLayoutSize;
    private static System.Drawing.Size RoleLayoutSize;
    private static System.Drawing.Size ConfigFileLayoutSize;

    /// <summary>
    /// Has no control; it is copied from the loaded account back into every account Settings
    /// builds.
    /// </summary>
    private string accountComment;

    /// <summary>
    /// Each read builds a new account. The type is read first because Create may return a
    /// ConfigFileAccount, which gets extra fields below.
    /// </summary>
    public GlacierAccount Settings
    {
        get
        {
            GlacierAccount kt = GlacierAccount.Create(SelectedAccountType);

            // AccessKey is taken from awsSecretAccessKey and SecretKey from
            // secretAccessKeyDisplay, while awsAccessKeyID feeds profilePath; the setter reads
            // them back into the same boxes, so a load followed by a read keeps the values in
            // place.
            kt.AccessKey = awsSecretAccessKey.Text;
            kt.SecretKey = secretAccessKeyDisplay.Text;

            kt.isDefault = sslDisable.Checked;
            kt.profilePath = awsAccessKeyID.Text;

            // The passphrase is kept only while useProxy is checked; otherwise it is null even if
            // proxyPassword still holds text.
            kt.Passphrase = useProxy.Checked ? proxyPassword.Text : null;
            if (kt is ConfigFileAccount)
            {
                (kt as ConfigFileAccount).FilePath = awsSecretAccessKey.Text;
                (kt as ConfigFileAccount).ProfileName = secretAccessKeyDisplay.Text;
            }
            // For a new account entries is still null, and regionNames is the empty array unless
            // the picker returned OK.
            kt.Entries = entries;
            kt.HiddenRegionCodes = regionNames;
            kt.comment = accountComment;

            // For a new account this is the id generated when the form was created; for a loaded
            // one it is the loaded label, so the result carries the same label as the account
            // passed in.
            kt.label = accountLabel;
            return kt;
        }
        set
        {
            accountLabel = value.label;
            sslDisable.Checked = value.isDefault;
            awsSecretAccessKey.Text = value.AccessKey;
            proxyPassword.Enabled = value.HasCustomPassphrase;
            secretAccessKeyDisplay.Text = value.SecretKey;
            // Setting the combo text changes the selected index when the type differs, which
            // raises SelectedIndexChanged. That can relayout the form partway through the copy,
            // because WireEvents runs before the constructor assigns Settings.
            SelectedAccountType = value.AccountType;
            // This raises CheckedChanged, which sets proxyPassword.Enabled to the same value
            // already set two lines up.
            useProxy.Checked = value.HasCustomPassphrase;
            awsAccessKeyID.Text = value.profilePath;

            // Without a custom passphrase, proxyPassword keeps whatever text it already had.
            if (value.HasCustomPassphrase) proxyPassword.Text = value.Passphrase;
            // Config file accounts overwrite the two boxes filled above with FilePath and
            // ProfileName, so this line must come after them.
            if (value is ConfigFileAccount) { secretAccessKeyDisplay.Text = (value as ConfigFileAccount).ProfileName; awsSecretAccessKey.Text = (value as ConfigFileAccount).FilePath; }
            entries = value.Entries;
            regionNames = value.HiddenRegionCodes;
            accountComment = value.comment;

        }
    }


    private XmlEntry[] entries;
    private string[] regionNames = { };

    /// <summary>
    /// Generated once per form; replaced only when Settings is assigned.
    /// </summary>
    private string accountLabel = ShortIdGenerator.Generate();

    /// <summary>
    /// A null account opens the form for creating a new one; otherwise the form edits kt.
    /// </summary>
    public AccountSettingsForm(GlacierAccount kt)
        : base(AccountSettingsForm.KeyLayoutSize)
    {
        InitializeComponent();

        // For any known type, ApplyAccountType in the next call sets Width and Height again, so
        // the layout size replaces the restored size.
        this.RestoreSizeAndPosition();
        InitializeAccountTypes();
        WireEvents();
        if (kt == null)
        {
            this.headerPicture.Image = global::glacier_ui.Properties.Resources.Image010;

            this.Text = StringTable.a(31221);
            this.titleLabel.Text = Text;
            this.okButton.Text = StringTable.a(31173);
            this.descriptionLabel.Text = StringTable.a(31189) + this.okButton.Text;
            // The help topic depends on whether ProxyStore has any profiles: none opens UiText.f,
            // otherwise UiText.h.
            howToUseLink.Click += delegate
            {
                if (ProxyStore.Profiles.Length == 0)
                {
                    HelpLauncher.ShowHelpTopic(UiText.f);
                }
                else
                {
                    HelpLauncher.ShowHelpTopic(UiText.h);
                }
            };

        }
        else
        {
            this.headerPicture.Image = global::glacier_ui.Properties.Resources.Image011;
            this.Text = StringTable.a(31006);
            this.titleLabel.Text = Text;
            this.okButton.Text = StringTable.a(31083);
            this.descriptionLabel.Text = StringTable.a(31038) + this.okButton.Text;
            // The handlers are already wired, so copying the account can trigger relayout and
            // UpdateButtons on the way.
            Settings = kt;
            (this.howToUseLink).Click += delegate
            {
                HelpLauncher.ShowHelpTopic(UiText.i);
            };

            // Called here so Save reflects the loaded values even when no change event fired, for
            // example when the type and texts match the defaults.
            UpdateButtons();
        }
     }
    /// <summary>
    /// Runs before WireEvents, so setting these texts fires no handlers; the direct
    /// ApplyAccountType call sets the first layout and the button state instead.
    /// </summary>
    private void InitializeAccountTypes()
    {
        this.awsAccessKeyID.Text = StringTable.a(31092);

        accountType.Items.AddRange(AccountTypeNames.AccountNames);
        accountType.Text = AccountTypeNames.FirstAccountName;
        this.ApplyAccountType();
    }

    /// <summary>
    /// Every text box that can block Save reruns UpdateButtons when its text changes, and Enter in
    /// any of four boxes presses Save.
    /// </summary>
    private void WireEvents()
    {
        this.okButton.Click += new EventHandler(this.OnOkClick);

        cancelButton.Click += new EventHandler(this.OnCancelClick);

        awsAccessKeyID.TextChanged += new EventHandler(this.OnAccessKeyIdChanged);

        accountType.SelectedIndexChanged += new EventHandler(this.OnAccountTypeChanged);

        awsSecretAccessKey.KeyPress += (new KeyPressEventHandler(this.OnFieldKeyPress));
        proxyPassword.KeyPress += (new KeyPressEventHandler(this.OnFieldKeyPress));
        awsAccessKeyID.KeyPress += (new KeyPressEventHandler(this.OnFieldKeyPress));

        secretAccessKeyDisplay.KeyPress += (new KeyPressEventHandler(this.OnFieldKeyPress));
        proxyPassword.TextChanged += new EventHandler(this.OnProxyPasswordChanged);
        secretAccessKeyDisplay.TextChanged += new EventHandler(this.OnSecretKeyDisplayChanged);
        awsSecretAccessKey.TextChanged += new EventHandler(this.OnSecretKeyChanged);

        useProxy.CheckedChanged += new EventHandler(this.OnUseProxyChanged);
        multipleAccountsLink.Click += delegate
        {
            HelpLauncher.ShowOnlineHelp(StringTable.a(25421));
        };

        regionsLink.Click += new EventHandler(this.OnRegionsLinkClick);

        // The browse icon is swapped on hover and focus of both itself and awsSecretAccessKey, and
        // restored when the pointer leaves or focus moves away.
        browsePicture.MouseEnter += new EventHandler(this.OnBrowseMouseEnter);
        awsSecretAccessKey.MouseEnter += new EventHandler(this.OnSecretKeyMouseEnter);

        awsSecretAccessKey.GotFocus += new EventHandler(this.OnSecretKeyGotFocus);
        browsePicture.MouseLeave += new EventHandler(this.OnBrowseMouseLeave);
        awsSecretAccessKey.MouseLeave += new EventHandler(this.OnSecretKeyMouseLeave);
        awsSecretAccessKey.LostFocus += new EventHandler(this.OnSecretKeyLostFocus);
        browsePicture.Click += new EventHandler(this.OnBrowseClick);
    }




    /// <summary>
    /// IAM role, environment variable and config file types need only awsAccessKeyID to be
    /// non-empty. Every other type also needs awsSecretAccessKey and secretAccessKeyDisplay; for
    /// example, a Glacier account with both of the first two filled but the third empty keeps Save
    /// disabled. The region link follows Save.
    /// </summary>
    private void UpdateButtons()
    {

        this.okButton.Enabled = glacier_ui.AccountType.GlacierViaIAMRole == this.SelectedAccountType ? (!string.IsNullOrEmpty(this.awsAccessKeyID.Text)) : (glacier_ui.AccountType.GlacierViaEnvironmentVariables == this.SelectedAccountType ? (!string.IsNullOrEmpty(this.awsAccessKeyID.Text)) : (glacier_ui.AccountType.GlacierViaConfigFile == this.SelectedAccountType ? (!string.IsNullOrEmpty(this.awsAccessKeyID.Text)) : (!string.IsNullOrEmpty(awsAccessKeyID.Text) && !string.IsNullOrEmpty(awsSecretAccessKey.Text) && !string.IsNullOrEmpty(secretAccessKeyDisplay.Text))));
        this.regionsLink.Enabled = this.okButton.Enabled;
    }

    private void OnFieldKeyPress(object ku, System.Windows.Forms.KeyPressEventArgs kv)
    {
        // Enter triggers Save through PerformClick, which does nothing while Save is disabled.
        if (kv.KeyChar == '\r')
        {
            okButton.PerformClick();
        }
    }

    /// <summary>
    /// Config file accounts get the key layout first because the config file layout positions its
    /// rows relative to tops the key layout sets. An unknown type only logs an error and keeps the
    /// current layout.
    /// </summary>
    private void ApplyAccountType()
    {
        glacier_ui.AccountType kw = AccountTypeNames.GetAccountType(this.accountType.Text);

        switch (kw)
        {
            case glacier_ui.AccountType.Glacier:
            case glacier_ui.AccountType.GlacierChina:
            case glacier_ui.AccountType.GlacierGovCloud:
                this.ShowKeyLayout();
                break;

            case glacier_ui.AccountType.GlacierViaConfigFile:
                this.ShowKeyLayout();
                this.ShowConfigFileLayout();
                
                break;

            case glacier_ui.AccountType.GlacierViaIAMRole:
            case glacier_ui.AccountType.GlacierViaEnvironmentVariables:
                this.ShowRoleLayout();
                break;

            default:
                Logger.Instance.Error(StringTable.a(31040));
                break;
        }

        // Needed because the required fields differ from one type to another.
        this.UpdateButtons();
    }

    /// <summary>
    /// Each row sits 90 pixels below the one it follows. For example, secretKeyLabel at 277 puts
    /// confirmSecretLabel at 367, useProxy at 457 and sslDisable at 547, which matches the designer
    /// positions.
    /// </summary>
    private void ShowKeyLayout()
    {
        MinimumSize = AccountSettingsForm.KeyLayoutSize;
        Width = AccountSettingsForm.KeyLayoutSize.Width;
        Height = AccountSettingsForm.KeyLayoutSize.Height;

        this.secretKeyLabel.Visible = true;
        this.awsSecretAccessKey.Visible = true;

        this.accessKeyID.Visible = true;
        this.browsePicture.Visible = false;

        confirmSecretLabel.Visible = true;
        secretAccessKeyDisplay.Visible = true;

        this.confirmedSecretAccessKey.Visible = true;
        useProxy.Visible = true;

        this.proxyPassword.Visible = true;
        proxyHint.Visible = true;

        confirmSecretLabel.Top = secretKeyLabel.Top + 90;
        secretAccessKeyDisplay.Top = awsSecretAccessKey.Top + 90;

        confirmedSecretAccessKey.Top = accessKeyID.Top + 90;
        useProxy.Top = confirmSecretLabel.Top + 90;

        this.proxyPassword.Top = secretAccessKeyDisplay.Top + 90;
        proxyHint.Top = confirmedSecretAccessKey.Top + 90;

        sslDisable.Top = useProxy.Top + 90;
        sslHint.Top = proxyPassword.Top + 90;

        secretAccessKeyDisplay.MaskEnabled = true;
        this.secretKeyLabel.Text = StringTable.a(30909);

        this.accessKeyID.Text = StringTable.a(30860);
        this.confirmSecretLabel.Text = StringTable.a(30766);
        this.confirmedSecretAccessKey.Text = StringTable.a(30781);
    }

    /// <summary>
    /// Hides every row below the account type and moves the SSL row up into the secret-key slot;
    /// the labels keep their previous text.
    /// </summary>
    private void ShowRoleLayout()
    {
        MinimumSize = AccountSettingsForm.RoleLayoutSize;
        Width = AccountSettingsForm.RoleLayoutSize.Width;
        Height = AccountSettingsForm.RoleLayoutSize.Height;

        secretKeyLabel.Visible = false;
        awsSecretAccessKey.Visible = false;

        accessKeyID.Visible = false;
        browsePicture.Visible = false;

        confirmSecretLabel.Visible = false;
        secretAccessKeyDisplay.Visible = false;

        confirmedSecretAccessKey.Visible = false;
        useProxy.Visible = false;

        proxyPassword.Visible = false;
        proxyHint.Visible = false;

        sslDisable.Top = secretKeyLabel.Top;

        sslHint.Top = awsSecretAccessKey.Top;
    }


    /// <summary>
    /// Assumes ShowKeyLayout has just run. With confirmSecretLabel at 367, sslDisable moves to 457,
    /// the slot the hidden proxy row used.
    /// </summary>
    private void ShowConfigFileLayout()
    {

        MinimumSize = AccountSettingsForm.ConfigFileLayoutSize;
        Width = AccountSettingsForm.ConfigFileLayoutSize.Width;
        Height = AccountSettingsForm.ConfigFileLayoutSize.Height;

        browsePicture.Visible = true;
        browsePicture.BringToFront();

        useProxy.Visible = false;
        proxyPassword.Visible = false;
        proxyHint.Visible = false;

        sslDisable.Top = confirmSecretLabel.Top + 90;
        sslHint.Top = secretAccessKeyDisplay.Top + 90;

        browsePicture.Top = awsSecretAccessKey.Top + 3;

        // Right-aligns the icon inside the box. With a 2-pixel 3D border, left is 33 + 662 - 16 -
        // 2 = 677 and top is 303 + 3 = 306.
        browsePicture.Left = awsSecretAccessKey.Left + awsSecretAccessKey.Width - browsePicture.Width - SystemInformation.Border3DSize.Width;

        // Unmasked because the box now holds a profile name.
        secretAccessKeyDisplay.MaskEnabled = false;

        secretKeyLabel.Text = StringTable.a(26577);

        accessKeyID.Text = StringTable.a(26541);

        confirmSecretLabel.Text = StringTable.a(26531);

        confirmedSecretAccessKey.Text = StringTable.a(26416);
    }


    #region EventHandler Implement



    /// <summary>
    /// The caller reads Settings only after this OK result.
    /// </summary>
    private void OnOkClick(object kw, System.EventArgs kx)
    {
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }


    private void OnCancelClick(object ky, System.EventArgs kz)
    {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Close();
    }

    private void OnAccessKeyIdChanged(object la, System.EventArgs lb)
    {
        this.UpdateButtons();
    }

    private void OnAccountTypeChanged(object lc, System.EventArgs ld)
    {
        this.ApplyAccountType();
    }

    private void OnSecretKeyChanged(object le, System.EventArgs lf)
    {
        this.UpdateButtons();
    }

    private void OnSecretKeyDisplayChanged(object lg, System.EventArgs lh)
    {
        this.UpdateButtons();
    }

    private void OnProxyPasswordChanged(object li, System.EventArgs lj)
    {
        this.UpdateButtons();
    }

    private void OnUseProxyChanged(object lk, System.EventArgs ll)
    {
        this.proxyPassword.Enabled = this.useProxy.Checked;
    }

    /// <summary>
    /// The picker receives a freshly built Settings, so it sees unsaved edits; region codes change
    /// only when it returns OK.
    /// </summary>
    private void OnRegionsLinkClick(object lm, System.EventArgs ln)
    {
        RegionPickerForm rd = new RegionPickerForm(Settings);
        if (System.Windows.Forms.DialogResult.OK == rd.ShowDialog())
        {
            this.regionNames = rd.CheckedRegionNames;
        }
    }


    #region pictureBox image
    private void OnBrowseMouseEnter(object lo, System.EventArgs lp)
    {
        this.browsePicture.Image = global::glacier_ui.Properties.Resources.Image063;
    }

    private void OnSecretKeyMouseEnter(object lq, System.EventArgs lr)
    {
        this.browsePicture.Image = global::glacier_ui.Properties.Resources.Image063;
    }

    private void OnSecretKeyGotFocus(object ls, System.EventArgs lt)
    {
        this.browsePicture.Image = global::glacier_ui.Properties.Resources.Image063;
    }

    private void OnBrowseMouseLeave(object lu, System.EventArgs lv)
    {
        this.browsePicture.Image = global::glacier_ui.Properties.Resources.Image054;
    }

    private void OnSecretKeyMouseLeave(object lw, System.EventArgs lx)
    {
        this.browsePicture.Image = global::glacier_ui.Properties.Resources.Image054;
    }

    private void OnSecretKeyLostFocus(object ly, System.EventArgs lz)
    {
        this.browsePicture.Image = global::glacier_ui.Properties.Resources.Image054;
    }

    /// <summary>
    /// The chosen path goes into awsSecretAccessKey, which Settings stores as FilePath for config
    /// file accounts.
    /// </summary>
    private void OnBrowseClick(object ma, System.EventArgs mb)
    {
        OpenFileDialog ey = new OpenFileDialog();
        if (DialogResult.OK == ey.ShowDialog())
            awsSecretAccessKey.Text = ey.FileName;
    }
    #endregion
    #endregion


}
