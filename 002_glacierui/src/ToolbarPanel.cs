/// <summary>
/// A top-docked tool strip with profile, delete and status buttons in that order. The first two
/// start disabled and are switched on from outside through `SetOpenDialogEnabled` and
/// `SetRefreshEnabled`. The click handlers are static and act on shared objects rather than on the
/// toolbar. One opens a modal `ProfileForm`, one asks `FileTransfer` to confirm removal of
/// `FileWriter.CurrentFolder`, and one raises a status with null.
/// </summary>
internal sealed class ToolbarPanel : System.Windows.Forms.ToolStrip {
    private System.Windows.Forms.ToolStripButton profileButton;
    private System.Windows.Forms.ToolStripButton deleteButton;
    private System.Windows.Forms.ToolStripButton statusButton;
    /// <summary>
    /// These static fields cache each delegate when the first toolbar is built, and every later
    /// instance reuses the same delegates.
    /// </summary>
    private static System.EventHandler profileClickHandler;
    private static System.EventHandler deleteClickHandler;
    private static System.EventHandler statusClickHandler;
    public ToolbarPanel() {
        GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
        Dock = System.Windows.Forms.DockStyle.Top;
        this.InitializeButtons();
    }
    public void SetOpenDialogEnabled(bool enabled) {
        profileButton.Enabled = enabled;
    }
    public void SetRefreshEnabled(bool enabled) {
        // Despite the method's name, this toggles the delete button.
        deleteButton.Enabled = enabled;
    }
    private void InitializeButtons() {
        // Layout is suspended while the buttons are configured, then resumed and performed once at
        // the end.
        SuspendLayout();
        profileButton = new System.Windows.Forms.ToolStripButton();
        profileButton.Image = glacier_ui.Properties.Resources.ImageF;
        profileButton.ToolTipText = StringTable2.a(25232);
        profileButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        profileButton.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        profileButton.Text = StringTable2.a(13784);
        profileButton.Enabled = false;
        profileButton.Click += profileClickHandler ?? (profileClickHandler = new System.EventHandler(OnProfileClick));
        Items.Add(profileButton);
        deleteButton = new System.Windows.Forms.ToolStripButton();
        deleteButton.ToolTipText = StringTable2.a(13778);
        deleteButton.Image = glacier_ui.Properties.Resources.ImageAk;
        deleteButton.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        deleteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        deleteButton.Enabled = false;
        deleteButton.Text = StringTable2.a(7392);
        deleteButton.Click += deleteClickHandler ?? (deleteClickHandler = new System.EventHandler(OnDeleteClick));
        statusButton = new System.Windows.Forms.ToolStripButton();
        statusButton.ToolTipText = StringTable2.a(7453);
        statusButton.Image = glacier_ui.Properties.Resources.ImageCl;
        statusButton.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        statusButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        statusButton.Enabled = true;
        // The delete button is added here, after the status button is configured but before it is
        // added, so it sits between the profile and status buttons.
        Items.Add(deleteButton);
        statusButton.Text = StringTable2.a(13816);
        statusButton.Click += statusClickHandler ?? (statusClickHandler = new System.EventHandler(OnStatusClick));
        Items.Add(statusButton);
        this.ResumeLayout();
        this.PerformLayout();
    }
    private static void OnProfileClick(object sender, System.EventArgs e) {
        // `ShowDialog` blocks until the profile form is closed.
        new ProfileForm(AppSettings.Instance.Theme.a, true).ShowDialog();
    }
    private static void OnDeleteClick(object sender, System.EventArgs e) {
        FileTransfer.ConfirmRemove(FileWriter.CurrentFolder);
    }
    private static void OnStatusClick(object sender, System.EventArgs e) {
        FileTransfer.RaiseStatus(null);
    }
}
