using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The program's main window. Closing it goes through the exit-wait window, which saves the
/// settings, the accounts and the transfer queue before the program ends.
/// </summary>
public class MainForm : PersistentForm
{
    private bool exiting;

    public MainForm() : base(new Size(800, 600))
    {
        this.Name = "MainForm";
        this.Text = MessageTexts.ChannelSuffix;
        this.FormClosing += new FormClosingEventHandler(OnMainFormClosing);
        RestoreSizeAndPosition();
    }

    private void OnMainFormClosing(object sender, FormClosingEventArgs e)
    {
        if (this.exiting)
        {
            return;
        }
        this.exiting = true;
        using (SplashDialog wait = new SplashDialog(e.CloseReason))
        {
            wait.ShowDialog(this);
        }
    }
}
