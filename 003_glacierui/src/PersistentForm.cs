/*
 * Gives every derived window a remembered size, position, maximized state, column widths and
 * splitter positions, plus keyboard shortcuts that click named controls. The public constructor
 * wires three events: on Shown the stored layout is applied and key handlers are hooked, on
 * FormClosing the current layout is saved, and on handle creation a shortcut registry is built.
 * Saved data lives in one settings element keyed by the form's Name, so each form type needs a
 * stable, distinct Name. RestoreSizeAndPosition is not called here and must be invoked by derived
 * forms.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using glacier_ui.Properties;

public class PersistentForm : Form
{
	private ShortcutRegistry _shortcutRegistry = null;

	/// <summary>
	/// An empty size (both dimensions zero) falls back to an 800x600 minimum.
	/// </summary>
	public PersistentForm(Size frmSize)
	{
        Icon = Resources.Icon1;

		if (!frmSize.IsEmpty)
		{
			this.MinimumSize = frmSize;
		}
		else
		{
			this.MinimumSize = new Size(800,600);
		}

		this.Shown += BasicForm_Shown;
		this.FormClosing += BasicForm_FormClosing;
		this.HandleCreated += BasicForm_HandleCreation;
	}

	/// <summary>
	/// Sets no minimum size and wires no events, so forms built through this constructor neither
	/// restore nor save layout nor get key handling.
	/// </summary>
	protected PersistentForm()
	{
	}

	/// <summary>
	/// Matching is by exact runtime type, so a subclass window does not count. If a match is found,
	/// that window is focused and this instance is never shown.
	/// </summary>
	public void ShowExisting()
	{
        foreach (Form openForm in Application.OpenForms)
        {
			if (openForm.GetType() == GetType())
            {
                openForm.Focus();
                return;
            }
        }
		this.Show();
	}

	/// <summary>
	/// Walks the whole control tree depth-first so a key press in any nested control reaches the
	/// handler, not only presses on the form itself.
	/// </summary>
	protected void HookKeyDown(Control inControl)
	{
		foreach(Control control in inControl.Controls)
		{
			control.KeyDown += new KeyEventHandler(KeyUp);

			if (control.HasChildren == true)
			{
				HookKeyDown(control);
			}
		}

		this.KeyDown += new KeyEventHandler(KeyUp);
	}

	/// <summary>
	/// Clicks controls chosen by name from the string table. Escape tries four names with a
	/// non-short-circuit OR, so every present match is clicked; only when none exists does a
	/// non-main form close with Cancel.
	/// </summary>
	private void KeyUp(object sender, KeyEventArgs e)
	{
		bool send = false;

		switch (e.KeyCode)
		{
			case Keys.Escape:
				send |= RecursiveControlSelector(this, StringTable.Get(12569));
				send |= RecursiveControlSelector(this, StringTable.Get(12567));
				send |= RecursiveControlSelector(this, StringTable.Get(12600));
				send |= RecursiveControlSelector(this, StringTable.Get(12547));

				if (send == true) return;

                if (!(this is MainForm))
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
				break;

			case Keys.F1:
				// F1 tries two names and ignores whether either was found.
				RecursiveControlSelector(this, StringTable.Get(12599));
				RecursiveControlSelector(this, StringTable.Get(12577));

				break;
		}
	}

	/// <summary>
	/// Depth-first search that stops at the first hit. A control with the right name that is
	/// neither a Button nor a HoverLinkLabel is not clicked, and the search goes on into its
	/// children. ToolStrip items are checked only at the strip's top level, after the strip's child
	/// controls.
	/// </summary>
	private bool RecursiveControlSelector(Control inControl, string name)
	{
        foreach (Control control in inControl.Controls)
        {
            if (name == control.Name)
            {
                if (control is Button)
                {
                    ((Button)control).PerformClick();
                    return true;
                }
                else if (control is HoverLinkLabel)
                {
                    ((HoverLinkLabel)control).RaiseClick();
                    return true;
                }
            }

            if (control.HasChildren)
            {
                if (RecursiveControlSelector(control, name))
                    return true;
            }

            if (control is ToolStrip)
            {
                foreach (ToolStripItem item in ((ToolStrip)control).Items)
                {
                    if (name == item.Name)
                    {
                        item.PerformClick();
                        return true;
                    }
                }
            }
        }
		return false;
	}

	public virtual void RestoreSizeAndPosition()
	{
		bool isMax = false;

		if (this.StartPosition != FormStartPosition.Manual)
		{
			this.StartPosition = FormStartPosition.Manual;
		}

		Rectangle virtualScreen = SystemInformation.VirtualScreen;

		// Default is centered on the primary monitor, computed from the current size: a 1920x1080
		// screen and an 800x600 form give (560, 240).
		Point location = new Point((SystemInformation.PrimaryMonitorSize.Width / 2) - (this.Width / 2), (SystemInformation.PrimaryMonitorSize.Height / 2) - (this.Height/2));
		int width = this.Width, height = this.Height, top = location.Y, left = location.X;

		ChannelEvents cElem = AppSettings2.AppContext.SettingsStore.Get(this.Name);
		if (cElem != null)
		{
			if (cElem.Get(StringTable.Get(12753)) != null)
				width = cElem.Get(StringTable.Get(12753)).int_Value;

			if (cElem.Get(StringTable.Get(12747)) != null)
				height = cElem.Get(StringTable.Get(12747)).int_Value;

			if (cElem.Get(StringTable.Get(12748)) != null)
				left = cElem.Get(StringTable.Get(12748)).int_Value;

			if (cElem.Get(StringTable.Get(12743)) != null)
				top = cElem.Get(StringTable.Get(12743)).int_Value;

			if (cElem.Get(StringTable.Get(12795)) != null)
				isMax = cElem.Get(StringTable.Get(12795)).bool_Value;
		}

		// A stored width is used only if it fits between the minimum and the virtual screen width;
		// otherwise the current width stays.
		if (width >= this.MinimumSize.Width && width <= virtualScreen.Width)
		{
			this.Width = width;
		}

		if (height >= this.MinimumSize.Height && height <= virtualScreen.Height)
		{
			this.Height = height;
		}

		if (left >= virtualScreen.Left && left < virtualScreen.Right)
		{
			this.Left = left;
		}
		else
		{
			this.Left = location.X;
		}

		// Allows the top edge up to 4 pixels above the virtual screen; an off-screen value falls
		// back to the centered default.
		if (top >= virtualScreen.Top - 4 && top < virtualScreen.Bottom)
		{
			this.Top = top;
		}
		else
		{
			this.Top = location.Y;
		}

		this.WindowState = (isMax == true ? FormWindowState.Maximized : FormWindowState.Normal);

		// Runs after the maximized state is set, so it can still widen the form.
		TryToCorrectFormWidth();
	}

    /// <summary>
    /// Widens the form so each direct Label child fits: a label at Left 20 and Width 700 with a
    /// 2-pixel 3D border needs 20 + 700 + 4 + 15 = 739. Nested labels are not considered, and the
    /// form never shrinks.
    /// </summary>
    public virtual void TryToCorrectFormWidth()
    {
		int minLeft = 0;

		foreach (Control control in this.Controls)
		{
			if (!(control is Label))
				continue;

			int newWidth = control.Left + control.Width + (SystemInformation.Border3DSize.Width * 2) + 15; // TextBoxPadding

			minLeft = control.Left;

			if (this.Width < newWidth)
			{
				this.Width = newWidth;
			}

			if (control is LinkLabel && control.Left > minLeft)
			{
				control.Left = minLeft;
			}
		}
    }

    /// <summary>
    /// Reads entries of the form's settings element by column or control name. Unnamed columns and
    /// splitters are skipped, and names must stay unique across the form because all entries share
    /// one flat element.
    /// </summary>
    public void ApplyControlLayout(Control.ControlCollection controlList)
    {
		if (controlList == null || controlList.Count == 0)
			return;

		ChannelEvents cForm = AppSettings2.AppContext.SettingsStore.Get(this.Name);
		if (cForm == null)
			return;

        foreach (Control control in controlList)
        {
            if (control is ListView)
            {
                foreach (ColumnHeader header in (control as ListView).Columns)
                {
					if (!string.IsNullOrEmpty(header.Name))
					{
                        ChannelEvents cWidth = cForm.Get(header.Name);
                        if (cWidth != null)
                        {
                            header.Width = cWidth.int_Value;
                        }
					}
                }
            }

            if (control is DataGridView)
            {
                foreach (DataGridViewColumn column in (control as DataGridView).Columns)
                {
					if (!string.IsNullOrEmpty(column.Name))
					{
                        ChannelEvents cWidth = cForm.Get(column.Name);
                        if (cWidth != null)
                        {
                            column.Width = cWidth.int_Value;
                        }
					}
                }
            }

            if (control is SplitContainer)
            {
				if (!string.IsNullOrEmpty(control.Name))
				{
					SplitContainer splitContainer = control as SplitContainer;
					try
					{
						ChannelEvents cDistance = cForm.Get(control.Name);
						if (cDistance != null)
						{
							// Setting a splitter distance outside the allowed range throws; it is
							// logged so the other controls still get their layout.
							splitContainer.SplitterDistance = cDistance.int_Value;
						}
					}
					catch (InvalidOperationException ex)
					{
						Log.ErrorLog.Error(ex.ToString());
					}
				}
            }

            ApplyControlLayout(control.Controls);
        }
    }

	/// <summary>
	/// A minimized form stores no position or size, and a maximized one stores position but not
	/// size, so only meaningful bounds are written. The maximized flag is always written.
	/// </summary>
	public void SaveSettings()
	{
		ChannelEvents element = new ChannelEvents(this.Name, (string)null);

		if (WindowState != FormWindowState.Minimized)
		{
			element.Add(new ChannelEvents(StringTable.Get(12743), this.Top));
			element.Add(new ChannelEvents(StringTable.Get(12748), this.Left));

			if (WindowState != FormWindowState.Maximized)
			{
				element.Add(new ChannelEvents(StringTable.Get(12753), this.Width));
				element.Add(new ChannelEvents(StringTable.Get(12747), this.Height));
			}
		}

		element.Add(new ChannelEvents(StringTable.Get(12795), WindowState == FormWindowState.Maximized));

		try
		{
			// A failure while collecting column and splitter data is logged, and the window data
			// gathered so far is still saved.
			CollectControlLayout(element, this.Controls);
		}
		catch (Exception e)
		{
			Log.ErrorLog.Fatal(e.ToString());
		}

		AppSettings2.AppContext.SettingsStore.Save(element);
	}

	/// <summary>
	/// Configuration, aber nur für eine Liste von Controls.
	/// </summary>
	public void CollectControlLayout(ChannelEvents eElement, Control.ControlCollection controlList)
	{
		if (controlList == null || controlList.Count == 0)
			return;

		foreach (Control control in controlList)
		{
			if (control is ListView)
			{
				foreach (ColumnHeader header in (control as ListView).Columns)
				{
					if(!string.IsNullOrEmpty(header.Name))
						eElement.Add(new ChannelEvents(header.Name, header.Width));
				}
			}

			if (control is DataGridView)
			{
				foreach (DataGridViewColumn column in (control as DataGridView).Columns)
				{
                    if (!string.IsNullOrEmpty(column.Name))
                        eElement.Add(new ChannelEvents(column.Name, column.Width));
				}
			}

			if (control is SplitContainer)
			{
				if (!string.IsNullOrEmpty(control.Name))
					eElement.Add(new ChannelEvents(control.Name, (control as SplitContainer).SplitterDistance));
			}

			CollectControlLayout(eElement, control.Controls);
		}
	}

    /// <summary>
    /// Returns the first item at or after firstIndex whose Text equals searchString exactly,
    /// case-sensitively. FindItemWithText can also return prefix matches, so each non-exact hit
    /// restarts the search just past it. Example: searching "Ab" over "Abc" then "Ab" first finds
    /// index 0, then resumes at 1 and returns "Ab".
    /// </summary>
    public static ListViewItem FindListItem(string searchString, ListView eLV, int firstIndex)
    {
        ListViewItem foundItem = null;
        bool found = true;

        while (foundItem == null && found)
        {
            switch (firstIndex)
            {
                case 0:
                    foundItem = eLV.FindItemWithText(searchString);
                    break;

                default:
                    foundItem = eLV.FindItemWithText(searchString, false, firstIndex);
                    break;
            }

            if (foundItem == null)
                return null;

            if (foundItem.Text == searchString)
            {
                return foundItem;
            }
            else
            {
                firstIndex = foundItem.Index + 1;

                if (firstIndex >= eLV.Items.Count)
                    return null;

                foundItem = null;
            }
        }

        return null;
    }

	private void BasicForm_Shown(object sender, EventArgs e)
	{
		// Layout is applied on Shown rather than in the constructor, when the derived form's
		// controls and columns exist.
		ApplyControlLayout(this.Controls);

		HookKeyDown(this);
	}

    void BasicForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		this.SaveSettings();
	}

	private void BasicForm_HandleCreation(object sender, EventArgs e)
	{
        _shortcutRegistry = new ShortcutRegistry(this);
    }
}
