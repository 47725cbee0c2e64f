using System;
using System.Drawing;
using System.Windows.Forms;

public class StatusBanner : Panel
{
  private int lastShownTick;
  private Label messageLabel = new Label();
  private LinkLabel helpLink = new LinkLabel();
  private LinkLabel closeLink = new LinkLabel();

  public StatusBanner(Control control)
  {
    this.Visible = false;
    this.Parent = control;
    this.Dock = DockStyle.Bottom;
    this.BackColor = Color.PaleGreen;
    this.messageLabel.Parent = (Control) this;
    this.messageLabel.Text = "";
    this.messageLabel.AutoSize = true;
    this.helpLink.Parent = (Control) this;
    this.helpLink.Text = StringTable.a(40557);
    this.helpLink.AutoSize = true;
    this.helpLink.Click += new EventHandler(StatusBanner.OnHelpClick);
    this.closeLink.Parent = (Control) this;
    this.closeLink.Text = StringTable.a(40472);
    this.closeLink.AutoSize = true;
    this.closeLink.Click += new EventHandler(this.OnCloseClick);
    this.ArrangeControls();
  }

  private void ArrangeControls()
  {
    try
    {
      this.helpLink.Left = this.messageLabel.Width;
      this.closeLink.Left = this.messageLabel.Width + this.helpLink.Width + 3;
      Size size = System.Windows.Forms.TextRenderer.MeasureText(this.messageLabel.Text, this.messageLabel.Font);
      this.Height = size.Height + 6;
      this.Padding = new Padding(2);
      this.Top = this.Parent.Height - this.Height;
    }
    catch (Exception ex)
    {
      Log.ErrorLog.j(StringTable.a(40464) + ex.ToString());
    }
  }

  public void ShowMessage(string message)
  {
    if (ActivationResponse.ge_)
      return;
    if (Environment.TickCount - this.lastShownTick < 120000)
      return;
    this.lastShownTick = Environment.TickCount;
    this.messageLabel.Text = message;
    this.ArrangeControls();
    this.Show();
  }

  private static void OnHelpClick(object sender, EventArgs e)
  {
    HelpLauncher.ShowHelpTopic(MessageTexts.AccessDenied);
  }

  private void OnCloseClick(object sender, EventArgs e)
  {
    this.closeLink.Parent.Hide();
  }
}
