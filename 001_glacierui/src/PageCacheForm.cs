using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Asks for the name of a new folder under the given path of a vault, sends the folder's marker
/// archive, adds it to the vault's catalog and saves the catalog. The dialog closes with OK once
/// the folder is made, and stays open after an error.
/// </summary>
public class PageCacheForm : Form
{
    private readonly TextPair vault;

    private readonly string basePath;

    private readonly Catalog catalog;

    private readonly TextBox nameTextBox = new TextBox();

    private readonly Label statusLabel = new Label();

    private readonly Button okButton = new Button();

    public PageCacheForm(TextPair vault, string basePath, Catalog catalog)
    {
        this.vault = vault;
        this.basePath = basePath ?? string.Empty;
        this.catalog = catalog;
        nameTextBox.Dock = DockStyle.Top;
        statusLabel.Dock = DockStyle.Fill;
        okButton.Text = DialogResult.OK.ToString();
        okButton.Dock = DockStyle.Bottom;
        okButton.Click += new EventHandler(OnOkClick);
        Button cancelButton = new Button();
        cancelButton.Text = DialogResult.Cancel.ToString();
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Dock = DockStyle.Bottom;
        Controls.Add(statusLabel);
        Controls.Add(nameTextBox);
        Controls.Add(okButton);
        Controls.Add(cancelButton);
        AcceptButton = okButton;
        CancelButton = cancelButton;
        ClientSize = new Size(360, 140);
        StartPosition = FormStartPosition.CenterParent;
    }

    public string FolderName
    {
        get { return nameTextBox.Text; }
        set { nameTextBox.Text = value; }
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(nameTextBox.Text))
        {
            return;
        }
        UploadProbe probe = new UploadProbe(vault, basePath + nameTextBox.Text);
        probe.Credentials = ProxyStore.Selected;
        probe.Finished += new AppInfo.ItemEventHandler(OnProbeFinished);
        okButton.Enabled = false;
        nameTextBox.Enabled = false;
        statusLabel.Text = probe.Status;
        StateHub.Instance.Primary.Add(probe);
    }

    private void OnProbeFinished(AppInfo task)
    {
        // The task ends on a worker thread; the controls are touched on the window's own.
        if (InvokeRequired)
        {
            BeginInvoke(new AppInfo.ItemEventHandler(OnProbeFinished), task);
            return;
        }
        okButton.Enabled = true;
        nameTextBox.Enabled = true;
        statusLabel.Text = task.Status;
        if (7 != task.Items)
        {
            return;
        }
        catalog.Add(((UploadProbe)task).ResponseInfo);
        FileCache.Save(ProxyStore.Selected.label, vault, catalog);
        DialogResult = DialogResult.OK;
        Close();
    }
}
