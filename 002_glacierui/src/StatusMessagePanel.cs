/*
 * Panel docked at the bottom of the given parent that shows a one-line message for a set number of
 * milliseconds. It hides itself when its timer first ticks.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class StatusMessagePanel : Panel
{
    Label label;
    Timer timer = new Timer();

    public StatusMessagePanel(Control parent)
    {
        timer.Tick += new EventHandler(timer_Tick);

        label = new Label();
        label.AutoSize = true;
        label.Top = 2;

        Visible = false;
        ForeColor = Color.Blue;
        label.Text = "";
        timer.Enabled = false;

        Dock = DockStyle.Bottom;
        label.Parent = this;
        // Parent is assigned before DoLayout, which reads Parent.Height.
        Parent = parent;
        DoLayout();
    }

    /// <summary>
    /// Recalculates the size of this Panel based upon the contained label.
    /// </summary>
    private void DoLayout()
    {
        Size size = TextRenderer.MeasureText(label.Text, label.Font);
        // The panel is six pixels taller than the measured text, e.g. text 13 px high gives a 19
        // px panel.
        Height = size.Height + 6;
        Padding = new Padding(2);
        Top = Parent.Height - Height;
    }

    public void ShowMessage(string text, int duration)
    {
        label.Text = text;
        timer.Interval = duration;
        timer.Enabled = true;
        DoLayout();
        Show();
    }

    void timer_Tick(object sender, EventArgs e)
    {
        timer.Enabled = false;
        Hide();
    }
}
