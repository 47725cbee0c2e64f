/*
 * Bottom-docked footer that starts hidden and shows a one-line message with a help link and a
 * close link. ShowMessage sets the text, lays out the row again and shows the panel, but does
 * nothing while KeyRequest.IsActivated is true or within two minutes of the last shown message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

public class StatusFooterPanel : Panel
{
	int lastShownTicks = 0;
	Label messageLabel = new Label();
	LinkLabel helpLink = new LinkLabel();
	LinkLabel closeLink = new LinkLabel();

	public StatusFooterPanel(Control parent)
	{
		Visible = false;
		Parent = parent;
		this.Dock = DockStyle.Bottom;
		this.BackColor = Color.PaleGreen;
		messageLabel.Parent = this;
		messageLabel.Text = string.Empty;
		messageLabel.AutoSize = true;
		helpLink.Parent = this;
		helpLink.Text = StringResources.GetString(53656);
		helpLink.AutoSize = true;
		helpLink.Click += delegate
		{
			HelpLauncher.a(ReportTexts.Retry);
		};
		closeLink.Parent = this;
		closeLink.Text = StringResources.GetString(53643);
		closeLink.AutoSize = true;
		closeLink.Click += new EventHandler(OnCloseClicked);
		UpdateLayout();
	}
	void UpdateLayout()
	{
		try
		{
			// The links sit to the right of the label, and the panel height is the measured text
			// height plus 6.
			helpLink.Left = messageLabel.Width;
			closeLink.Left = messageLabel.Width + helpLink.Width + 3;
			Size size = TextRenderer.MeasureText(messageLabel.Text, messageLabel.Font);
			Height = size.Height + 6;
			this.Padding = new Padding(2);
			this.Top = this.Parent.Height - this.Height;
		}
		catch (Exception ex)
		{
			Logger.Logger.j(StringResources.GetString(53747) + ex.ToString());
		}
	}
	public void ShowMessage(string message)
	{
		if (KeyRequest.IsActivated)
		{
			return;
		}
		// 120000 ms is two minutes; zero means no message has been shown yet.
		if (lastShownTicks != 0 && Environment.TickCount - lastShownTicks < 120000)
		{
			return;
		}
		lastShownTicks = Environment.TickCount;
		messageLabel.Text = message;
		this.UpdateLayout();
		this.Show();
	}
	void OnCloseClicked(object sender, EventArgs e)
	{
		// The close link's parent is this panel, so this hides the footer itself.
		closeLink.Parent.Hide();
	}
}
