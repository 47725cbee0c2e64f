using System.Drawing;
using System.Windows.Forms;
using glacier_ui.Properties;

public class SecretEntryForm : PersistentForm
{
    public RetryPolicy Result;
    private bool _closeAllowed = false;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button _fileKey;
    private System.Windows.Forms.Button _filePfx;
    private System.Windows.Forms.TextBox _targetFile;
    private System.Windows.Forms.CheckBox _replaceFile;
    private BorderedUserControl verticalDotSplit1;
    private Label _labActionFile;
    private Label _labActionPath;
    private PictureBox _imgActionIcon;
    private HoverLinkLabel _linkCrytoGuard;
    private Label label1;
    private Label _labKeyContainer;
    private TextBox _container;
    private System.Windows.Forms.Button _btnOk;
    private System.Windows.Forms.Button _btnBrowse;

    public bool IsRemembered
    {
        get { return _replaceFile.Checked; }
    }

    public string EnteredText
    {
        get { return _container.Text; }
        set { _container.Text = value; }
    }

    public SecretEntryForm(string targetPath) : base(new Size(670, 330))
    {
        InitializeComponent();
        AttachEventHandlers();
        _targetFile.Text = targetPath;

        RestoreSizeAndPosition();
    }

    private void AttachEventHandlers()
    {
        _linkCrytoGuard.Click += (sender, args) => HelpLauncher.ShowHelpTopic(UiText.y);
        _fileKey.Click += (sender, args) => ShowKeyContainer(true);
        _filePfx.Click += (sender, args) => OnFileChoice(RetryPolicy.RetryTwice);
        FormClosing += (sender, args) => args.Cancel = !_closeAllowed;
        _container.TextChanged += (sender, args) => CalcEnableOk();
        _container.KeyUp += (sender, args) =>
        {
            if (Keys.Return == args.KeyCode) { _btnOk.PerformClick(); }
        };
        _btnOk.Click += (sender, args) => OnFileChoice(RetryPolicy.RetryOnce);
        _btnBrowse.Click += (sender, args) => ShowKeyContainer(false);
    }

    private void ShowKeyContainer(bool key)
    {
        _fileKey.Visible = !key;
        _labKeyContainer.Visible = key;
        _btnOk.Visible = key;
        _container.Visible = key;
        _btnBrowse.Visible = key;

        _container.Left = _labKeyContainer.Right + 10;
        _container.Width = _btnOk.Left - _container.Left - 10;

        if (key)
        {
            _container.Focus();
        }

        CalcEnableOk();
    }

    private void CalcEnableOk() {
      _btnOk.Enabled = !string.IsNullOrEmpty(EnteredText);
    }

