/*
 * Shows one ApiRequest as a ListView row, keeping a two-slot object array in Tag: slot 0 holds an
 * optional progress bar and slot 1 the request. The constructor fills six columns from the
 * request. UpdateDisplay is the refresh entry point: it rewrites the percentage, size and end
 * columns, calls UpdateStatusText (which also refreshes the icon), then shows or hides the bar.
 * The bar is a child control of the ListView laid over column 3, so Remove takes it out before the
 * row goes.
 */
using System.Drawing;
using System.Windows.Forms;

public class DownloadListItem : ListViewItem
{
	/// <summary>
	/// Created on first read, hidden and with Maximum 100, then added to ListView.Controls, so the
	/// item must already belong to a ListView; UpdateDisplay returns early when it does not.
	/// </summary>
	private ProgressBar ProgressBarControl
	{
		get
		{
			ProgressBar progressBar = (ProgressBar)((object[])Tag)[0];
			if (progressBar == null)
			{
				progressBar = new ProgressBar();
				progressBar.Maximum = 100;
				progressBar.Visible = false;
				((object[])Tag)[0] = progressBar;
				ListView.Controls.Add(progressBar);
			}
			return progressBar;
		}
		set
		{
			((object[])Tag)[0] = value;
		}
	}
	private bool HasProgressBar
	{
		get
		{
			return ((object[])Tag)[0] != null;
		}
	}

	public ApiRequest Item
	{
		get
		{
			return (ApiRequest)((object[])Tag)[1];
		}
		set
		{
			((object[])Tag)[1] = value;
		}
	}
	public string ItemTitle
	{
		get
		{
			return Item.Body;
		}
	}

	public DownloadListItem(ApiRequest request)
	{
		Tag = new object[2];

		Text = (string.IsNullOrEmpty(request.Status) ? request.Context.bn_ : request.Status);
		SubItems.Add((-1 == request.TimeoutTicks) ? "" : SizeFormatter.e(request.TimeoutTicks, false));
		SubItems.Add("");
		SubItems.Add("");
		SubItems.Add(request.StatusText);
		SubItems.Add("");
		Item = request;

		UpdateImageIndex();
	}
	private void UpdateImageIndex()
	{
		// Image indices come in pairs per request type: the even one when Entries is not
		// ItemKind.f, the odd one when it is.
		bool flag = Item.Entries != ItemKind.f;

		if (Item is HeaderedTask)
		{
			ImageIndex = (flag ? 0 : 1);
			return;
		}
		if (Item is ZipCache)
		{
			ImageIndex = (flag ? 2 : 3);
			return;
		}
		if (Item is DownloadTask3)
		{
			ImageIndex = (flag ? 4 : 5);
			return;
		}
		if (Item is AttributeItem)
		{
			ImageIndex = 6;
			return;
		}
		if (Item is gp || Item is ResourceTask)
		{
			ImageIndex = (flag ? 7 : 8);
			return;
		}
		ImageIndex = (flag ? 9 : 10);
	}
	public void UpdateDisplay()
	{
		ListView listView = ListView;
		if (listView == null)
		{
			return;
		}
		// Percentage of StartTicks over TimeoutTicks, e.g. 50 of 200 gives 25; the bar clamps
		// values above 100, and anything at or below 0.001 turns it into a marquee instead.
		float num = Item.StartTicks * 100f / (float)Item.TimeoutTicks;
		if (Item.TimeoutTicks > 0 && Item.StartTicks > 0)
		{
			SubItems[2].Text = ((num > 0.001f) ? string.Format(StringResources.GetString(53668), num) : string.Empty);
		}
		UpdateStatusText();
		if (!string.IsNullOrEmpty(Item.Status) && Text != Item.Status)
		{
			Text = Item.Status;
		}
		if (-1 != Item.TimeoutTicks)
		{
			SubItems[1].Text = SizeFormatter.e(Item.TimeoutTicks, false);
		}
		SubItems[5].Text = ((0 < Item.EndTicks) ? string.Format(StringResources.GetString(53675), SizeFormatter.e(Item.EndTicks, false)) : string.Empty);
		if (ItemKind.c != Item.Entries)
		{
			if (HasProgressBar)
			{
				ProgressBarControl.Visible = false;
			}
			return;
		}
		if (num > 0.001f)
		{
			ProgressBarControl.Style = ProgressBarStyle.Continuous;
			ProgressBarControl.Value = ((num > 100f) ? 100 : (int)num);
		}
		else
		{
			ProgressBarControl.Style = ProgressBarStyle.Marquee;
		}
		ProgressBarControl.Visible = true;
		UpdateProgressBarBounds();
	}

	public void UpdateStatusText()
	{
		bool flag = SubItems[4].Text != Item.StatusText;
		// Work is skipped only when the status column already equals StatusText and Entries is not
		// ItemKind.f.
		if (!flag && ItemKind.f != Item.Entries)
		{
			return;
		}
		if (flag)
		{
			SubItems[4].Text = Item.StatusText;
		}
		string text = string.Empty;
		if (!string.IsNullOrEmpty(Item.ErrorCode))
		{
			text += string.Format(StringResources.GetString(53653), Item.ErrorCode);
		}
		if (!string.IsNullOrEmpty(Item.ErrorText))
		{
			text += string.Format(StringResources.GetString(53662), Item.ErrorText);
		}
		if (!string.IsNullOrEmpty(text))
		{
			SubItems[4].Text += text;
		}
		UpdateImageIndex();
	}

	private void UpdateProgressBarBounds()
	{
		try
		{
			if (!HasProgressBar)
			{
				return;
			}
			Rectangle bounds = SubItems[3].Bounds;
			ProgressBar progressBar = ProgressBarControl;
			if (progressBar.Top != bounds.Top)
			{
				progressBar.Top = bounds.Top;
			}
			if (progressBar.Left != bounds.Left)
			{
				progressBar.Left = bounds.Left;
			}
			if (progressBar.Width != bounds.Width)
			{
				progressBar.Width = bounds.Width;
			}
			if (progressBar.Height != bounds.Height)
			{
				progressBar.Height = bounds.Height;
			}
		}
		catch
		{
		}
	}

	public override void Remove()
	{
		if (HasProgressBar)
		{
			// Done before base.Remove, while ListView still refers to the owning list.
			ListView.Controls.Remove(ProgressBarControl);
			ProgressBarControl.Dispose();
			ProgressBarControl = null;
		}
		base.Remove();
	}
}
