/*
 * A modal dialog for entering or confirming a key and secret pair, shown in one of two modes. The
 * constructor picks the mode from whether a prefilled pair is passed, then sets texts, icon, help
 * topic and which field is editable. The OK button is enabled only while the key box has text, and
 * Enter in either box presses it. Reading Credentials returns whatever the two boxes hold.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class LoginForm : PersistentForm
{
    private IContainer components;
    private PictureBox pictureBoxIcon;
    private Label labelDescription;
    private Label labelTitle;
    private Button buttonCancel;
    private Button buttonOk;
    private BorderedUserControl separator;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private TextBox textBoxAccessKey;
    private TextBox textBoxSecretKey;
    private Label labelSecretKey;
    private Label labelAccessKey;
    private HoverLinkLabel linkHelp;

    /// <summary>
    /// Each get builds a new pair from the current box texts. The setter dereferences value, so it
    /// needs a non-null pair.
    /// </summary>
    public KeyValueItem Credentials
    {
        get
        {
            return new KeyValueItem(this.textBoxAccessKey.Text, this.textBoxSecretKey.Text);
        }
        set
        {
            textBoxAccessKey.Text = value.Key;
            textBoxSecretKey.Text = value.Value;
        }
    }

    /// <summary>
    /// Null prefill starts a new entry: the key box is editable and seeded with a generated id
    /// suffix. Otherwise the key is read-only, and tab index 99 moves first focus to the secret box
    /// at index 0.
    /// </summary>
    public LoginForm(KeyValueItem prefill)
        : base(new Size(630, 350))
    {
        this.InitializeComponent();
        this.RestoreSizeAndPosition();
        if (prefill == null)
        {
            this.Credentials = new KeyValueItem(StringTable.a(9642) + ShortIdGenerator.Generate(), StringTable.a(9651));
            this.Text = StringTable.a(9664);
            this.labelTitle.Text = StringTable.a(9512);
            this.labelDescription.Text = StringTable.a(9653);
            this.buttonOk.Text = StringTable.a(9692);
            this.textBoxAccessKey.ReadOnly = false;
            this.pictureBoxIcon.Image = (Image)glacier_ui.Properties.Resources.Image027;
            this.linkHelp.Click += (sender, e) => HelpLauncher.ShowHelpTopic(UiText.Link25);
        }
        else
        {
            this.Credentials = prefill;
            this.Text = StringTable.a(9472);
            this.labelTitle.Text = StringTable.a(9472);
            this.labelDescription.Text = StringTable.a(9497);
            this.buttonOk.Text = StringTable.a(31083);
            this.textBoxAccessKey.ReadOnly = true;
            this.textBoxAccessKey.TabIndex = 99;
            this.textBoxSecretKey.TabIndex = 0;
            this.pictureBoxIcon.Image = (Image)glacier_ui.Properties.Resources.Image028;
            this.linkHelp.Click += (sender, e) => HelpLauncher.ShowHelpTopic(UiText.Link26);
        }
        // These handlers are attached after Credentials is set, so the seeding above does not
        // raise them. The explicit UpdateOkButton call below sets the initial state instead.
        this.textBoxAccessKey.TextChanged += new EventHandler(this.OnKeyTextChanged);
        this.textBoxAccessKey.KeyPress += new KeyPressEventHandler(this.OnFieldKeyPress);
        this.textBoxSecretKey.KeyPress += new KeyPressEventHandler(this.OnFieldKeyPress);
        this.UpdateOkButton();
    }

    /// <summary>
    /// Whitespace counts as text here, and the secret box is not checked.
    /// </summary>
    private void UpdateOkButton()
    {
        this.buttonOk.Enabled = !string.IsNullOrEmpty(this.textBoxAccessKey.Text);
    }

    private void OnFieldKeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == '\r')
        {
            this.buttonOk.PerformClick();
        }
    }

    private void OnCancelClick(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    /// <summary>
    /// Setting DialogResult before Close makes ShowDialog return OK, and the boxes can still be
    /// read afterwards.
    /// </summary>
    private void OnOkClick(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private void OnKeyTextChanged(object sender, EventArgs e)
    {
        this.UpdateOkButton();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Several texts set here are replaced by the constructor for each mode.
    /// </summary>
    private void InitializeComponent()
    {
        this.pictureBoxIcon = new PictureBox();
        this.labelDescription = new Label();
        this.labelTitle = new Label();
        this.buttonCancel = new Button();
        this.buttonOk = new Button();
        this.separator = new BorderedUserControl();
        this.statusStrip = new StatusStrip();
        this.statusLabel = new ToolStripStatusLabel();
        this.textBoxAccessKey = new TextBox();
        this.textBoxSecretKey = new TextBox();
        this.labelSecretKey = new Label();
        this.labelAccessKey = new Label();
        this.linkHelp = new HoverLinkLabel();
        ((ISupportInitialize)this.pictureBoxIcon).BeginInit();
        this.statusStrip.SuspendLayout();
        this.SuspendLayout();
        // pictureBoxIcon
        this.pictureBoxIcon.Location = new Point(16, 15);
        this.pictureBoxIcon.Margin = new Padding(4);
        this.pictureBoxIcon.Name = StringTable.a(5255);
        this.pictureBoxIcon.Size = new Size(48, 48);
        this.pictureBoxIcon.SizeMode = PictureBoxSizeMode.AutoSize;
        this.pictureBoxIcon.TabIndex = 0;
        this.pictureBoxIcon.TabStop = false;
        // labelDescription
        this.labelDescription.AutoSize = true;
        this.labelDescription.Location = new Point(79, 47);
        this.labelDescription.Margin = new Padding(4, 0, 4, 0);
        this.labelDescription.Name = StringTable.a(29334);
        this.labelDescription.Size = new Size(163, 16);
        this.labelDescription.TabIndex = 4;
        this.labelDescription.Text = StringTable.a(4672);
        // labelTitle
        this.labelTitle.AutoSize = true;
        this.labelTitle.Font = new Font(StringTable.a(29367), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
        this.labelTitle.Location = new Point(79, 15);
        this.labelTitle.Margin = new Padding(4, 0, 4, 0);
        this.labelTitle.Name = StringTable.a(24912);
        this.labelTitle.Size = new Size(187, 16);
        this.labelTitle.TabIndex = 14;
        this.labelTitle.Text = StringTable.a(4981);
        // buttonCancel
        this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.buttonCancel.Image = (Image)glacier_ui.Properties.Resources.Image018;
        this.buttonCancel.Location = new Point(501, 250);
        this.buttonCancel.Margin = new Padding(4);
        this.buttonCancel.Name = StringTable.a(28231);
        this.buttonCancel.Size = new Size(100, 36);
        this.buttonCancel.TabIndex = 5;
        this.buttonCancel.Text = StringTable.a(28883);
        this.buttonCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.buttonCancel.UseVisualStyleBackColor = true;
        this.buttonCancel.Click += new EventHandler(this.OnCancelClick);
        // buttonOk
        this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.buttonOk.Image = (Image)glacier_ui.Properties.Resources.Image074;
        this.buttonOk.Location = new Point(345, 250);
        this.buttonOk.Margin = new Padding(4);
        this.buttonOk.Name = StringTable.a(25492);
        this.buttonOk.Size = new Size(148, 36);
        this.buttonOk.TabIndex = 4;
        this.buttonOk.Text = StringTable.a(4724);
        this.buttonOk.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.buttonOk.UseVisualStyleBackColor = true;
        this.buttonOk.Click += new EventHandler(this.OnOkClick);
        // separator
        this.separator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.separator.Location = new Point(16, 81);
        this.separator.Name = StringTable.a(32673);
        this.separator.Size = new Size(585, 2);
        this.separator.TabIndex = 35;
        this.separator.TabStop = false;
        // statusStrip
        this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusLabel });
        this.statusStrip.Location = new Point(0, 290);
        this.statusStrip.Name = StringTable.a(31689);
        this.statusStrip.Size = new Size(614, 22);
        this.statusStrip.TabIndex = 42;
        this.statusStrip.Text = StringTable.a(31689);
        // statusLabel
        this.statusLabel.Name = StringTable.a(31706);
        this.statusLabel.Size = new Size(599, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
        // textBoxAccessKey
        this.textBoxAccessKey.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.textBoxAccessKey.Location = new Point(36, 135);
        this.textBoxAccessKey.Name = StringTable.a(9367);
        this.textBoxAccessKey.Size = new Size(565, 22);
        this.textBoxAccessKey.TabIndex = 0;
        // textBoxSecretKey
        this.textBoxSecretKey.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.textBoxSecretKey.Location = new Point(36, 204);
        this.textBoxSecretKey.Name = StringTable.a(9353);
        this.textBoxSecretKey.Size = new Size(565, 22);
        this.textBoxSecretKey.TabIndex = 1;
        // labelSecretKey
        this.labelSecretKey.AutoSize = true;
        this.labelSecretKey.Location = new Point(16, 174);
        this.labelSecretKey.Name = StringTable.a(4702);
        this.labelSecretKey.Size = new Size(103, 16);
        this.labelSecretKey.TabIndex = 55;
        this.labelSecretKey.Text = StringTable.a(9557);
        // labelAccessKey
        this.labelAccessKey.AutoSize = true;
        this.labelAccessKey.Location = new Point(16, 105);
        this.labelAccessKey.Name = StringTable.a(9387);
        this.labelAccessKey.Size = new Size(105, 16);
        this.labelAccessKey.TabIndex = 53;
        this.labelAccessKey.Text = StringTable.a(9540);
        // linkHelp
        this.linkHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.linkHelp.AutoSize = true;
        this.linkHelp.Location = new Point(529, 9);
        this.linkHelp.Name = StringTable.a(25675);
        this.linkHelp.Size = new Size(73, 16);
        this.linkHelp.TabIndex = 63;
        this.linkHelp.TabStop = true;
        this.linkHelp.Text = StringTable.a(25952);
        // LoginForm
        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(614, 312);
        this.Controls.Add(this.linkHelp);
        this.Controls.Add(this.textBoxAccessKey);
        this.Controls.Add(this.textBoxSecretKey);
        this.Controls.Add(this.labelSecretKey);
        this.Controls.Add(this.labelAccessKey);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.buttonOk);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.labelTitle);
        this.Controls.Add(this.labelDescription);
        this.Controls.Add(this.pictureBoxIcon);
        this.Font = new Font(StringTable.a(29367), 9.75f);
        this.Margin = new Padding(4);
        this.Name = StringTable.a(9397);
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable.a(25381);
        ((ISupportInitialize)this.pictureBoxIcon).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