    private void OnFileChoice(RetryPolicy choice)
    {
        Result = choice;
        _closeAllowed = true;
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    void InitializeComponent()
    {
	    this._fileKey = new System.Windows.Forms.Button();
	    this._filePfx = new System.Windows.Forms.Button();
	    this._targetFile = new System.Windows.Forms.TextBox();
	    this._replaceFile = new System.Windows.Forms.CheckBox();
	    this.verticalDotSplit1 = new BorderedUserControl();
	    this._labActionFile = new System.Windows.Forms.Label();
	    this._labActionPath = new System.Windows.Forms.Label();
	    this._imgActionIcon = new System.Windows.Forms.PictureBox();
	    this._linkCrytoGuard = new HoverLinkLabel();
	    this.label1 = new System.Windows.Forms.Label();
	    this._labKeyContainer = new System.Windows.Forms.Label();
	    this._container = new System.Windows.Forms.TextBox();
	    this._btnOk = new System.Windows.Forms.Button();
	    this._btnBrowse = new System.Windows.Forms.Button();
	    ((System.ComponentModel.ISupportInitialize)(this._imgActionIcon)).BeginInit();
	    this.SuspendLayout();
	    // 
	    // _fileKey
	    // 
	    this._fileKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
	    this._fileKey.Image = ((System.Drawing.Image)(glacier_ui.Properties.Resources.Image040));
	    this._fileKey.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
	    this._fileKey.Location = new System.Drawing.Point(13, 199);
	    this._fileKey.Margin = new System.Windows.Forms.Padding(4);
	    this._fileKey.Name = "_fileKey";
	    this._fileKey.Size = new System.Drawing.Size(629, 36);
	    this._fileKey.TabIndex = 2;
	    this._fileKey.Text = Resources.ChooseAnotherKeyFile;
	    this._fileKey.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
	    this._fileKey.UseVisualStyleBackColor = true;
	    // 
	    // _filePfx
	    // 
	    this._filePfx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
	    | System.Windows.Forms.AnchorStyles.Right)));
	    this._filePfx.Image = ((System.Drawing.Image)(glacier_ui.Properties.Resources.Image018));
	    this._filePfx.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
	    this._filePfx.Location = new System.Drawing.Point(13, 243);
	    this._filePfx.Margin = new System.Windows.Forms.Padding(4);
	    this._filePfx.Name = "_filePfx";
	    this._filePfx.Size = new System.Drawing.Size(630, 36);
	    this._filePfx.TabIndex = 5;
	    this._filePfx.Text = Resources.ChooseAnotherKeyPasswordFile;
	    this._filePfx.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
	    this._filePfx.UseVisualStyleBackColor = true;
	    // 
	    // _targetFile
	    // 
	    this._targetFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
	    | System.Windows.Forms.AnchorStyles.Right)));
	    this._targetFile.Location = new System.Drawing.Point(16, 126);
	    this._targetFile.Name = "_targetFile";
	    this._targetFile.ReadOnly = true;
	    this._targetFile.Size = new System.Drawing.Size(627, 22);
	    this._targetFile.TabIndex = 7;
	    this._targetFile.Text = "${to_left_as_is}";
	    // 
	    // _replaceFile
	    // 
	    this._replaceFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
	    this._replaceFile.AutoSize = true;
	    this._replaceFile.Location = new System.Drawing.Point(16, 165);
	    this._replaceFile.Name = "_replaceFile";
	    this._replaceFile.Size = new System.Drawing.Size(312, 20);
	    this._replaceFile.TabIndex = 9;
	    this._replaceFile.Text = Resources.DirectReplaceTargetFile;
	    this._replaceFile.UseVisualStyleBackColor = true;
	    // 
	    // verticalDotSplit1
	    // 
	    this.verticalDotSplit1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
	    | System.Windows.Forms.AnchorStyles.Right)));
	    this.verticalDotSplit1.Location = new System.Drawing.Point(16, 81);
	    this.verticalDotSplit1.Name = "verticalDotSplit1";
	    this.verticalDotSplit1.Size = new System.Drawing.Size(620, 10);
	    this.verticalDotSplit1.TabIndex = 48;
	    this.verticalDotSplit1.TabStop = false;
	    // 
	    // _labActionFile
	    // 
	    this._labActionFile.AutoSize = true;
	    this._labActionFile.Font = new System.Drawing.Font("Microsoft YaHei UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
	    this._labActionFile.Location = new System.Drawing.Point(79, 15);
	    this._labActionFile.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
	    this._labActionFile.Name = "_labActionFile";
	    this._labActionFile.Size = new System.Drawing.Size(217, 16);
	    this._labActionFile.TabIndex = 47;
	    this._labActionFile.Text = Resources.FilePasswordTheShelIsUsedFor;
	    // 
	    // _labActionPath
	    // 
	    this._labActionPath.AutoSize = true;
	    this._labActionPath.Location = new System.Drawing.Point(79, 47);
	    this._labActionPath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
	    this._labActionPath.Name = "_labActionPath";
	    this._labActionPath.Size = new System.Drawing.Size(343, 16);
	    this._labActionPath.TabIndex = 46;
	    this._labActionPath.Text = Resources.TheFollowingWillBeEncryptedOrDecrypted;
	    // 
	    // _imgActionIcon
	    // 
	    this._imgActionIcon.Image = global::glacier_ui.Properties.Resources.Image024;
	    this._imgActionIcon.Location = new System.Drawing.Point(16, 15);
	    this._imgActionIcon.Margin = new System.Windows.Forms.Padding(4);
	    this._imgActionIcon.Name = "_imgActionIcon";
	    this._imgActionIcon.Size = new System.Drawing.Size(48, 48);
	    this._imgActionIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
	    this._imgActionIcon.TabIndex = 45;
	    this._imgActionIcon.TabStop = false;
	    // 
	    // _linkCrytoGuard
	    // 
	    this._linkCrytoGuard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
	    this._linkCrytoGuard.AutoSize = true;
	    this._linkCrytoGuard.Location = new System.Drawing.Point(569, 9);
	    this._linkCrytoGuard.Name = "_linkCrytoGuard";
	    this._linkCrytoGuard.RightToLeft = System.Windows.Forms.RightToLeft.No;
	    this._linkCrytoGuard.Size = new System.Drawing.Size(73, 16);
	    this._linkCrytoGuard.TabIndex = 44;
	    this._linkCrytoGuard.TabStop = true;
	    this._linkCrytoGuard.Text = Resources.CryptoGuard;
	    // 
	    // label1
	    // 
	    this.label1.AutoSize = true;
	    this.label1.Location = new System.Drawing.Point(13, 97);
	    this.label1.Name = "label1";
	    this.label1.Size = new System.Drawing.Size(221, 16);
	    this.label1.TabIndex = 49;
	    this.label1.Text = Resources.PleaseMakeSureTheFollowingIsCorrect;
	    // 
	    // _labKeyContainer
	    // 
	    this._labKeyContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
	    this._labKeyContainer.AutoSize = true;
	    this._labKeyContainer.Location = new System.Drawing.Point(13, 209);
	    this._labKeyContainer.Name = "_labKeyContainer";
	    this._labKeyContainer.Size = new System.Drawing.Size(71, 16);
	    this._labKeyContainer.TabIndex = 50;
	    this._labKeyContainer.Text = Resources.KeyContainer;
	    this._labKeyContainer.Visible = false;
	    // 
	    // _container
	    // 
	    this._container.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
	    | System.Windows.Forms.AnchorStyles.Right)));
	    this._container.Location = new System.Drawing.Point(116, 206);
	    this._container.Name = "_container";
	    this._container.Size = new System.Drawing.Size(334, 22);
	    this._container.TabIndex = 51;
	    this._container.Visible = false;
	    // 
	    // _btnOk
	    // 
	    this._btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
	    this._btnOk.Image = ((System.Drawing.Image)(glacier_ui.Properties.Resources.Image074));
	    this._btnOk.Location = new System.Drawing.Point(456, 199);
	    this._btnOk.Name = "_btnOk";
	    this._btnOk.Size = new System.Drawing.Size(90, 36);
	    this._btnOk.TabIndex = 52;
	    this._btnOk.Text = Resources.Ok;
	    this._btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
	    this._btnOk.UseVisualStyleBackColor = true;
	    this._btnOk.Visible = false;
	    // 
	    // _btnBrowse
	    // 
	    this._btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
	    this._btnBrowse.Image = ((System.Drawing.Image)(glacier_ui.Properties.Resources.Image018));
	    this._btnBrowse.Location = new System.Drawing.Point(552, 199);
	    this._btnBrowse.Name = "_btnBrowse";
	    this._btnBrowse.Size = new System.Drawing.Size(90, 36);
	    this._btnBrowse.TabIndex = 53;
	    this._btnBrowse.Text = Resources.Browse;
	    this._btnBrowse.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
	    this._btnBrowse.UseVisualStyleBackColor = true;
	    this._btnBrowse.Visible = false;
	    // 
	    // CryptFileBox
	    // 
	    this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
	    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	    this.ClientSize = new System.Drawing.Size(654, 292);
	    this.Controls.Add(this._btnBrowse);
	    this.Controls.Add(this._btnOk);
	    this.Controls.Add(this._container);
	    this.Controls.Add(this._labKeyContainer);
	    this.Controls.Add(this.label1);
	    this.Controls.Add(this.verticalDotSplit1);
	    this.Controls.Add(this._labActionFile);
	    this.Controls.Add(this._labActionPath);
	    this.Controls.Add(this._imgActionIcon);
	    this.Controls.Add(this._linkCrytoGuard);
	    this.Controls.Add(this._replaceFile);
	    this.Controls.Add(this._targetFile);
	    this.Controls.Add(this._filePfx);
	    this.Controls.Add(this._fileKey);
	    this.Font = new System.Drawing.Font("Microsoft YaHei UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
	    this.Margin = new System.Windows.Forms.Padding(4);
	    this.MaximizeBox = false;
	    this.MinimizeBox = false;
	    this.Name = "CryptFileBox";
	    this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
	    this.Text = Resources.PasswordBox;
	    ((System.ComponentModel.ISupportInitialize)(this._imgActionIcon)).EndInit();
	    this.ResumeLayout(false);
	    this.PerformLayout();
    }
}
