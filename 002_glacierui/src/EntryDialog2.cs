/*
 * A WinForms dialog that loads starting text into a read-only log box and then lets the user enter
 * an owner, a region and an optional description and submit a create request. The initial load and
 * the create request are both queued on a lazily built Display queue. Their completion and output
 * callbacks may run off the UI thread, so they re-post themselves with BeginInvoke before touching
 * any control. SetBusy disables the inputs and shows the wait animation while work runs, and
 * closing the form calls CancelAll on the queue.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class EntryDialog2 : SettingsForm
{
  private Display m_taskQueue;
  private IContainer components;
  private TextBox logTextBox;
  private Button okButton;
  private Button cancelButton;
  private PictureBox waitAnimationPictureBox;
  private DividerLine line1;
  private Label createVaultLabel;
  private PictureBox iconPictureBox;
  private Label subTitleLabel;
  private Label ownerLabel;
  private TextBox ownerTextBox;
  private TextBox regionTextBox;
  private Label regionLabel;
  private Label descriptionLabel;
  private TextBox descriptionTextBox;
  private ActionHost vaultFilepathLinkLabel;

  /// <summary>
  /// The queue is created on first access, and the FormClosing handler is attached at that same
  /// moment. HandleFormClosing can therefore use m_taskQueue without a null check, and StartLoading
  /// in the constructor forces that first access.
  /// </summary>
  private Display TaskQueue {
    get {
      if (this.m_taskQueue == null) {
        this.m_taskQueue = new Display(1);
        this.FormClosing += new FormClosingEventHandler(this.HandleFormClosing);
      };
      return this.m_taskQueue;
    }
  }

  /// <summary>
  /// Owner and region must be non-empty; the description is optional.
  /// </summary>
  private bool CanCreate {
    get {
      return !String.IsNullOrEmpty(this.ownerTextBox.Text) && !String.IsNullOrEmpty(this.regionTextBox.Text);
    }
  }

  public EntryDialog2() : base(new Size(700, 620)) {
    this.InitializeComponent();
    this.RestoreSizeAndPosition();
    this.subTitleLabel.Text = String.Format(this.subTitleLabel.Text, ReportStrings.ProductName);
    // This is the log's starting text, which OnPageLoaded replaces with the loaded content once
    // the page request completes.
    this.logTextBox.Text = StringTable2.Get(1715);
    this.StartLoading();
    this.AttachEvents();
  }

  private void StartLoading() {
    PageResult page = default(PageResult);
    this.SetBusy(true);
    page = new PageResult();
    page.Completed += new AppInfo.ItemEventHandler(this.OnPageLoaded);
    this.TaskQueue.Enqueue(page);
  }

  /// <summary>
  /// On the UI thread it writes the content directly; on any other thread it re-posts itself below
  /// with the same page.
  /// </summary>
  private void OnPageLoaded(AppInfo page) {
    if (this.InvokeRequired == false) {
      this.SetBusy(false);
      this.logTextBox.Text = (page as PageResult).Content;
      return;
    };
    this.BeginInvoke(new AppInfo.ItemEventHandler(this.OnPageLoaded), new Object[]{
      page
    });
  }

  private void StartCreate(String owner, String region, String description) {
    // The request takes the log box's current text, which is normally the loaded page content,
    // before the box is cleared below to receive the create output.
    SaveRequest request = new SaveRequest(owner, region, description, this.logTextBox.Text);
    request.OutputReceived += new AppInfo.ItemEventHandler(this.OnCreateOutput);
    request.Completed += new AppInfo.ItemEventHandler(this.OnCreateFinished);
    this.SetBusy(true);
    this.TaskQueue.Enqueue(request);
    this.logTextBox.Clear();
  }

  private void OnCreateFinished(AppInfo request) {
    if (this.InvokeRequired) {
      AppInfo.ItemEventHandler handler = new AppInfo.ItemEventHandler(this.OnCreateFinished);
      Object[] args = new Object[]{
        request
      };
      this.BeginInvoke(handler, args);
      return;
    };
    this.SetBusy(false);
    // Only status 7 sets OK and closes the form. Any other status just clears the busy state, so
    // the fields can be edited and Create pressed again.
    if (request.Status == 7) {
      DialogResult = DialogResult.OK;
      // This blocks the UI thread for one second before the form closes.
      System.Threading.Thread.Sleep(1000);
      this.Close();
    };
  }

  private void OnCreateOutput(AppInfo request) {
    bool onUiThread;
    if (this.InvokeRequired == false) {
      onUiThread = true;
    } else {
      onUiThread = false;
    };
    if (onUiThread == false) {
      AppInfo.ItemEventHandler handler = new AppInfo.ItemEventHandler(this.OnCreateOutput);
      Object[] args = new Object[]{
        request
      };
      this.BeginInvoke(handler, args);
      return;
    };
    // Each output chunk is appended, so the log builds up across OutputReceived events from the
    // point where StartCreate cleared it.
    this.logTextBox.AppendText((request as SaveRequest).OutputText);
  }

  private void AttachEvents() {
    this.okButton.Click += new EventHandler(this.OnCreateClick);
    this.cancelButton.Click += new EventHandler(this.OnCancelClick);
    this.ownerTextBox.TextChanged += new EventHandler(this.OnOwnerTextChanged);
    this.regionTextBox.TextChanged += new EventHandler(this.OnRegionTextChanged);
    this.descriptionTextBox.TextChanged += new EventHandler(this.OnDescriptionTextChanged);
    // The text boxes start empty, so this first call leaves Create disabled.
    this.UpdateCreateButton();
  }

  private void UpdateCreateButton() {
    this.okButton.Enabled = this.CanCreate;
  }

  /// <summary>
  /// The OK state combines not-busy with CanCreate, so leaving the busy state does not enable
  /// Create while the owner or region is empty.
  /// </summary>
  private void SetBusy(bool busy) {
    this.okButton.Enabled = busy == false && this.CanCreate;
    this.ownerLabel.Enabled = busy == false;
    this.ownerTextBox.Enabled = busy == false;
    this.regionLabel.Enabled = busy == false;
    this.regionTextBox.Enabled = busy == false;
    this.descriptionLabel.Enabled = busy == false;
    this.descriptionTextBox.Enabled = busy == false;
    this.waitAnimationPictureBox.Visible = busy;
  }

  protected override void Dispose(bool disposing) {
    if (disposing && (this.components != null)) {
      this.components.Dispose();
    };
    base.Dispose(disposing);
  }

  private void InitializeComponent() {
    this.logTextBox = new TextBox();
    this.okButton = new Button();
    this.cancelButton = new Button();
    this.waitAnimationPictureBox = new PictureBox();
    this.line1 = new DividerLine();
    this.createVaultLabel = new Label();
    this.iconPictureBox = new PictureBox();
    this.subTitleLabel = new Label();
    this.ownerLabel = new Label();
    this.ownerTextBox = new TextBox();
    this.regionTextBox = new TextBox();
    this.regionLabel = new Label();
    this.descriptionTextBox = new TextBox();
    this.descriptionLabel = new Label();
    this.vaultFilepathLinkLabel = new ActionHost();
    ((System.ComponentModel.ISupportInitialize)(this.waitAnimationPictureBox)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
    this.SuspendLayout();
    this.logTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
    this.logTextBox.Font = new Font("Consolas", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(204)));
    this.logTextBox.Location = new Point(16, 98);
    this.logTextBox.Margin = new Padding(5, 4, 5, 4);
    this.logTextBox.Multiline = true;
    this.logTextBox.Name = "lfglogbox";
    this.logTextBox.ReadOnly = true;
    this.logTextBox.ScrollBars = ScrollBars.Both;
    this.logTextBox.Size = new Size(665, 308);
    this.logTextBox.TabIndex = 0;
    this.logTextBox.WordWrap = false;
    this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    this.okButton.Enabled = false;
    this.okButton.Image = global::glacier_ui.Properties.Resources.ImageCf;
    this.okButton.Location = new Point(471, 542);
    this.okButton.Margin = new Padding(4);
    this.okButton.Name = "createbutton";
    this.okButton.Size = new Size(100, 36);
    this.okButton.TabIndex = 20;
    this.okButton.Text = "Create";
    this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
    this.okButton.UseVisualStyleBackColor = true;
    this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    this.cancelButton.Image = global::glacier_ui.Properties.Resources.ImageS;
    this.cancelButton.Location = new Point(579, 542);
    this.cancelButton.Margin = new Padding(4);
    this.cancelButton.Name = "cancelbutton";
    this.cancelButton.Size = new Size(100, 36);
    this.cancelButton.TabIndex = 21;
    this.cancelButton.Text = "Cancel";
    this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
    this.cancelButton.UseVisualStyleBackColor = true;
    this.waitAnimationPictureBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    this.waitAnimationPictureBox.Image = global::glacier_ui.Properties.Resources.ImageDr;
    this.waitAnimationPictureBox.Location = new Point(440, 549);
    this.waitAnimationPictureBox.Name = "waitAnimationPictureBox";
    this.waitAnimationPictureBox.Size = new Size(24, 24);
    this.waitAnimationPictureBox.TabIndex = 46;
    this.waitAnimationPictureBox.TabStop = false;
    this.waitAnimationPictureBox.Visible = false;
    this.line1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
    this.line1.Location = new Point(16, 81);
    this.line1.Name = "line1";
    this.line1.Size = new Size(664, 2);
    this.line1.TabIndex = 50;
    this.line1.TabStop = false;
    this.createVaultLabel.AutoSize = true;
    this.createVaultLabel.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(204)));
    this.createVaultLabel.Location = new Point(79, 15);
    this.createVaultLabel.Margin = new Padding(4, 0, 4, 0);
    this.createVaultLabel.Name = "createVaultLabel";
    this.createVaultLabel.Size = new Size(133, 16);
    this.createVaultLabel.TabIndex = 49;
    this.createVaultLabel.Text = "Creating new vault...";
    this.iconPictureBox.Image = global::glacier_ui.Properties.Resources.ImageAm;
    this.iconPictureBox.Location = new Point(16, 15);
    this.iconPictureBox.Margin = new Padding(4);
    this.iconPictureBox.Name = "iconPictureBox";
    this.iconPictureBox.Size = new Size(48, 48);
    this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
    this.iconPictureBox.TabIndex = 47;
    this.iconPictureBox.TabStop = false;
    this.subTitleLabel.AutoSize = true;
    this.subTitleLabel.Location = new Point(79, 47);
    this.subTitleLabel.Margin = new Padding(4, 0, 4, 0);
    this.subTitleLabel.Name = "subTitleLabel";
    this.subTitleLabel.Size = new Size(404, 16);
    this.subTitleLabel.TabIndex = 48;
    this.subTitleLabel.Text = "Based on size of backup source most suitable vaults are presented:";
    this.ownerLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    this.ownerLabel.AutoSize = true;
    this.ownerLabel.Location = new Point(13, 421);
    this.ownerLabel.Name = "OwnerLabel";
    this.ownerLabel.Size = new Size(76, 16);
    this.ownerLabel.TabIndex = 51;
    this.ownerLabel.Text = "Owner ID:";
    this.ownerTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    this.ownerTextBox.Location = new Point(25, 440);
    this.ownerTextBox.Name = "txtOwner";
    this.ownerTextBox.Size = new Size(247, 22);
    this.ownerTextBox.TabIndex = 52;
    this.regionTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    this.regionTextBox.Location = new Point(25, 498);
    this.regionTextBox.Name = "txtRegion";
    this.regionTextBox.Size = new Size(247, 22);
    this.regionTextBox.TabIndex = 54;
    this.regionLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    this.regionLabel.AutoSize = true;
    this.regionLabel.Location = new Point(13, 479);
    this.regionLabel.Name = "RegionLabel";
    this.regionLabel.Size = new Size(75, 16);
    this.regionLabel.TabIndex = 53;
    this.regionLabel.Text = "Vault region:";
    this.descriptionTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
    this.descriptionTextBox.Font = new Font("Consolas", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(204)));
    this.descriptionTextBox.Location = new Point(291, 440);
    this.descriptionTextBox.Margin = new Padding(5, 4, 5, 4);
    this.descriptionTextBox.MaxLength = 2048;
    this.descriptionTextBox.Multiline = true;
    this.descriptionTextBox.Name = "txtDescription";
    this.descriptionTextBox.ScrollBars = ScrollBars.Both;
    this.descriptionTextBox.Size = new Size(389, 80);
    this.descriptionTextBox.TabIndex = 55;
    this.descriptionLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    this.descriptionLabel.AutoSize = true;
    this.descriptionLabel.Location = new Point(279, 421);
    this.descriptionLabel.Name = "DescriptionLabel";
    this.descriptionLabel.Size = new Size(131, 16);
    this.descriptionLabel.TabIndex = 56;
    this.descriptionLabel.Text = "Vault description (optional):";
    this.vaultFilepathLinkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
    this.vaultFilepathLinkLabel.AutoSize = true;
    this.vaultFilepathLinkLabel.Location = new Point(606, 9);
    this.vaultFilepathLinkLabel.Name = "vaultFilepathLinkLabel";
    this.vaultFilepathLinkLabel.RightToLeft = RightToLeft.No;
    this.vaultFilepathLinkLabel.Size = new Size(73, 16);
    this.vaultFilepathLinkLabel.TabIndex = 57;
    this.vaultFilepathLinkLabel.TabStop = true;
    this.vaultFilepathLinkLabel.Text = "linkLabel1";
    this.vaultFilepathLinkLabel.Visible = false;
    this.AutoScaleDimensions = new SizeF(8f, 16f);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.ClientSize = new Size(692, 591);
    this.Controls.Add(this.vaultFilepathLinkLabel);
    this.Controls.Add(this.descriptionLabel);
    this.Controls.Add(this.descriptionTextBox);
    this.Controls.Add(this.regionTextBox);
    this.Controls.Add(this.regionLabel);
    this.Controls.Add(this.ownerTextBox);
    this.Controls.Add(this.ownerLabel);
    this.Controls.Add(this.line1);
    this.Controls.Add(this.createVaultLabel);
    this.Controls.Add(this.subTitleLabel);
    this.Controls.Add(this.iconPictureBox);
    this.Controls.Add(this.waitAnimationPictureBox);
    this.Controls.Add(this.okButton);
    this.Controls.Add(this.cancelButton);
    this.Controls.Add(this.logTextBox);
    this.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(204)));
    this.Margin = new Padding(5, 4, 5, 4);
    this.Name = "CreateVaultForm";
    this.StartPosition = FormStartPosition.Manual;
    this.Text = "Creating new vault...";
    ((System.ComponentModel.ISupportInitialize)(this.waitAnimationPictureBox)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();
  }

  /// <summary>
  /// This is attached only when the TaskQueue getter first runs, which the constructor guarantees.
  /// </summary>
  private void HandleFormClosing(Object sender, FormClosingEventArgs e) {
    this.m_taskQueue.CancelAll();
  }

  private void OnCreateClick(Object sender, EventArgs e) {
    this.StartCreate(this.ownerTextBox.Text, this.regionTextBox.Text, this.descriptionTextBox.Text);
  }

  private void OnCancelClick(Object sender, EventArgs e) {
    DialogResult = DialogResult.Cancel;
    Close();
  }

  private void OnOwnerTextChanged(Object sender, EventArgs e) {
    this.UpdateCreateButton();
  }

  private void OnRegionTextChanged(Object sender, EventArgs e) {
    this.UpdateCreateButton();
  }

  /// <summary>
  /// The description is optional, so this just re-checks the owner and region rule.
  /// </summary>
  private void OnDescriptionTextChanged(Object sender, EventArgs e) {
    this.UpdateCreateButton();
  }
}
