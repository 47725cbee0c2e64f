/*
 * Shows a small waiting dialog that runs shutdown work before it closes. When it is shown, it
 * saves settings, persists the catalog and runs cleanup. If items were processed, it reloads them
 * and closes only after the refresh event. Until then, every close attempt is cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class SplashDialog : PersistentForm {

	private bool canClose;

	private CloseReason closeReason;

	private IContainer components;

	private Label messageLabel;

	private PictureBox pictureBox;

	public SplashDialog(CloseReason reason) : base(new Size(320, 115)) {
		InitializeComponent();
		FormClosing += new FormClosingEventHandler(OnFormClosing);
		RestoreSizeAndPosition();
		closeReason = reason;
		this.Text = MessageTexts.ChannelSuffix;
		Shown += new EventHandler(OnShown);
		Log.ErrorLog.InfoWithArg(StringTable.Get(11090), closeReason.ToString());
	}

	private void FinishAndClose() {
		canClose = true;
		// Unsubscribing first stops later refreshes from calling this again. On the reposted call
		// the handler is already gone, and removing an absent handler does nothing.
		TransferListController.itemsRefreshed -= new TransferListController.NotifyHandler(FinishAndClose);
		if (InvokeRequired) {
			// The refresh event can arrive on another thread, so the call is reposted to the UI
			// thread, where Close must run.
			BeginInvoke(new TransferListController.NotifyHandler(FinishAndClose));
		} else {
			Log.ErrorLog.Info(StringTable.Get(11033));
			Log.ErrorLog.Flush();
			Close();
		}
	}

	private void OnFormClosing(object sender, FormClosingEventArgs e) {
		// Closing is cancelled until FinishAndClose sets canClose.
		e.Cancel = !canClose;
	}

	protected override void Dispose(bool disposing) {
		if (disposing && (components != null)) {
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		this.pictureBox = new PictureBox();
		messageLabel = new Label();
		((ISupportInitialize)(this.pictureBox)).BeginInit();
		this.SuspendLayout();
		this.pictureBox.Image = global::glacier_ui.Properties.Resources.Image112;
		this.pictureBox.Location = new Point(32, 28);
		this.pictureBox.Name = StringTable.Get(12123);
		this.pictureBox.Size = new Size(16, 16);
		this.pictureBox.TabIndex = 5;
		this.pictureBox.TabStop = false;
		messageLabel.AutoSize = true;
		messageLabel.Font = new Font(StringTable.Get(12785), 9.75F);
		messageLabel.Location = new Point(55, 28);
		messageLabel.Margin = new Padding(4, 0, 4, 0);
		messageLabel.Name = StringTable.Get(11214);
		messageLabel.Size = new Size(212, 16);
		messageLabel.TabIndex = 4;
		messageLabel.Text = StringTable.Get(11051);
		AutoScaleDimensions = new SizeF(8F, 16F);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(304, 77);
		ControlBox = false;
		this.Controls.Add(messageLabel);
		this.Controls.Add(this.pictureBox);
		this.Font = new Font(StringTable.Get(12785), 9.75F);
		this.Margin = new Padding(4);
		this.Name = StringTable.Get(11206);
		StartPosition = FormStartPosition.Manual;
		this.Text = StringTable.Get(11247);
		((ISupportInitialize)(this.pictureBox)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private void OnShown(object sender, System.EventArgs e) {
		AppSettings2.AppContext.WriteToDisk();
		Catalog3.Persist();
		TaskCleanup.Run();
		// With no processed items there is nothing to reload, so the dialog finishes at once.
		if (TransferListController.processedCount > 0) {
			TransferListController.itemsRefreshed += new TransferListController.NotifyHandler(FinishAndClose);
			TransferListController.ReloadItems();
		} else {
			FinishAndClose();
		}
	}
}
