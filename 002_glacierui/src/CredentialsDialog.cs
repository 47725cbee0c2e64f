/*
 * Shows or collects a title and description pair, which is handed back through Credentials once
 * the user confirms. A null argument starts a new entry with an editable generated title, while an
 * existing item is shown with its title locked. OK stays disabled while the title is empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class CredentialsDialog : SettingsForm {
  private IContainer components;
  private PictureBox pbExclamation;
  private Label lbPrivacyPolicy;
  private Label lbSecuritySuggestion;
  private Button btCancel;
  private Button btOk;
  private DividerLine hrSeparator1;
  private StatusStrip statusStrip1;
  private ToolStripStatusLabel toolStripStatusLabel1;
  private TextBox tbTitle;
  private TextBox tbDescription;
  private Label labelTitle;
  private Label labelDescription;
  private ActionHost lnkPrivacyPolicy;

  /// <summary>
  /// Each get builds a fresh Item from the two boxes. The setter reads value.a and value.b, so it
  /// needs a non-null item.
  /// </summary>
  public Item Credentials {
    get { return new Item(tbTitle.Text, tbDescription.Text); }
    set { tbTitle.Text = value.a; tbDescription.Text = value.b; }
  }

  public CredentialsDialog(Item credentials) : base(new Size(630, 350)) {
    InitializeComponent();
    RestoreSizeAndPosition();

    if (credentials == null) {
      // For a new entry, the default title is a table string followed by a fresh short id.
      Credentials = new Item(StringTable2.a(9734) + ShortIdGenerator.NewShortId(), StringTable2.a(9791));
      Text = StringTable2.a(9781);
      lbSecuritySuggestion.Text = StringTable2.a(9809);
      lbPrivacyPolicy.Text = StringTable2.a(9849);
      btOk.Text = StringTable2.a(9908);
      tbTitle.ReadOnly = false;
      pbExclamation.Image = glacier_ui.Properties.Resources.ImageAb;
      lnkPrivacyPolicy.Click += PrivacyPolicylinkLabel_Upload;
    } else {
      Credentials = credentials;
      pbExclamation.Image = glacier_ui.Properties.Resources.ImageAc;
      lbSecuritySuggestion.Text = StringTable2.a(9979);
      lbPrivacyPolicy.Text = StringTable2.a(9888);
      Text = StringTable2.a(9979);
      btOk.Text = StringTable2.a(27402);
      // For an existing entry, the title cannot be edited, and the description takes tab index 0
      // so it comes first in tab order.
      tbTitle.ReadOnly = true;
      tbTitle.TabIndex = 99;
      lnkPrivacyPolicy.Click += PrivacyPolicylinkLabel_Download;
      tbDescription.TabIndex = 0;
    }

    // The handlers are attached after Credentials is filled in, so the initial fill is not handled
    // by TextChanged. That is why UpdateOkButton is called directly below.
    tbTitle.TextChanged += TitleTextBox_TextChanged;
    tbDescription.KeyPress += DescriptionOrTitleTextBox_KeyDown;
    tbTitle.KeyPress += DescriptionOrTitleTextBox_KeyDown;

    UpdateOkButton();
  }
  
  private void UpdateOkButton() {
    btOk.Enabled = !string.IsNullOrEmpty(tbTitle.Text);
  }

  /// <summary>
  /// Despite its name, this runs on KeyPress. A carriage return triggers OK's click handler, which
  /// closes the dialog with DialogResult.OK.
  /// </summary>
  private void DescriptionOrTitleTextBox_KeyDown(object sender, KeyPressEventArgs e) {
    if (e.KeyChar == '\r') {
      btOk.PerformClick();
    }
  }

  private void CancelButton_Click(object sender, EventArgs e) {
    DialogResult = DialogResult.Cancel;
    Close();
  }

  private void DownloadButton_Click(object sender, EventArgs e) {
    DialogResult = DialogResult.OK;
    Close();
  }

  protected override void Dispose(bool disposing) {
    if (disposing && components != null) {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  private void InitializeComponent() {
    pbExclamation = new PictureBox();
    lbPrivacyPolicy = new Label();
    lbSecuritySuggestion = new Label();
    btCancel = new Button();
    btOk = new Button();
    hrSeparator1 = new DividerLine();
    statusStrip1 = new StatusStrip();
    toolStripStatusLabel1 = new ToolStripStatusLabel();
    tbTitle = new TextBox();
    tbDescription = new TextBox();
    labelDescription = new Label();
    labelTitle = new Label();
    lnkPrivacyPolicy = new ActionHost();
    ((System.ComponentModel.ISupportInitialize)pbExclamation).BeginInit();
    statusStrip1.SuspendLayout();
    SuspendLayout();
    pbExclamation.Location = new Point(16, 15);
    pbExclamation.Margin = new Padding(4);
    pbExclamation.Name = "pbExclamation";
    pbExclamation.Size = new Size(48, 48);
    pbExclamation.SizeMode = PictureBoxSizeMode.AutoSize;
    pbExclamation.TabIndex = 0;
    pbExclamation.TabStop = false;
    lbPrivacyPolicy.AutoSize = true;
    lbPrivacyPolicy.Location = new Point(79, 47);
    lbPrivacyPolicy.Margin = new Padding(4, 0, 4, 0);
    lbPrivacyPolicy.Name = "lbPrivacyPolicy";
    lbPrivacyPolicy.Size = new Size(163, 16);
    lbPrivacyPolicy.TabIndex = 4;
    lbPrivacyPolicy.Text = "&Label, Text: Privacy Policy";
    lbSecuritySuggestion.AutoSize = true;
    lbSecuritySuggestion.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
    lbSecuritySuggestion.Location = new Point(79, 15);
    lbSecuritySuggestion.Margin = new Padding(4, 0, 4, 0);
    lbSecuritySuggestion.Name = "lbSecuritySuggestion";
    lbSecuritySuggestion.Size = new Size(187, 16);
    lbSecuritySuggestion.TabIndex = 14;
    lbSecuritySuggestion.Text = "label2";
    btCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
    btCancel.Image = glacier_ui.Properties.Resources.ImageS;
    btCancel.Location = new Point(501, 250);
    btCancel.Margin = new Padding(4);
    btCancel.Name = "btCancel";
    btCancel.Size = new Size(100, 36);
    btCancel.TabIndex = 5;
    btCancel.Text = "&System.Windows.Forms.Button, Text: Cancel";
    btCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
    btCancel.UseVisualStyleBackColor = true;
    btCancel.Click += CancelButton_Click;
    btOk.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
    btOk.Image = glacier_ui.Properties.Resources.ImageCf;
    btOk.Location = new Point(345, 250);
    btOk.Margin = new Padding(4);
    btOk.Name = "btOk";
    btOk.Size = new Size(148, 36);
    btOk.TabIndex = 4;
    btOk.Text = "&Button, Text: Click";
    btOk.TextImageRelation = TextImageRelation.ImageBeforeText;
    btOk.UseVisualStyleBackColor = true;
    btOk.Click += DownloadButton_Click;
    hrSeparator1.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
    hrSeparator1.Location = new Point(16, 81);
    hrSeparator1.Name = "hrSeparator1";
    hrSeparator1.Size = new Size(585, 2);
    hrSeparator1.TabIndex = 35;
    hrSeparator1.TabStop = false;
    statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1 });
    statusStrip1.Location = new Point(0, 290);
    statusStrip1.Name = "statusStrip1";
    statusStrip1.Size = new Size(614, 22);
    statusStrip1.TabIndex = 42;
    statusStrip1.Text = "statusStrip1";
    toolStripStatusLabel1.Name = "toolStripStatusLabel1";
    toolStripStatusLabel1.Size = new Size(599, 17);
    toolStripStatusLabel1.Spring = true;
    toolStripStatusLabel1.TextAlign = ContentAlignment.MiddleLeft;
    tbTitle.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
    tbTitle.Location = new Point(36, 135);
    tbTitle.Name = "tbTitle";
    tbTitle.Size = new Size(565, 22);
    tbTitle.TabIndex = 0;
    tbDescription.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
    tbDescription.Location = new Point(36, 204);
    tbDescription.Name = "tbDescription";
    tbDescription.Size = new Size(565, 22);
    tbDescription.TabIndex = 1;
    labelDescription.AutoSize = true;
    labelDescription.Location = new Point(16, 174);
    labelDescription.Name = "labelDescription";
    labelDescription.Size = new Size(103, 16);
    labelDescription.TabIndex = 55;
    labelDescription.Text = "&Label, Text: Description";
    labelTitle.AutoSize = true;
    labelTitle.Location = new Point(16, 105);
    labelTitle.Name = "labelTitle";
    labelTitle.Size = new Size(105, 16);
    labelTitle.TabIndex = 53;
    labelTitle.Text = "&Label, Text: Title";
    lnkPrivacyPolicy.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
    lnkPrivacyPolicy.AutoSize = true;
    lnkPrivacyPolicy.Location = new Point(529, 9);
    lnkPrivacyPolicy.Name = "lnkPrivacyPolicy";
    lnkPrivacyPolicy.Size = new Size(73, 16);
    lnkPrivacyPolicy.TabIndex = 63;
    lnkPrivacyPolicy.TabStop = true;
    lnkPrivacyPolicy.Text = "More Info";
    AutoScaleDimensions = new SizeF(8f, 16f);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(614, 312);
    Controls.Add(lnkPrivacyPolicy);
    Controls.Add(tbTitle);
    Controls.Add(tbDescription);
    Controls.Add(labelDescription);
    Controls.Add(labelTitle);
    Controls.Add(statusStrip1);
    Controls.Add(hrSeparator1);
    Controls.Add(btOk);
    Controls.Add(btCancel);
    Controls.Add(lbSecuritySuggestion);
    Controls.Add(lbPrivacyPolicy);
    Controls.Add(pbExclamation);
    Font = new Font("Segoe UI", 9.75f);
    Margin = new Padding(4);
    Name = "DownloadSubmissionDialog";
    StartPosition = FormStartPosition.Manual;
    Text = "DownloadSubmissionDialog";
    ((System.ComponentModel.ISupportInitialize)pbExclamation).EndInit();
    statusStrip1.ResumeLayout(false);
    statusStrip1.PerformLayout();
    ResumeLayout(false);
    PerformLayout();
  }
  
  private static void PrivacyPolicylinkLabel_Upload(object sender, EventArgs e) {
    HelpLauncher.ShowHelpFile(ReportStrings.OptionWithNote);
  }
  
  private static void PrivacyPolicylinkLabel_Download(object sender, EventArgs e) {
    HelpLauncher.ShowHelpFile(ReportStrings.OptionWithHint);
  }
  
  private void TitleTextBox_TextChanged(object sender, EventArgs e) {
    UpdateOkButton();
  }
}
