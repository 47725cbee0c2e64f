/*
 * Message strip docked to the bottom of a parent. ShowMessage fills it with text and shows it. A
 * one-shot timer then hides it after the given number of milliseconds. AdjustLayout sets the
 * height to the measured text plus 6 px and moves the panel to the parent's bottom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class TimedNotificationPanel : Panel
{
	public TimedNotificationPanel(Control parent)
	{
		this.hideTimer.Tick += this.OnTimerTick;
		this.hideTimer.Enabled = false;
		this.Visible = false;
		this.Parent = parent;
		this.Dock = DockStyle.Bottom;
		this.ForeColor = Color.Blue;
		this.messageLabel = new Label();
		this.messageLabel.Parent = this;
		this.messageLabel.Text = "";
		this.messageLabel.AutoSize = true;
		this.messageLabel.Top = 2;
		this.AdjustLayout();
	}

	private void AdjustLayout()
	{
		Size size = TextRenderer.MeasureText(this.messageLabel.Text, this.messageLabel.Font);
		this.Height = size.Height + 6;
		this.Padding = new Padding(2);
		this.Top = this.Parent.Height - this.Height;
	}

	public void ShowMessage(string text, int remainingWaitingTime)
	{
		this.messageLabel.Text = text;
		this.hideTimer.Interval = remainingWaitingTime;
		this.hideTimer.Enabled = true;
		this.AdjustLayout();
		this.Show();
	}

	private void OnTimerTick(object sender, EventArgs e)
	{
		// Disabling the timer first makes it fire only once for each message.
		this.hideTimer.Enabled = false;
		this.Hide();
	}

	private Label messageLabel;

	private Timer hideTimer = new Timer();
}
