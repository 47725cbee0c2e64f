/*
 * Shows one DownloadJob as a ListView row with an icon and a progress bar. The row's columns hold
 * the status or source path, the total size, the percent done, the bar's slot, the destination
 * with error and worker text, and the speed. The icon depends on the job's type and whether it has
 * completed. Tag holds a two-slot array: slot 0 is a ProgressBar created on first use and hosted
 * in the ListView's Controls, and slot 1 is the job. Callers refresh the row through
 * UpdateProgress, and Remove disposes the bar before the row leaves the list.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing;

public class DownloadListItem : ListViewItem
{
	private ProgressBar progressBar
	{
		get
		{
			ProgressBar value = (ProgressBar)((object[])Tag)[0];
			// A bar is created on first access, so the item must already belong to a ListView at
			// that point.
			if(value == null)
			{
				value = new ProgressBar();
				value.Visible = false;
				((object[])Tag)[0] = value;
				value.Maximum = 100;
				ListView.Controls.Add(value);
			}
			return value;
		}
		set
		{
			((object[])Tag)[0] = value;
		}
	}
	
	// Determines whether the ListView item has a progress bar.
	private bool hasProgressBar
	{
		get
		{
			return ((object[])Tag)[0] != null;
		}
	}
	
	public DownloadJob Download
	{
		get
		{
			return (DownloadJob)((object[])Tag)[1];
		}
		set
		{
			((object[])Tag)[1] = value;
		}
	}
	
	public string FileName
	{
		get
		{
			return Download.transferID;
		}
	}
	
	public DownloadListItem(DownloadJob transfer)
	{
		// The array must exist before the Download setter below runs, since every accessor indexes
		// into it.
		Tag = new object[2];
		this.Text = (string.IsNullOrEmpty(transfer.Status) ? transfer.srcFile.path : transfer.Status);
		// A total_length of -1 leaves the size column blank.
		SubItems.Add((transfer.total_length == -1) ? "" : ByteSizeFormatter.Format(transfer.total_length, false));
		SubItems.Add("");
		SubItems.Add("");
		SubItems.Add(transfer.dest);
		SubItems.Add("");
		this.Download = transfer;
		UpdateIcon();
	}

	private void UpdateIcon()
	{
		// The first matching type check wins; each pair gives the incomplete index, then the
		// completed one.
		bool incomplete = (UploadStage.Completed != Download.status);
		
		if(Download as HttpTransfer != null)
		{
			ImageIndex = (incomplete ? 0 : 1);
			return;
		}
		if(Download as ZipSaveJob != null)
		{
			ImageIndex = (incomplete ? 2 : 3);
			return;
		}
		if(Download is UploadProbe)
		{
			ImageIndex = (incomplete ? 4 : 5);
			return;
		}
		if(Download as AccountInfoFetch != null)
		{
			// This job type gets index 6 whether or not it has completed.
			ImageIndex = 6;
			return;
		}
		if(Download is ResourceLoader || Download is TaskItem)
		{
			ImageIndex = (incomplete ? 7 : 8);
			return;
		}
		ImageIndex = (incomplete ? 9 : 10);
	}
	
	public void UpdateProgress()
	{
		ListView lv = ListView;
		if(lv == null)
			return;
		
		// For example, 512 of 2048 bytes gives 25, shown as "25.00 %" and as bar value 25; values
		// above 100 are clamped to 100 for the bar.
		float progress = ((Download.bytes_transferred * 100f) / Download.total_length);
		
		if(Download.total_length > 0 && Download.bytes_transferred > 0)
		{
			SubItems[2].Text = (progress > 0.001f) ? string.Format("{0:0.00} %", progress) : string.Empty;
		}
		
		UpdateStatusText();

		if(!string.IsNullOrEmpty(Download.Status) && Text != Download.Status)
			Text = Download.Status;
		
		if(-1 != Download.total_length)
		{
			SubItems[1].Text = ByteSizeFormatter.Format(Download.total_length, false);
		}
		
		SubItems[5].Text = (Download.speed > 0)
			? string.Format("{0}/s", ByteSizeFormatter.Format(Download.speed, false))
			: string.Empty;
		
		// The bar is shown only while transferring; at or below 0.001 percent it switches to
		// marquee style.
		if(UploadStage.Transferring != Download.status)
		{
			if(hasProgressBar)
				progressBar.Visible = false;
		}
		else if (progress > 0.001f)
		{
			progressBar.Style = ProgressBarStyle.Continuous;
			progressBar.Value = (progress > 100.0f) ? 100 : ((int)progress);
			progressBar.Visible = true;
			updateProgressBar();
		}
		else
		{
			progressBar.Style = ProgressBarStyle.Marquee;
			progressBar.Visible = true;
			updateProgressBar();
		}
	}
	
	public void UpdateStatusText()
	{
		// Once error or worker text has been appended, the column no longer equals dest, so later
		// calls rebuild it each time.
		if(SubItems[4].Text != Download.dest || UploadStage.Completed == Download.status)
		{
			SubItems[4].Text = Download.dest;
			string txt = string.Empty;
			if(!string.IsNullOrEmpty(Download.Error)) txt += string.Format("{0}", Download.Error);
			if(!string.IsNullOrEmpty(Download.Worker)) txt += string.Format(" ({0})", Download.Worker);
			if(!string.IsNullOrEmpty(txt))
			{
				SubItems[4].Text += txt;
			}
			UpdateIcon();
		}
	}
	
	/// <summary>
	/// Keeps the hosted bar over column 3's bounds, assigning only the values that changed; any
	/// exception is swallowed.
	/// </summary>
	private void updateProgressBar()
	{
		try
		{
			if(!hasProgressBar) return;
			
			Rectangle rec = SubItems[3].Bounds;
			ProgressBar pbar = progressBar;
			
			if(pbar.Top != rec.Top)
				pbar.Top = rec.Top;
			
			if(pbar.Left != rec.Left)
				pbar.Left = rec.Left;
			
			if(pbar.Width != rec.Width)
				pbar.Width = rec.Width;
			
			if(pbar.Height != rec.Height)
				pbar.Height = rec.Height;
		} catch{}
	}
	
	/// <summary>
	/// Removes the bar from the ListView and disposes it while the item is still attached, then
	/// clears the slot.
	/// </summary>
	public override void Remove()
	{
		if(hasProgressBar)
		{
			ListView.Controls.Remove(progressBar);
			progressBar.Dispose();
			progressBar = null;
		}
		base.Remove();
	}
}
