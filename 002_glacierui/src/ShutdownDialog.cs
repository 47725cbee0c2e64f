/*
 * Shows a wait form while the application shuts down, saving settings, accounts and names once the
 * form is shown. If TypeCatalog.ProcessedCount is above zero, Stopper waits on
 * TypeCatalog.IdleCallback after a task refresh; otherwise it runs at once. FormClosing cancels
 * every close until Stopper sets canClose, so the form can only be closed through Stopper.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class ShutdownDialog : SettingsForm
{
    /// <summary>
    /// Set only by Stopper; until then FormClose_FormClosing rejects every close.
    /// </summary>
    private bool canClose;
    private CloseReason cr;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.PictureBox pictureBox1;

    public ShutdownDialog(CloseReason closeReason)
        : base(new Size(320, 115))
        {
        	InitializeComponent();
        	RestoreSizeAndPosition();
        	cr = closeReason;
        	Text = ReportStrings.DebugInfo;
        	FormClosing += new FormClosingEventHandler(FormClose_FormClosing);
        	Shown += new EventHandler(bg_Load);
        	Diagnostics2.Instance.InfoWithArg("CLOSE", cr.ToString());
        }

    private void Stopper()
    {
        canClose = true;
        // Unsubscribes so the idle callback does not call Stopper again; removing an absent
        // handler has no effect.
        TypeCatalog.IdleCallback -= new TypeCatalog.SimpleHandler(Stopper);

        if (InvokeRequired)
        {
            // When called off the UI thread, Stopper reposts itself through BeginInvoke so that
            // Close runs on the UI thread.
            BeginInvoke(new TypeCatalog.SimpleHandler(Stopper));
            return;
        }
    
        Diagnostics2.Instance.Info("fallback application exit used");
        Diagnostics2.Instance.Flush();

        Close();
    }

    private void FormClose_FormClosing(object sender, FormClosingEventArgs e)
    {
        e.Cancel = ! canClose;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        label2 = new System.Windows.Forms.Label();
        pictureBox1 = new System.Windows.Forms.PictureBox();
        ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
        SuspendLayout();
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new Point(55, 28);
        label2.Margin = new Padding(4, 0, 4, 0);
        label2.Name = "label2";
        label2.Size = new Size(212, 16);
        label2.TabIndex = 4;
        label2.Text = "Saving settings, please wait...";
        // 
        // pictureBox1
        // 
        pictureBox1.Image = glacier_ui.Properties.Resources.ImageDt;
        pictureBox1.Location = new Point(32, 28);
        pictureBox1.Name = "pictureBox1";
        pictureBox1.Size = new Size(16, 16);
        pictureBox1.TabIndex = 5;
        pictureBox1.TabStop = false;
        // 
        // ShutdownDialog
        // 
        AutoScaleDimensions = new SizeF(8F, 16F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(304, 77);
        ControlBox = false;
        Controls.Add(pictureBox1);
        Controls.Add(label2);
        Font = new Font("Tahoma", 9.75F);
        Margin = new Padding(4);
        Name = "ShutdownDialog";
        StartPosition = FormStartPosition.Manual;
        Text = "Closing";
        ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    private void bg_Load(object sender, EventArgs e)
    {
        AppSettings.Instance.WriteToDisk();
        NameFormatter.PersistAccounts();
        SavedNameStore.SaveNames();

        if (TypeCatalog.ProcessedCount > 0)
        {
            // Subscribes before RefreshTasks so an idle notification raised during the refresh
            // still reaches Stopper.
            TypeCatalog.IdleCallback += new TypeCatalog.SimpleHandler(Stopper);
            TypeCatalog.RefreshTasks();
            return;
        }

        Stopper();
    }
}
