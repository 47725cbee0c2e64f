/*
 * Builds a top-docked tool strip that shows a path either as a row of clickable segment buttons or
 * as an editable text box, plus fixed copy, filter and mode-toggle buttons. The fixed items are
 * always the first entries in Items, and every item after them counts as path content, so clearing
 * and refitting only ever touch that tail. Segment clicks and Enter in the text box report a path
 * through PathSelected, and an accepted filter dialog reports through FilterSelected. viewMode
 * records which view is active: 0 for the text box, 1 for buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using glacier_ui.Properties;

public class ViewerPanel : ToolStrip
{
	public delegate void PathHandler(string _path);
	public delegate void FilterHandler(string _filter);

	public PathHandler PathSelected;
	public FilterHandler FilterSelected;

	private InputDialog2 FilterDialog
	{
		get
		{
			if (filterDialog == null)
			{
				filterDialog = new InputDialog2();
			}
			return filterDialog;
		}
	}
	private InputDialog2 filterDialog;
	/// <summary>
	/// The list is built on first access and then reused, so every later call returns the same four
	/// item instances in a new array. PathButtons relies on this count staying stable.
	/// </summary>
	private ToolStripItem[] FixedItems
	{
		get
		{
			// if the fixed buttons are not initialized, initialize them
			if (fixedItems == null)
			{
				fixedItems = new List<ToolStripItem>();

				// add path label
				fixedItems.Add(new ToolStripLabel(StringTable2.a(15093)));

				// add copy path button
				{
					var copyButton = new ToolStripButton();
					copyButton.Alignment = ToolStripItemAlignment.Right;
					copyButton.Margin = new Padding(2, 0, 2, 2);
					copyButton.Image = Resources.ImageAa;
					copyButton.ToolTipText = StringTable2.a(15083);
					copyButton.Click += OnCopyClick;
					fixedItems.Add(copyButton);
				}

				// add filter button
				{
					var filterButton = new ToolStripButton();
					filterButton.Alignment = ToolStripItemAlignment.Right;
					filterButton.Margin = new Padding(2, 0, 2, 2);
					filterButton.Image = Resources.ImageBd;
					filterButton.ToolTipText = StringTable2.a(15115);
					// The checked state changes only when the dialog returns OK. It then shows
					// whether a non-empty filter is active.
					filterButton.Click += delegate (object s, EventArgs ev)
					{
						DialogResult r = FilterDialog.ShowDialog();
						if (r == DialogResult.OK)
						{
							if (FilterSelected != null)
							{
								FilterSelected(FilterDialog.InputText);
							}
							// set check box
							filterButton.Checked = !string.IsNullOrEmpty(FilterDialog.InputText);
						}
					};
					fixedItems.Add(filterButton);
				}

				// add button that toggles between path buttons and path box
				{
					var toggleButton = new ToolStripButton();
					toggleButton.Alignment = ToolStripItemAlignment.Right;
					toggleButton.Margin = new Padding(2, 0, 2, 2);
					toggleButton.Image = Resources.ImageAs;
					toggleButton.ToolTipText = StringTable2.a(15151);
					toggleButton.Checked = AppSettings.Instance.ShowHidden.gc_;
					// Checked is flipped by hand here and saved to AppSettings, so the chosen view
					// is restored the next time a panel is constructed.
					toggleButton.Click += delegate (object s, EventArgs ev)
					{
						ToolStripButton tsb = toggleButton;
						tsb.Checked = !tsb.Checked;
						AppSettings.Instance.ShowHidden.gc_ = toggleButton.Checked;
						if (toggleButton.Checked)
						{
							// when checked, the path is edited in a text box
							ShowPathBox();
						}
						else
						{
							// when not checked, the path is shown as buttons
							ShowPathButtons();
						}
					};
					fixedItems.Add(toggleButton);
				}
			}

			return fixedItems.ToArray();
		}
	}
	private List<ToolStripItem> fixedItems;
	/// <summary>
	/// Everything after the fixed items is treated as path content. In text box mode this includes
	/// the path box itself.
	/// </summary>
	private ToolStripItem[] PathButtons
	{
		get
		{
			// items added after the fixed ones
			var items = new List<ToolStripItem>();
			int cnt = FixedItems.Length;
			for (; cnt < Items.Count; )
			{
				items.Add(Items[cnt]);
				cnt++;
			}
			return items.ToArray();
		}
	}

	private AutoSizeTextBox PathBox
	{
		get
		{
			if (pathBox == null)
			{
				pathBox = new AutoSizeTextBox();
				pathBox.Margin = new Padding(0, 0, 3, 3);
				pathBox.KeyPress += OnPathBoxKeyPress;
			}
			return pathBox;
		}
	}
	private AutoSizeTextBox pathBox;
	private int viewMode = 1;
	
	public ViewerPanel()
	{
		TabStop = true;

		this.Dock = DockStyle.Top;
		this.Items.AddRange(FixedItems);

		// This is a disabled placeholder root button. It stays until the first SetSelectedPath
		// call in button mode replaces it.
		this.AddPathButton(StringTable2.a(22957), string.Empty).Enabled = false;

		this.Padding = new Padding(0, 1, 0, 1);

		GripStyle = ToolStripGripStyle.Hidden;
		
		// restore the path box mode
		if (AppSettings.Instance.ShowHidden.gc_)
		{
			this.ShowPathBox();
		}
	}

	/// <summary>
	/// In text box mode only the text changes. Otherwise the buttons are rebuilt from scratch with
	/// a root button, whose tag is empty, followed by one button per segment.
	/// </summary>
	public void SetSelectedPath(string path)
	{
		if (viewMode == 0)
		{
			PathBox.Text = path;
			PathBox.MoveCaretToEnd();
			return;
		}

		this.ClearPathButtons();

		ToolStripButton item = this.AddPathButton(StringTable2.a(22957), string.Empty);

		if (string.IsNullOrEmpty(path))
		{
			item.Checked = true;
			return;
		}

		// The split uses the first character of the root string as the separator. For a path
		// "aSbS" with separator S, this gives buttons "aS" (tag "aS") and "bS" (tag "aSbS"), and
		// the last one is checked.
		string[] parts = path.Split(new char[] { StringTable2.a(22957)[0] }, StringSplitOptions.RemoveEmptyEntries);

		string i = null;
		foreach (string part in parts)
		{
			// path up to and including this part
			i += part + StringTable2.a(22957);

			item = this.AddPathButton(part + StringTable2.a(22957), i);
		}

		if (item != null)
		{
			item.Checked = true;
		}
		
		this.FitItem(item);
	}

	private void ClearPathButtons()
	{
		foreach (ToolStripItem b in PathButtons)
		{
			Items.Remove(b);
		}
	}

	/// <summary>
	/// This only acts when tsi has been pushed into the overflow area.
	/// </summary>
	private void FitItem(ToolStripItem tsi)
	{
		if (tsi == null || ToolStripItemPlacement.Overflow != tsi.Placement)
		{
			return;
		}

		// Widest buttons come first. The list includes tsi itself, so tsi can shrink too.
		var orderedItems = new List<ToolStripItem>(PathButtons);
		orderedItems.Sort(delegate (ToolStripItem a, ToolStripItem b)
		{
			return b.Width.CompareTo(a.Width);
		});

		// give the new button its initial width
		tsi.Width = TextRenderer.MeasureText(tsi.Text, tsi.Font).Width;

		// shrink the path buttons, widest first, until the new one fits or none can shrink
		bool shrunk = true;
		// Each pass cuts every positive width by 10% plus 1, for example 50 becomes 44 and 1
		// becomes 0. Looping stops once tsi is visible or no width changes on a pass.
		while (shrunk && ToolStripItemPlacement.Overflow == tsi.Placement)
		{
			shrunk = false;
			foreach (var item in orderedItems)
			{
				item.AutoSize = false;
				item.TextAlign = ContentAlignment.MiddleLeft;
				if (item.Width <= 0)
				{
					continue;
				}
				int before = item.Width;
				item.Width -= (int)(item.Width * 0.1f) + 1;
				if (item.Width < before)
				{
					shrunk = true;
				}

				if (ToolStripItemPlacement.Overflow != tsi.Placement)
				{
					break;
				}
			}
		}
	}

	private ToolStripButton AddPathButton(string a, string @in)
	{
		var tsi = new ToolStripButton();
		tsi.Text = a;
		tsi.ToolTipText = StringTable2.a(15169) + @in;
		// Tag holds the cumulative path up to and including this segment. The click handler passes
		// it to PathSelected.
		tsi.Tag = @in;
		tsi.Padding = new Padding(0, 2, 0, 2);
		tsi.Click += delegate (object s, EventArgs ev)
		{
			if (PathSelected != null)
			{
				PathSelected.Invoke((s as ToolStripItem).Tag as string);
			}
		};
		int cnt = Items.Add(tsi);
		return tsi;
	}
	/// <summary>
	/// Shows the path in an editable text box.
	/// </summary>
	private void ShowPathBox()
	{
		viewMode = 0;
		// The clear also removes any segment buttons, so the box ends up as the only item after
		// the fixed ones.
		this.ClearPathButtons();
		Items.Add(PathBox);
		this.PathBox.Text = FileWriter.LastPath;
		this.PathBox.MoveCaretToEnd();
	}
	/// <summary>
	/// Shows the path as buttons.
	/// </summary>
	private void ShowPathButtons()
	{
		viewMode = 1;
		// This removes the path box before SetSelectedPath rebuilds the segment buttons.
		this.ClearPathButtons();
		this.SetSelectedPath(FileWriter.LastPath);
	}
	private static void OnCopyClick(object a, EventArgs @in)
	{
		if (string.IsNullOrEmpty(FileWriter.LastPath))
		{
			// When no path is recorded, the root string is copied instead.
			ClipboardHelper.CopyText(StringTable2.a(22957));
		}
		else
		{
			ClipboardHelper.CopyText(FileWriter.LastPath);
		}
	}
	private void OnPathBoxKeyPress(object a, KeyPressEventArgs @in)
	{
		char _c = @in.KeyChar;

		// press enter
		if ((int)_c == 13)
		{
			if (PathSelected != null)
			{
				PathSelected.Invoke(FileWriter.EnsureTrailingBackslash(pathBox.Text));
			}
		}
	}
}
