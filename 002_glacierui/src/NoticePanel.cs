/*
 * Shows a notice strip docked to the bottom of its parent, holding a message, a support link and a
 * hide link. ShowMessage sets the text, shows the strip and re-lays it out, unless notices are
 * suppressed or the last shown message was under two minutes ago.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class NoticePanel : Panel
{
    Label messageLabel = new Label();
    LinkLabel supportLink = new LinkLabel();
    LinkLabel hideLink = new LinkLabel();

    public NoticePanel(Control form)
    {
        Visible = false;

        BackColor = Color.PaleGreen;

        messageLabel.Text = "";
        Parent = form;
        supportLink.Text = "Support website"; supportLink.AutoSize = true;
        supportLink.Parent = this;

        messageLabel.AutoSize = true;
        messageLabel.Parent = this;

        Dock = DockStyle.Bottom;

        supportLink.Click += new EventHandler(delegate(object sender, EventArgs e) 
        {
            HelpLauncher.ShowHelpFile(ReportStrings.Header);
        }
        );
        hideLink.Parent = this;
        hideLink.Text = "(Hide)";
        hideLink.AutoSize = true;
        hideLink.Click += new EventHandler(delegate(object sender, EventArgs e)
        {
            // The hide link's parent is this panel, so the whole strip is hidden.
            hideLink.Parent.Hide();
        }
        );

        SizeChanged();
    }

    void SizeChanged()
    {
        try
        {
            supportLink.Left = messageLabel.Width;
            Padding = new Padding(2);
            Top = Parent.Height - Height;
            // The links sit in a row after the label, with a 3-pixel gap before the hide link.
            hideLink.Left = messageLabel.Width + supportLink.Width + 3;
            Size size = TextRenderer.MeasureText(messageLabel.Text, messageLabel.Font);
            // For example, text measuring 13 pixels high gives a 19-pixel strip.
            Height = size.Height + 6;
        }
        catch (Exception ex)
        {
            Diagnostics2.ErrorLogger.Log("Error while measuring label text: " + ex.ToString());
        }
    }

    int lastShow = 0;

    public void ShowMessage(string text)
    {
        if (AppState.SuppressNotices) return;
        // Only shown messages update lastShow, so dropped messages do not extend the two-minute
        // wait.
        if (Environment.TickCount - lastShow < 2 * 60 * 1000) return;
        lastShow = Environment.TickCount;

        messageLabel.Text = text;
        Show();
        SizeChanged();
    }
}
