/*
 * Shows an exit notice that refuses to close until shutdown work is done. On Shown it saves state,
 * clears trash and converts, then closes directly or after the transfer list answers a published
 * snapshot.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using glacier_ui.Properties;

public class ExitNoticeForm : BaseForm
{
    /// <summary>
    /// Stays false until ShutDown runs, so OnFormClosing cancels every close before then.
    /// </summary>
    private bool canClose = false;
    private CloseReason closeReason;
    private IContainer components;
    private Label messageLabel;
    private PictureBox iconPictureBox;

    public ExitNoticeForm(CloseReason reason) : base(new System.Drawing.Size(320, 115))
    {
        InitializeComponent();
        FormClosing += OnFormClosing;
        Shown += OnShowing;
        this.closeReason = reason;

        this.Text = ReportTexts.Banner;
        RestoreSizeAndPosition();
        Logger.Logger.WriteLine(StringResources.GetString(26859), this.closeReason.ToString());
    }

    private void ShutDown()
    {
        canClose = true;
        // Unsubscribing here keeps a later raise from running shutdown again.
        TransferListController.updateRequested -= ShutDown;
        if (this.InvokeRequired)
        {
            // Close must run on the form's thread, so the call is reposted there and ShutDown
            // repeats from the top.
            this.BeginInvoke(new TransferListController.ListActionHandler(ShutDown));
            return;
        }

        Logger.Logger.WriteLine(StringResources.GetString(26673));
        Logger.Logger.Flush();
        this.Close();
    }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
        e.Cancel = !canClose;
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
        this.messageLabel = new Label();
        this.iconPictureBox = new PictureBox();
        ((ISupportInitialize)this.iconPictureBox).BeginInit();
        this.SuspendLayout();
        this.messageLabel.AutoSize = true;
        this.messageLabel.Location = new Point(55, 28);
        this.messageLabel.Margin = new Padding(4, 0, 4, 0);
        this.messageLabel.Name = StringResources.GetString(26648);
        this.messageLabel.Size = new Size(212, 16);
        this.messageLabel.TabIndex = 4;
        this.messageLabel.Text = StringResources.GetString(26745);
        this.iconPictureBox.Image = Resources.BitmapResource113;
        this.iconPictureBox.Location = new Point(32, 28);
        this.iconPictureBox.Name = StringResources.GetString(25295);
        this.iconPictureBox.Size = new Size(16, 16);
        this.iconPictureBox.TabIndex = 5;
        this.iconPictureBox.TabStop = false;
        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(304, 77);
        this.ControlBox = false;
        this.Controls.Add(this.iconPictureBox);
        this.Controls.Add(this.messageLabel);
        this.Font = new Font(StringResources.GetString(25245), 9.75f);
        this.Margin = new Padding(4);
        this.Name = StringResources.GetString(26624);
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringResources.GetString(26642);
        ((ISupportInitialize)this.iconPictureBox).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void OnShowing(object sender, EventArgs e)
    {
        AppContext3.Instance.WriteToDisk();
        Maintenance.RemoveAllTrash();

        StartupTasks.Convert();
        if (TransferListController.totalCount > 0)
        {
            // With pending transfers, closing waits for updateRequested; subscribing before
            // PublishSnapshot means an immediate raise is not missed.
            TransferListController.updateRequested += this.ShutDown;
            TransferListController.PublishSnapshot();
        }
        else
        {
            this.ShutDown();
        }
    }
}
