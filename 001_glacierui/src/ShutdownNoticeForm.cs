/*
 * Keeps a small notice without a control box on screen while shutdown work finishes, then closes
 * itself. When shown, it saves settings, proxy profiles and the ignore list. It then waits for
 * TransferManager's RefreshRequested if items remain, or tears down at once. The closing handler
 * blocks every close until teardown sets canClose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class ShutdownNoticeForm : PersistentForm
{
    /// <summary>
    /// Stays false until businessLogicAndTeardown runs; while it is false, ScheduleForgo cancels
    /// any attempt to close.
    /// </summary>
    private bool canClose;
    private   System.Windows.Forms.CloseReason ourExit;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label apiHead;
    private System.Windows.Forms.PictureBox nudgeIcon;

    public ShutdownNoticeForm(System.Windows.Forms.CloseReason ourExit) : base(new Size(320, 115))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        this.ourExit = ourExit;
        this.Text = UiText.Title;
        FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ScheduleForgo);
        Shown += new System.EventHandler(this.displayDuration);
        Logger.Instance.InfoWithArg("File Remove was initiated with close reason: ", this.ourExit.ToString());
    }

    /// <summary>
    /// May be raised from another thread. It sets the flag and unsubscribes first, then re-posts
    /// itself to the UI thread. The second pass logs, flushes and closes there; unsubscribing again
    /// has no effect.
    /// </summary>
    private void businessLogicAndTeardown()
    {
        this.canClose = true;
        TransferManager.RefreshRequested -= new TransferManager.NotifyHandler(this.businessLogicAndTeardown);
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new TransferManager.NotifyHandler(this.businessLogicAndTeardown));
            return;
        }
        Logger.Instance.Info("Nudge Action ended AFTER global queue has been processed");
        Logger.Instance.Flush();
        Close();
    }

    private void ScheduleForgo(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
        e.Cancel = !this.canClose;
    }

    protected override void Dispose( bool disposing )
    {
        if (disposing == true)
        {
            if (this.components != null == true)
            {
                this.components.Dispose();
            }
        }
        base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
        this.apiHead = new System.Windows.Forms.Label();
        this.nudgeIcon = new System.Windows.Forms.PictureBox();
        ((System.ComponentModel.ISupportInitialize)(this.nudgeIcon)).BeginInit();
        this.SuspendLayout();
        // 
        // credits
        // 
        this.apiHead.AutoSize = true;
        this.apiHead.Location = new System.Drawing.Point(55, 28);
        this.apiHead.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.apiHead.Name = "credits";
        this.apiHead.Size = new System.Drawing.Size(212, 16);
        this.apiHead.TabIndex = 4;
        this.apiHead.Text = StringTable.a(28500);
        // 
        // nudgeIcon
        // 
        this.nudgeIcon.Image = global::glacier_ui.Properties.Resources.Image113;
        this.nudgeIcon.Location = new System.Drawing.Point(32, 28);
        this.nudgeIcon.Name = "nudgeIcon";
        this.nudgeIcon.Size = new System.Drawing.Size(16, 16);
        this.nudgeIcon.TabIndex = 5;
        this.nudgeIcon.TabStop = false;
        // 
        // add_form
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(304, 77);
        ControlBox = false;
        this.Controls.Add(this.nudgeIcon);
        this.Controls.Add(this.apiHead);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "add_form";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.a(28494);
        ((System.ComponentModel.ISupportInitialize)(this.nudgeIcon)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void displayDuration(object syn, System.EventArgs e)
    {
        AppConfig.DefaultEntry.WriteToDisk();
        ProxyStore.SaveProfiles();
        IgnoreList.Save();

        // Subscribes before calling RefreshItems, so a notification raised during that call is not
        // missed.
        if (TransferManager.TotalCount > 0)
        {
            TransferManager.RefreshRequested += new TransferManager.NotifyHandler(this.businessLogicAndTeardown);
            TransferManager.RefreshItems();
        }
        else
        {
            businessLogicAndTeardown();
        }
    }
}
