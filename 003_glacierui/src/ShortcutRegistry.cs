using System.Windows.Forms;

/// <summary>
/// Made for a window each time the window's handle is created; it belongs to that window.
/// </summary>
public class ShortcutRegistry
{
    private readonly Form form;

    public ShortcutRegistry(Form form)
    {
        this.form = form;
    }
}
