/*
 * Lets the user pick one of two options for the files in FileWriter.SelectedItemsArray, the second
 * one limited by a megabyte cap, and previews a monthly cost for each and a duration for the
 * capped one. The constructor builds the controls and wires events, then loads the saved choice
 * and cap from AppSettings. Because the events are already wired, loading those values fires the
 * recalculation. RecalcDataSize derives the figures from totalDataSize, the account's price and
 * the days in the current month, and asks FileTransfer.DistributeTimeSlots for the capped finish
 * time. Closing the form writes the choice and cap back to AppSettings, and callers read the cap
 * through LimitBytes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class SettingsForm4 : SettingsForm
{
    /// <summary>
    /// Sum of Size over the selected entries, filled once by FillInFileList. It must be set before
    /// any recalculation runs, since every cost figure scales with it.
    /// </summary>
    private long totalDataSize;
    private IContainer components;
    private PictureBox headerImage;
    private Label headerLabel;
    private Label titleLabel;
    private Button okButton;
    private Button cancelButton;
    private ActionHost moreInfoLink;
    private DividerLine horizontalRule1;
    private Label filesLabel;
    private RadioButton bootstrapShardsButton;
    private Label filesLeftLabel;
    private Label totalTimeLabel;
    private Label label1;
    private Label label2;
    private RadioButton bootstrapMinimumButton;
    private NumericUpDown sizeCapBox;
    private Label mbLabel;
    private BorderlessTextBox moreInfoText;

    /// <summary>
    /// Cap in bytes when the capped option is selected, else 0; for example, 100 MB gives 100 *
    /// 1024 * 1024 = 104,857,600.
    /// </summary>
    public long LimitBytes
    {
        get
        {
            if (!this.bootstrapMinimumButton.Checked)
            {
                return 0L;
            }
            return (long)this.sizeCapBox.Value * 1024L * 1024L;
        }
    }

    public SettingsForm4()
      : base(new Size(475, 450))
    {
        this.InitializeComponent();
        RestoreSizeAndPosition();
        // Events are wired before FillInFileList, so setting the saved radio button and cap there
        // triggers UpdateControlValues and RecalcDataSize, which fill in the labels.
        this.ConfigureEvents();
        this.FillInFileList();
    }

    private void FillInFileList()
    {
        foreach (FileEntry entry in FileWriter.SelectedItemsArray)
        {
            this.totalDataSize += entry.Size;
        }
        this.filesLabel.Text = string.Format(StringTable2.a(3410), ByteSizeFormatter.FormatSize(this.totalDataSize, false), FileWriter.SelectedItemsArray.Length);
        // Places the cap box and its unit label just to the right of the auto-sized radio button,
        // replacing the designer positions.
        this.sizeCapBox.Left = this.bootstrapMinimumButton.Right + 1;
        this.mbLabel.Left = this.sizeCapBox.Right + 5;
        // A saved value of 1 selects the capped option; any other value selects the first one.
        if (AppSettings.Instance.Offset.ga_ == 1)
        {
            this.bootstrapMinimumButton.Checked = true;
        }
        else
        {
            this.bootstrapShardsButton.Checked = true;
        }
        this.sizeCapBox.Value = (decimal)AppSettings.Instance.PageSize.ga_;
    }

    private void ConfigureEvents()
    {
        this.FormClosing += new FormClosingEventHandler(this.BootstrapDialog_FormClosing);
        this.moreInfoLink.Click += new EventHandler(SettingsForm4.MoreInfoLink_Click);
        this.bootstrapShardsButton.CheckedChanged += new EventHandler(this.BootstrapShardsButton_CheckedChanged);
        this.bootstrapMinimumButton.CheckedChanged += new EventHandler(this.BootstrapMinimumButton_CheckedChanged);
        this.sizeCapBox.ValueChanged += new EventHandler(this.SizeCapBox_ValueChanged);
        this.sizeCapBox.TextChanged += new EventHandler(this.SizeCapBox_TextChanged);
        this.okButton.Click += new EventHandler(this.okButton_Click);
        this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
    }

    /// <summary>
    /// Enables only the labels and the input that belong to the checked option, then refreshes the
    /// figures.
    /// </summary>
    private void UpdateControlValues()
    {
        this.filesLeftLabel.Enabled = this.bootstrapShardsButton.Checked;
        this.totalTimeLabel.Enabled = this.bootstrapShardsButton.Checked;
        this.label2.Enabled = this.bootstrapMinimumButton.Checked;
        this.label1.Enabled = this.bootstrapMinimumButton.Checked;
        this.sizeCapBox.Enabled = this.bootstrapMinimumButton.Checked;
        this.mbLabel.Enabled = this.bootstrapMinimumButton.Checked;
        this.RecalcDataSize();
    }

    private void RecalcDataSize()
    {
        this.RecalcDataSize(this.sizeCapBox.Value);
    }

    /// <summary>
    /// In a 30-day month, hoursInMonth is 720. The hourly rate is a quarter of totalDataSize, so 4
    /// GiB selected gives 1 GiB per hour. Only the part above the free hourly share (5% of the
    /// account's l, spread over the month's hours) is priced, per byte per hour, for the whole
    /// month.
    /// </summary>
    private void RecalcDataSize(decimal capMb)
    {
        float price = NameFormatter.SelectedAccount.g(((TaskContext)FileWriter.CurrentFolder).a);
        DateTime now = DateTime.Now;
        double hoursInMonth = DateTime.DaysInMonth(now.Year, DateTime.Now.Month) * 24;
        double freePerHour = NameFormatter.SelectedAccount.l * 0.05f / hoursInMonth;
        double peakPerHour = this.totalDataSize / 4d;
        double excess = peakPerHour - freePerHour;
        if (excess < 0d)
        {
            excess = 0d;
        }
        double fullCost = excess * price * hoursInMonth;
        this.filesLeftLabel.Text = string.Format(StringTable2.a(3428), fullCost);
        this.totalTimeLabel.Text = StringTable2.a(3457);
        // The capped rate never exceeds the uncapped one: a 100 MB cap in the 1 GiB example stays
        // at 104,857,600 bytes per hour.
        double limit = (double)capMb * 1024d * 1024d;
        if (limit > peakPerHour)
        {
            limit = peakPerHour;
        }
        // The duration is the finish time that DistributeTimeSlots computes for the capped rate,
        // minus now.
        TimeSpan duration = FileTransfer.DistributeTimeSlots(null, FileWriter.SelectedItemsArray, null, (long)limit, null, false) - DateTime.Now;
        double hours = duration.TotalHours;
        double limitedExcess = limit - freePerHour;
        if (limitedExcess < 0d)
        {
            limitedExcess = 0d;
        }
        double limitedCost = limitedExcess * price * hoursInMonth;
        if (limitedCost < 0d)
        {
            limitedCost = 0d;
        }
        this.label2.Text = string.Format(StringTable2.a(3428), limitedCost);
        this.label1.Text = string.Format(StringTable2.a(3497), hours);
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
    /// Designer layout. The cap box's range of 1 to 10,000,000 and its default of 100, set here,
    /// bound what SizeCapBox_TextChanged accepts.
    /// </summary>
    private void InitializeComponent()
    {
        this.headerImage = new PictureBox();
        this.headerLabel = new Label();
        this.titleLabel = new Label();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.horizontalRule1 = new DividerLine();
        this.moreInfoLink = new ActionHost();
        this.filesLabel = new Label();
        this.bootstrapShardsButton = new RadioButton();
        this.filesLeftLabel = new Label();
        this.totalTimeLabel = new Label();
        this.label1 = new Label();
        this.label2 = new Label();
        this.bootstrapMinimumButton = new RadioButton();
        this.sizeCapBox = new NumericUpDown();
        this.mbLabel = new Label();
        this.moreInfoText = new BorderlessTextBox();
        ((ISupportInitialize)this.headerImage).BeginInit();
        ((ISupportInitialize)this.sizeCapBox).BeginInit();
        this.SuspendLayout();
        this.headerImage.Image = (Image)glacier_ui.Properties.Resources.ImageQ;
        this.headerImage.Location = new Point(16, 15);
        this.headerImage.Margin = new Padding(4);
        this.headerImage.Name = StringTable2.a(21996);
        this.headerImage.Size = new Size(48, 48);
        this.headerImage.SizeMode = PictureBoxSizeMode.AutoSize;
        this.headerImage.TabIndex = 0;
        this.headerImage.TabStop = false;
        this.headerLabel.AutoSize = true;
        this.headerLabel.Location = new Point(79, 47);
        this.headerLabel.Margin = new Padding(4, 0, 4, 0);
        this.headerLabel.Name = StringTable2.a(21016);
        this.headerLabel.Size = new Size(360, 16);
        this.headerLabel.TabIndex = 4;
        this.headerLabel.Text = StringTable2.a(2844);
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new Font(StringTable2.a(21969), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
        this.titleLabel.Location = new Point(79, 15);
        this.titleLabel.Margin = new Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable2.a(21146);
        this.titleLabel.Size = new Size(164, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable2.a(2934);
        this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.okButton.Image = (Image)glacier_ui.Properties.Resources.ImageCf;
        this.okButton.ImageAlign = ContentAlignment.MiddleRight;
        this.okButton.Location = new Point(134, 363);
        this.okButton.Margin = new Padding(4);
        this.okButton.Name = StringTable2.a(2973);
        this.okButton.Size = new Size(204, 36);
        this.okButton.TabIndex = 2;
        this.okButton.Text = StringTable2.a(2905);
        this.okButton.TextAlign = ContentAlignment.MiddleLeft;
        this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Image = (Image)glacier_ui.Properties.Resources.ImageS;
        this.cancelButton.ImageAlign = ContentAlignment.MiddleRight;
        this.cancelButton.Location = new Point(346, 363);
        this.cancelButton.Margin = new Padding(4);
        this.cancelButton.Name = StringTable2.a(21846);
        this.cancelButton.Size = new Size(100, 36);
        this.cancelButton.TabIndex = 3;
        this.cancelButton.Text = StringTable2.a(21199);
        this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        this.horizontalRule1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.horizontalRule1.Location = new Point(16, 81);
        this.horizontalRule1.Name = StringTable2.a(20487);
        this.horizontalRule1.Size = new Size(433, 2);
        this.horizontalRule1.TabIndex = 42;
        this.horizontalRule1.TabStop = false;
        this.moreInfoLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.moreInfoLink.AutoSize = true;
        this.moreInfoLink.Location = new Point(410, 9);
        this.moreInfoLink.Name = StringTable2.a(21918);
        this.moreInfoLink.RightToLeft = RightToLeft.No;
        this.moreInfoLink.Size = new Size(37, 16);
        this.moreInfoLink.TabIndex = 43;
        this.moreInfoLink.TabStop = true;
        this.moreInfoLink.Text = StringTable2.a(3542);
        this.filesLabel.AutoSize = true;
        this.filesLabel.Location = new Point(13, 97);
        this.filesLabel.Name = StringTable2.a(3531);
        this.filesLabel.Size = new Size(45, 16);
        this.filesLabel.TabIndex = 47;
        this.filesLabel.Text = StringTable2.a(21370);
        this.bootstrapShardsButton.AutoSize = true;
        this.bootstrapShardsButton.Location = new Point(30, 128);
        this.bootstrapShardsButton.Name = StringTable2.a(3579);
        this.bootstrapShardsButton.Size = new Size(197, 20);
        this.bootstrapShardsButton.TabIndex = 49;
        this.bootstrapShardsButton.TabStop = true;
        this.bootstrapShardsButton.Text = StringTable2.a(3554);
        this.bootstrapShardsButton.UseVisualStyleBackColor = true;
        this.filesLeftLabel.AutoSize = true;
        this.filesLeftLabel.Location = new Point(49, 155);
        this.filesLeftLabel.Name = StringTable2.a(2769);
        this.filesLeftLabel.Size = new Size(127, 16);
        this.filesLeftLabel.TabIndex = 50;
        this.filesLeftLabel.Text = StringTable2.a(2757);
        this.totalTimeLabel.AutoSize = true;
        this.totalTimeLabel.Location = new Point(49, 180);
        this.totalTimeLabel.Name = StringTable2.a(2792);
        this.totalTimeLabel.Size = new Size(127, 16);
        this.totalTimeLabel.TabIndex = 51;
        this.totalTimeLabel.Text = StringTable2.a(2947);
        this.label1.AutoSize = true;
        this.label1.Location = new Point(49, 270);
        this.label1.Name = StringTable2.a(2998);
        this.label1.Size = new Size(127, 16);
        this.label1.TabIndex = 54;
        this.label1.Text = StringTable2.a(3009);
        this.label2.AutoSize = true;
        this.label2.Location = new Point(49, 245);
        this.label2.Name = StringTable2.a(3060);
        this.label2.Size = new Size(127, 16);
        this.label2.TabIndex = 53;
        this.label2.Text = StringTable2.a(2072);
        this.bootstrapMinimumButton.AutoSize = true;
        this.bootstrapMinimumButton.Location = new Point(30, 218);
        this.bootstrapMinimumButton.Name = StringTable2.a(2690);
        this.bootstrapMinimumButton.Size = new Size(144, 20);
        this.bootstrapMinimumButton.TabIndex = 52;
        this.bootstrapMinimumButton.TabStop = true;
        this.bootstrapMinimumButton.Text = StringTable2.a(2729);
        this.bootstrapMinimumButton.UseVisualStyleBackColor = true;
        this.sizeCapBox.Location = new Point(243, 218);
        this.sizeCapBox.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
        this.sizeCapBox.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        this.sizeCapBox.Name = StringTable2.a(3034);
        this.sizeCapBox.Size = new Size(97, 22);
        this.sizeCapBox.TabIndex = 58;
        this.sizeCapBox.Value = new decimal(new int[] { 100, 0, 0, 0 });
        this.mbLabel.AutoSize = true;
        this.mbLabel.Location = new Point(362, 220);
        this.mbLabel.Name = StringTable2.a(2880);
        this.mbLabel.Size = new Size(80, 16);
        this.mbLabel.TabIndex = 59;
        this.mbLabel.Text = StringTable2.a(2938);
        this.moreInfoText.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.moreInfoText.BackColor = SystemColors.Control;
        this.moreInfoText.BorderStyle = BorderStyle.None;
        this.moreInfoText.ForeColor = SystemColors.ControlDarkDark;
        this.moreInfoText.Location = new Point(16, 310);
        this.moreInfoText.Multiline = true;
        this.moreInfoText.Name = StringTable2.a(3629);
        this.moreInfoText.ReadOnly = true;
        this.moreInfoText.Size = new Size(430, 47);
        this.moreInfoText.TabIndex = 95;
        this.moreInfoText.Text = StringTable2.a(2560);
        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(459, 412);
        this.Controls.Add(this.moreInfoText);
        this.Controls.Add(this.mbLabel);
        this.Controls.Add(this.sizeCapBox);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.bootstrapMinimumButton);
        this.Controls.Add(this.totalTimeLabel);
        this.Controls.Add(this.filesLeftLabel);
        this.Controls.Add(this.bootstrapShardsButton);
        this.Controls.Add(this.filesLabel);
        this.Controls.Add(this.moreInfoLink);
        this.Controls.Add(this.horizontalRule1);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.headerLabel);
        this.Controls.Add(this.headerImage);
        this.Font = new Font(StringTable2.a(21969), 9.75f);
        this.Margin = new Padding(4);
        this.Name = StringTable2.a(2059);
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable2.a(2109);
        ((ISupportInitialize)this.headerImage).EndInit();
        ((ISupportInitialize)this.sizeCapBox).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Runs on every close, whether by OK or Cancel, storing the choice as 1 or 0 and the cap in
    /// whole megabytes.
    /// </summary>
    private void BootstrapDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (this.bootstrapMinimumButton.Checked)
        {
            AppSettings.Instance.Offset.ga_ = 1;
        }
        else
        {
            AppSettings.Instance.Offset.ga_ = 0;
        }
        AppSettings.Instance.PageSize.ga_ = (int)this.sizeCapBox.Value;
    }

    private static void MoreInfoLink_Click(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpFile(ReportStrings.Label);
    }

    private void BootstrapShardsButton_CheckedChanged(object sender, EventArgs e)
    {
        this.UpdateControlValues();
    }

    private void BootstrapMinimumButton_CheckedChanged(object sender, EventArgs e)
    {
        this.UpdateControlValues();
    }

    private void SizeCapBox_ValueChanged(object sender, EventArgs e)
    {
        this.RecalcDataSize();
    }

    /// <summary>
    /// Text changes before Value is committed, so this previews the figures while typing;
    /// unparsable or out-of-range text leaves the labels unchanged.
    /// </summary>
    private void SizeCapBox_TextChanged(object sender, EventArgs e)
    {
        decimal typed;
        if (decimal.TryParse(this.sizeCapBox.Text, out typed) && typed >= this.sizeCapBox.Minimum && typed <= this.sizeCapBox.Maximum)
        {
            this.RecalcDataSize(typed);
        }
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        // Setting DialogResult on a modal form closes it, which raises FormClosing and saves the
        // settings.
        this.DialogResult = DialogResult.OK;
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
    }
}
