/*
 * Pairs a WinForms control with a text label; both are set by the constructor and stay publicly
 * changeable.
 */
using System.Windows.Forms;

public class ControlTag
{
    private string _Label;

    public string Label
    {
        get { return _Label; }
        set { _Label = value; }
    }

    public Control BoundControl;

    public ControlTag(Control control, string text)
    {
        BoundControl = control;
        Label = text;
    }
}
