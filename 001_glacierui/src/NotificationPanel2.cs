/*
 * Green panel docked at the bottom and hidden until ShowMessage runs. It shows the message, then a
 * "read more" link that opens a help topic, then an "ignore" link that hides the panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class NotificationPanel2 : Panel
{
	/// <summary>
	/// Tick count of the last message shown; ShowMessage compares it against a 120-second window.
	/// </summary>
	int clearErrorTicks = 0;

	Label fileName = new Label();
	LinkLabel readMore = new LinkLabel();
	LinkLabel clearError = new LinkLabel();
	
	public NotificationPanel2(Control parent)
	{
		Visible = false;

		BackColor = System.Drawing.Color.PaleGreen;
		Dock = DockStyle.Bottom;
		
		readMore.Parent = this;
		readMore.Text = "read more..";
		readMore.AutoSize = true;
		readMore.Click += delegate {
			HelpLauncher.ShowHelpTopic(UiText.HelpTopic);
		};
		
		fileName.AutoSize = true;
		fileName.Text = "";
		fileName.Parent = this;
		
		// Parent must be set before updateLocation, which reads Parent.Height.
		Parent = parent;
		
		clearError.Parent = this;
		clearError.Text = "ignore";
		clearError.AutoSize = true;
		clearError.Click+= new EventHandler(onClick);
		
		updateLocation();
	}
	
	private void updateLocation()
	{
		try
		{
			// Places the links right after the label; the panel's height is the measured text
			// height plus 6.
			readMore.Left = fileName.Width;
			clearError.Left = fileName.Width + readMore.Width + 3;
			
			Size textSize = TextRenderer.MeasureText(fileName.Text, fileName.Font);
			Height = textSize.Height + 6;
			this.Padding = new Padding(2);
			Top = Parent.Height - Height;
		}
		catch(Exception e)
		{
			Logger.Instance.Warning("Utils.calcSHA256Hash(): " + e.ToString());
		}
	}
	
	public void ShowMessage(string msg)
	{
		// Skipped when activation is valid or when less than 120000 ms have passed since the last
		// message.
		if(ActivationCheck.IsValid || (Environment.TickCount - clearErrorTicks) < (120 * 1000)) return;
		clearErrorTicks = Environment.TickCount;
		
		fileName.Text = msg;
		updateLocation();
		Show();
	}
	
	private void onClick(object sender, EventArgs e)
	{
		// The link's parent is this panel, so the whole notification is hidden.
		clearError.Parent.Hide();
	}
}
