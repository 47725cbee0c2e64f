using System.Drawing;
using System.Windows.Forms;

public class DownloadListItem : ListViewItem
{
  private ProgressBar ProgressControl
  {
    get
    {
      ProgressBar progressBar = (ProgressBar) ((object[]) this.Tag)[0];
      if (progressBar == null)
      {
        progressBar = new ProgressBar();
        progressBar.Maximum = 100;
        progressBar.Visible = false;
        ((object[]) this.Tag)[0] = (object) progressBar;
        this.ListView.Controls.Add((Control) progressBar);
      }
      return progressBar;
    }
    set
    {
      ((object[]) this.Tag)[0] = (object) value;
    }
  }

  private bool HasProgressBar
  {
    get
    {
      return ((object[]) this.Tag)[0] != null;
    }
  }

  public RequestTask Download
  {
    get
    {
      return (RequestTask) ((object[]) this.Tag)[1];
    }
    set
    {
      ((object[]) this.Tag)[1] = (object) value;
    }
  }

  public string FileName
  {
    get
    {
      return this.Download.Body;
    }
  }

  public DownloadListItem(RequestTask task)
  {
    this.Tag = (object) new object[2];
    this.Text = (!string.IsNullOrEmpty(task.Status) ? 0 : 1) != 0 ? task.payload.cl_ : task.Status;
    this.SubItems.Add(-1L == task.ByteLimit ? "" : FormatHelper.e(task.ByteLimit, false));
    this.SubItems.Add("");
    this.SubItems.Add("");
    this.SubItems.Add(task.StatusDescription);
    this.SubItems.Add("");
    this.Download = task;
    this.UpdateImage();
  }

  private void UpdateImage()
  {
    bool flag = 6 != this.Download.Items;
    if (this.Download is CancelableRequest)
      this.ImageIndex = flag ? 0 : 1;
    else if (this.Download is ZipSaveTask)
      this.ImageIndex = flag ? 2 : 3;
    else if (this.Download is UploadProbe)
      this.ImageIndex = flag ? 4 : 5;
    else if (this.Download is GroupItem)
      this.ImageIndex = 6;
    else if (this.Download is ThrottledUpload || this.Download is ProgressTask)
      this.ImageIndex = flag ? 7 : 8;
    else
      this.ImageIndex = flag ? 9 : 10;
  }

  public void UpdateDisplay()
  {
    ListView listView = this.ListView;
    if (listView == null)
      return;
    float num = this.Download.TransferredBytes * 100f / this.Download.ByteLimit;
    if (this.Download.ByteLimit > 0L && this.Download.TransferredBytes > 0L)
      this.SubItems[2].Text = num > 0.001f ? string.Format(StringTable.a(40513), (object) num) : string.Empty;
    this.UpdateStatusText();
    if (!string.IsNullOrEmpty(this.Download.Status) && this.Text != this.Download.Status)
      this.Text = this.Download.Status;
    if (-1L != this.Download.ByteLimit)
      this.SubItems[1].Text = FormatHelper.e(this.Download.ByteLimit, false);
    this.SubItems[5].Text = this.Download.TotalBytes > 0L ? string.Format(StringTable.a(40568), (object) FormatHelper.e(this.Download.TotalBytes, false)) : string.Empty;
    if (2 != this.Download.Items)
    {
      if (this.HasProgressBar)
        this.ProgressControl.Visible = false;
      return;
    }
    if (num > 0.001f)
    {
      this.ProgressControl.Style = ProgressBarStyle.Continuous;
      this.ProgressControl.Value = num > 100f ? 100 : (int) num;
    }
    else
      this.ProgressControl.Style = ProgressBarStyle.Marquee;
    this.ProgressControl.Visible = true;
    this.PositionProgressBar();
  }

  public void UpdateStatusText()
  {
    if (this.SubItems[4].Text == this.Download.StatusDescription && 6 != this.Download.Items)
      return;
    this.SubItems[4].Text = this.Download.StatusDescription;
    string str = string.Empty;
    if (!string.IsNullOrEmpty(this.Download.RequestLabel))
      str += string.Format(StringTable.a(40562), (object) this.Download.RequestLabel);
    if (!string.IsNullOrEmpty(this.Download.RequestTarget))
      str += string.Format(StringTable.a(40555), (object) this.Download.RequestTarget);
    if (!string.IsNullOrEmpty(str))
      this.SubItems[4].Text += str;
    this.UpdateImage();
  }

  private void PositionProgressBar()
  {
    try
    {
      if (!this.HasProgressBar)
        return;
      Rectangle bounds = this.SubItems[3].Bounds;
      ProgressBar progressBar = this.ProgressControl;
      if (progressBar.Top != bounds.Top)
        progressBar.Top = bounds.Top;
      if (progressBar.Left != bounds.Left)
        progressBar.Left = bounds.Left;
      if (progressBar.Width != bounds.Width)
        progressBar.Width = bounds.Width;
      if (progressBar.Height != bounds.Height)
        progressBar.Height = bounds.Height;
    }
    catch
    {
    }
  }

  public override void Remove()
  {
    if (this.HasProgressBar)
    {
      this.ListView.Controls.Remove((Control) this.ProgressControl);
      this.ProgressControl.Dispose();
      this.ProgressControl = (ProgressBar) null;
    }
    base.Remove();
  }
}
