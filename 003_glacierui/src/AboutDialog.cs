/*
 * An about window: the constructor builds the controls, then inserts ReportTexts.CompanyName into
 * the caption and the first link through format placeholders, shows the given title and restores
 * the saved size and position. Each of the three links passes a ReportTexts value to
 * HelpLauncher.a, and the button closes the window.
 */
using glacier_ui.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class AboutDialog : BaseForm
{
    #region Fields

    private IContainer components;

    private PictureBox pictureBox;

    private Label titleLabel;

    private Button closeButton;

    private Label descriptionLabel;

    private HoverLinkLabel linkLabel1;

    private HoverLinkLabel linkLabel2;

    private HoverLinkLabel linkLabel3;

    #endregion Fields

    #region Constructors

    public AboutDialog(string title)
        : base(new Size(650, 235))
    {
        // 生成窗体
        this.InitializeComponent();
        // The caption loaded by InitializeComponent is used as the format string here, so that
        // call must come first.
        Text = String.Format(Text, ReportTexts.CompanyName);

        // 标题
        titleLabel.Text = title;

        linkLabel1.Text = String.Format(linkLabel1.Text, ReportTexts.CompanyName);
        // InitializeComponent sets StartPosition to Manual, so the location restored here is the
        // one the form opens at.
        RestoreSizeAndPosition();
    }

    #endregion Constructors

    #region Methods

    private void closeButton_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        HelpLauncher.a(ReportTexts.Import);
    }

    private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        HelpLauncher.a(ReportTexts.Prompt(StringResources.GetString(19643)));
    }

    private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        HelpLauncher.a(ReportTexts.Export);
    }

    /// <summary>
    /// 清理所有正在使用的资源。
    /// </summary>
    /// <param name="disposing"> 如果应释放托管资源，为 true；否则为 false。</param>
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
        var resources = new ComponentResourceManager(typeof(AboutDialog));
        pictureBox = new PictureBox();
        titleLabel = new Label();
        closeButton = new Button();
        descriptionLabel = new Label();
        linkLabel1 = new HoverLinkLabel();
        linkLabel2 = new HoverLinkLabel();
        linkLabel3 = new HoverLinkLabel();
        ((ISupportInitialize)pictureBox).BeginInit();
        this.SuspendLayout();
        pictureBox.Image = Resources.BitmapResource70;
        pictureBox.Location = new Point(16, 15);
        pictureBox.Margin = new Padding(4);
        pictureBox.Name = StringResources.GetString(25295);
        pictureBox.Size = new Size(128, 128);
        pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        pictureBox.TabIndex = 0;
        pictureBox.TabStop = false;
        titleLabel.AutoSize = true;
        titleLabel.Font = new Font(StringResources.GetString(25245), 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
        titleLabel.Location = new Point(176, 15);
        titleLabel.Margin = new Padding(4, 0, 4, 0);
        titleLabel.Name = StringResources.GetString(25024);
        titleLabel.Size = new Size(61, 16);
        titleLabel.TabIndex = 1;
        titleLabel.Text = StringResources.GetString(19626);
        closeButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        closeButton.Image = Resources.BitmapResource74;
        closeButton.Location = new Point(471, 143);
        closeButton.Margin = new Padding(4);
        closeButton.Name = StringResources.GetString(19686);
        closeButton.Size = new Size(100, 36);
        closeButton.TabIndex = 3;
        closeButton.Text = StringResources.GetString(26912);
        closeButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        closeButton.UseVisualStyleBackColor = true;
        closeButton.Click += new EventHandler(this.closeButton_Click);
        descriptionLabel.AutoSize = true;
        descriptionLabel.Location = new Point(176, 47);
        descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        descriptionLabel.Name = StringResources.GetString(25583);
        descriptionLabel.Size = new Size(336, 16);
        descriptionLabel.TabIndex = 4;
        linkLabel1.AutoSize = true;
        linkLabel1.Location = new Point(176, 92);
        linkLabel1.Name = StringResources.GetString(19680);
        linkLabel1.RightToLeft = RightToLeft.No;
        linkLabel1.Size = new Size(147, 16);
        linkLabel1.TabIndex = 11;
        linkLabel1.TabStop = true;
        descriptionLabel.Text = StringResources.GetString(19504);
        linkLabel1.Text = StringResources.GetString(19602);
        linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
        linkLabel2.AutoSize = true;
        linkLabel2.Location = new Point(176, 123);
        linkLabel2.Name = StringResources.GetString(19703);
        linkLabel2.RightToLeft = RightToLeft.No;
        linkLabel2.Size = new Size(105, 16);
        linkLabel2.TabIndex = 12;
        linkLabel2.TabStop = true;
        linkLabel2.Text = StringResources.GetString(19674);
        linkLabel2.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
        linkLabel3.AutoSize = true;
        linkLabel3.Location = new Point(176, 156);
        linkLabel3.Name = StringResources.GetString(19588);
        linkLabel3.RightToLeft = RightToLeft.No;
        linkLabel3.Size = new Size(70, 16);
        linkLabel3.TabIndex = 13;
        linkLabel3.TabStop = true;
        linkLabel3.Text = StringResources.GetString(19621);
        linkLabel3.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked);
        this.AutoScaleDimensions = new SizeF(8F, 16F);
        this.AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(584, 192);
        this.Controls.Add(linkLabel3);
        this.Controls.Add(linkLabel2);
        this.Controls.Add(linkLabel1);
        this.Controls.Add(descriptionLabel);
        this.Controls.Add(closeButton);
        this.Controls.Add(titleLabel);
        this.Controls.Add(pictureBox);
        this.Font = new Font(StringResources.GetString(25245), 9.75F);
        this.Margin = new Padding(4);
        this.Name = StringResources.GetString(19658);
        StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringResources.GetString(19668);
        ((ISupportInitialize)pictureBox).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion Methods
}
