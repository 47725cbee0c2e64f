/*
 * A hidden bar docked to the bottom of its parent that shows one line of text for a given time and
 * then hides itself.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class StatusMessagePanel : Panel
{
    private Label textLabel;
    private Timer popupTimer = new Timer();


    public StatusMessagePanel(Control parent)
    {
        this.popupTimer.Enabled = false;
        this.textLabel = new Label();

        // Parent must be set before SetupPopup, which reads Parent.Height.
        this.Parent = parent;
        this.textLabel.AutoSize = true;
        this.textLabel.Text = "";
        this.ForeColor = Color.Blue;
        this.textLabel.Parent = this;
        this.Dock = DockStyle.Bottom;
        this.Visible = false;

        SetupPopup();

        this.textLabel.Top = 2;

        this.popupTimer.Tick += new EventHandler(HidePopup);
    }

    private void SetupPopup()
    {
        var dimensions = TextRenderer.MeasureText(this.textLabel.Text, this.textLabel.Font);
        // Height is the measured text height plus 6 pixels, recomputed for each message.
        this.Height = dimensions.Height + 6;

        this.Padding = new Padding(2);
        this.Top = this.Parent.Height - this.Height;
    }

    public void ShowMessage(string text, int milliseconds)
    {
        this.textLabel.Text = text;
        SetupPopup();
        this.Show();
        // Stopping the timer before setting the interval restarts the countdown, so a new message
        // gets its full time. The milliseconds value must be at least 1, or Timer rejects it.
        this.popupTimer.Enabled = false;
        this.popupTimer.Interval = milliseconds;
        this.popupTimer.Enabled = true;
    }

    private void HidePopup(object o, EventArgs e)
    {
        this.popupTimer.Enabled = false;
        this.Hide();
    }
}
