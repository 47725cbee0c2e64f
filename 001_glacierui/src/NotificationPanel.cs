/*
 * Shows a blue message in a panel docked to its parent's bottom edge for a given time, then hides
 * it. ResizeToText fits the panel height to the label's text each time the message changes; the
 * timer hides the panel once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class NotificationPanel: Panel
{
	private Label messageLabel;
	private Timer hideTimer = new Timer();
	
	public NotificationPanel(Control parent)
	{
		hideTimer.Tick += new EventHandler(this.OnHideTimerTick);		
		hideTimer . Enabled = false ;
		this . Parent = parent ;					
		this . Visible = false ;
		// 
		// messageLabel
		// 
		messageLabel = new Label();
		messageLabel . Parent = this ;
		messageLabel.Text = "";
		messageLabel.Top = 2;
		messageLabel.AutoSize = true;

		this . Dock = DockStyle . Bottom ;
		this . Padding = new Padding( 2 ) ;
		this . ForeColor = Color.Blue;
		
		// Sizes to the empty text so the panel has a height before its first message.
		this.ResizeToText();
	}
	
	private void ResizeToText()
	{
		Size textSize = TextRenderer.MeasureText( messageLabel.Text , messageLabel.Font );
		// Six pixels of margin; text 13 px high gives a 19 px panel.
		Height = textSize.Height + 6;
		// Needs Parent set, as the constructor does before this call.
		Top = Parent.Height - Height;
	}

	public void ShowMessage(string message, int duration)
	{
		messageLabel . Text = message ;
		this.ResizeToText();
		Show();
		// Duration is in milliseconds and must be positive for the timer.
		hideTimer . Interval = duration ;
		hideTimer.Enabled = true;
	}

	private void OnHideTimerTick(object sender, EventArgs e)
	{
		// Disabling makes the hide fire once per ShowMessage.
		hideTimer.Enabled = false;
		Hide();
	}
}
