using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The program's main window. Closing it goes through the exit-wait window, which saves the
/// settings and the transfer queue before the program ends.
/// </summary>
public class MainForm : PersistentForm
{
    public MainForm() : base(new Size(800, 600))
    {
        this.Name = "MainForm";
        this.Text = MessageTexts.ChannelSuffix;
        RestoreSizeAndPosition();
    }
}
