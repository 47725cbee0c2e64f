/*
 * A base window that remembers its size, position, maximized state, list and grid column widths
 * and splitter distances between runs, and lets Escape and F1 press named buttons or menu items.
 * The public constructor wires the events: Shown restores column and splitter widths and attaches
 * key handlers, FormClosing saves everything, and HandleCreated builds a LayoutController. Saved
 * values sit in one node per form, found by the form's Name under AppSettings.gd_.z.
 * RestoreSizeAndPosition is not called here, so derived forms must call it themselves to reapply
 * the saved bounds.
 */
using System;
using System.Windows.Forms;

public class SettingsForm : System.Windows.Forms.Form
{
	private LayoutController layoutController;
	public SettingsForm(System.Drawing.Size size) 
	{
	    this.Icon = glacier_ui.Properties.Resources.az;

	    // An empty size falls back to a minimum of 800 by 600, and any other size becomes the
	    // minimum as given.
	    if (size.IsEmpty)
	        this.MinimumSize = new System.Drawing.Size(800, 600);
	    else
	        this.MinimumSize = size;
        this.Shown += new System.EventHandler(HandleForm_Load);

        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(HandleForm_Closing);
        this.HandleCreated += new EventHandler(this.initCommon);
	}
	/// <summary>
	/// This constructor wires no events, so a form built through it neither restores nor saves its
	/// layout and gets no key handling.
	/// </summary>
	protected SettingsForm()
	{
	}

	public void ActivateExistingForm()
	{
		// Forms are matched by exact runtime type, so the first open form of the same class is
		// focused instead of showing this one.
		foreach (Form f in Application.OpenForms) if (f.GetType() == this.GetType()) {f.Focus(); return;}
		((Form)this).Show();
	}
	/// <summary>
	/// The walk is depth-first over every nested control, so a key pressed in any child reaches
	/// Form_KeyDown.
	/// </summary>
	protected void AttachKeyHandlers(System.Windows.Forms.Control ctl)
	{
		foreach(System.Windows.Forms.Control child in ctl.Controls)
		{
			child.KeyDown +=new System.Windows.Forms.KeyEventHandler(Form_KeyDown);
			if(child.HasChildren==true)
				AttachKeyHandlers(child);
		}
		this.KeyDown += new System.Windows.Forms.KeyEventHandler(Form_KeyDown);
	}
	
	private void Form_KeyDown(object sender, KeyEventArgs e)
	{
		    if (e.KeyCode == Keys.Escape)
		    {
		    	bool MenuItemHaveFound=false;
		    	// The |= operator does not short-circuit, so all four names are tried and each
		    	// matching control is clicked.
		    	MenuItemHaveFound|=StringToFormButtonOrTSMenuItemClick(this,StringTable2.a(21826));
		    	MenuItemHaveFound|=StringToFormButtonOrTSMenuItemClick(this,StringTable2.a(21846));
		    	MenuItemHaveFound|=StringToFormButtonOrTSMenuItemClick(this,StringTable2.a(21879));
		    	MenuItemHaveFound|=StringToFormButtonOrTSMenuItemClick(this,StringTable2.a(21884));
		    	// Escape closes the form with Cancel only when none of the four named controls
		    	// exists and the form is not a MainForm.
		    	if (!MenuItemHaveFound && !(this is MainForm))
		    	{
		    		this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    		Close();
		    	}
		    }
		    else if (Keys.F1 == e.KeyCode)
		    {
                this.StringToFormButtonOrTSMenuItemClick(this,StringTable2.a(21856));
		    	this.StringToFormButtonOrTSMenuItemClick(this,StringTable2.a(21918));
    		}
	}
	/// <summary>
	/// имитация нажатия программной кнопки
	/// </summary>	
	private bool StringToFormButtonOrTSMenuItemClick(Control ctl, string str)
	{
		// The search is depth-first and stops at the first hit. A control whose name matches but
		// which is neither a Button nor an ActionHost is not clicked, and the search goes on into
		// its children.
		foreach (Control c in ctl.Controls)
		{
			if (str==c.Name)
			{
				System.Windows.Forms.Button bt=c as System.Windows.Forms.Button;
				if (bt!=null)
				{
					bt.PerformClick();
					return true;
				}
				if (c is ActionHost)
				{
					((ActionHost)c).a();
					return true;
				}
			}
			if (c.HasChildren && StringToFormButtonOrTSMenuItemClick(c,str))
			{
				return true;
			}
			if ((c is System.Windows.Forms.ToolStrip))
			{
				// Only the strip's top-level Items are compared by name, and their drop-down
				// sub-items are not searched.
				foreach (System.Windows.Forms.ToolStripItem item in ((System.Windows.Forms.ToolStrip)c).Items)
				{
					if (str==item.Name)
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
	    // Manual start position is needed, or the Left and Top set below would be ignored when the
	    // form is shown.
	    if (this.StartPosition != System.Windows.Forms.FormStartPosition.Manual) 
		    this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;

	    System.Drawing.Rectangle virtual_screen = System.Windows.Forms.SystemInformation.VirtualScreen;
	    // For example, a 1920 by 1080 primary monitor and an 800 by 600 form give a centre point
	    // of (560, 240).
	    System.Drawing.Point centered = new System.Drawing.Point(
	                                        System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width / 2 - this.Width / 2, 
	                                        System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height / 2 - this.Height / 2);

	    // try to get saved position
	    SettingNode pos = AppSettings.gd_.z.FindChild(this.Name);
	    // A setting that is missing keeps the form's current size or the centred position.
	    int w = this.Width, h = this.Height, l = centered.X, t = centered.Y;
	    bool max = false;
	    
	    if (pos != null)
	    {
	        SettingNode setting = pos.FindChild(StringTable2.a(21902));
	        if (setting != null) w = setting.IntValue;

	        setting = pos.FindChild(StringTable2.a(21892));
	        if (setting != null) h = setting.IntValue;

	        setting = pos.FindChild(StringTable2.a(21947));
	        if (setting != null) l = setting.IntValue;

	        setting = pos.FindChild(StringTable2.a(21936));
	        if (setting != null) t = setting.IntValue;

	        setting = pos.FindChild(StringTable2.a(21940));
	        if (setting != null) max = setting.BoolValue;
        }

	    // A saved size below the minimum or wider than the virtual screen is ignored. A saved Left
	    // of 5000 on a screen whose right edge is 1920 falls back to 560.
	    if (w >= this.MinimumSize.Width && w <= virtual_screen.Width) this.Width = w;
	    if (h >= this.MinimumSize.Height && h <= virtual_screen.Height) this.Height = h;
	    if (l >= virtual_screen.Left && l < virtual_screen.Right) this.Left = l;
	    else this.Left = centered.X;

	    // Top may sit up to 4 pixels above the virtual screen before the centred value is used
	    // instead.
	    if (t >= virtual_screen.Top - 4 && t < virtual_screen.Bottom) this.Top = t;
	    else this.Top = centered.Y;
	    
	    this.WindowState = (max?System.Windows.Forms.FormWindowState.Maximized:System.Windows.Forms.FormWindowState.Normal);
		TryToCorrectFormWidth();
	}
	public virtual void TryToCorrectFormWidth()
	{
		int LowestLeft=0;
		foreach (System.Windows.Forms.Control ctrl in this.Controls)
		{
			if (ctrl is System.Windows.Forms.Label) 
			{
				// For example, a label at Left 20 and Width 800 with a 3D border width of 2 needs
				// 20 + 800 + 4 + 15 = 839, so a form 800 wide grows to 839. Only direct children
				// of the form are checked.
				int LabelMaxWidth = ctrl.Left + ctrl.Width + System.Windows.Forms.SystemInformation.Border3DSize.Width * 2 + 15;
				{ if (this.Width < LabelMaxWidth) this.Width = LabelMaxWidth; }
				LowestLeft = ctrl.Left;
				if (!(ctrl is System.Windows.Forms.LinkLabel) && ctrl.Left > LowestLeft) ctrl.Left = LowestLeft; 
			}
		}
	}
	public void ApplyLayout(System.Windows.Forms.Control.ControlCollection ctrls)
	{
	    //Для каждого контрола в ctrls, если контрол является ListView, то - загружаем ширину всех колонок в этой ListView
		//если контрол является контейнером, вызываем себя рекурсивно для контейнера
		if (ctrls==null || ctrls.Count==0)
		{
			return;
		}
	    // Column and splitter widths are read by their own names from the same flat node that
	    // holds the position keys.
	    SettingNode pos = AppSettings.gd_.z.FindChild(this.Name);
		if (pos==null)
		{
			return;
		}

		foreach(System.Windows.Forms.Control ctrl in ctrls)
		{
			if (ctrl is System.Windows.Forms.ListView)
			{
		        foreach (System.Windows.Forms.ColumnHeader ch in ((System.Windows.Forms.ListView)ctrl).Columns)
		        {
		            if (!string.IsNullOrEmpty(ch.Name))
		            {
		                SettingNode w = pos.FindChild(ch.Name);
		                if (w != null) ch.Width = w.IntValue;
		            }
		        }
        	}
        
		    if (ctrl is System.Windows.Forms.DataGridView)
		    {
		        // Every column is read as DataGridViewColumn, so a grid holding any
		        // column type is handled here.
		        foreach (System.Windows.Forms.DataGridViewColumn ch in ((System.Windows.Forms.DataGridView)ctrl).Columns)
		        {
		            if (!string.IsNullOrEmpty(ch.Name))
		            {
		                SettingNode w = pos.FindChild(ch.Name);
		                if (w != null) ch.Width = w.IntValue;
		            }
		        }
		    }
		    if ((ctrl is System.Windows.Forms.SplitContainer) && !string.IsNullOrEmpty(ctrl.Name))
			{
				System.Windows.Forms.SplitContainer ctrl2=ctrl as System.Windows.Forms.SplitContainer;
				// An exception from setting the distance is logged, and the other controls are
				// still restored.
				try
				{
		            SettingNode w = pos.FindChild(ctrl.Name);
		            if (w != null) ctrl2.SplitterDistance = w.IntValue;
		        }
		        catch(System.InvalidOperationException e) { Diagnostics2.ErrorLogger.j(e.ToString()); }
		    }
		    
		    // The recursion runs for every control, so lists, grids and splitters nested at any
		    // depth are restored.
		    ApplyLayout(ctrl.Controls);
        }
	}
	public void SaveLayout()
	{
	    SettingNode pos = new SettingNode(this.Name, (string)null);

	    // save current position, size and maximized state
	    pos.AddChild(new SettingNode(StringTable2.a(21936), this.Top));
	    // Left is kept unless the form is minimized. Width and height are kept only in the normal
	    // state, so closing while maximized leaves the normal-size values unsaved.
	    if( System.Windows.Forms.FormWindowState.Minimized!= this.WindowState ) pos.AddChild(new SettingNode(StringTable2.a(21947), this.Left));
	    if( System.Windows.Forms.FormWindowState.Maximized!= this.WindowState && System.Windows.Forms.FormWindowState.Minimized!= this.WindowState) 
	    {
	    	pos.AddChild(new SettingNode(StringTable2.a(21902), this.Width));
	        pos.AddChild(new SettingNode(StringTable2.a(21892), this.Height));
        }
	    pos.AddChild(new SettingNode(StringTable2.a(21940), System.Windows.Forms.FormWindowState.Maximized == this.WindowState));
        
		// A failure while collecting column and splitter widths is logged, and the position node
		// is still stored.
		try{
	    	CollectLayout(pos, this.Controls);
		}catch(Exception ee) { Diagnostics2.ErrorLogger.k(ee.ToString()); }
	    
		AppSettings.gd_.z.AddChild(pos);
	}
	public void CollectLayout(SettingNode pos, System.Windows.Forms.Control.ControlCollection ctrls)
	{
		if (ctrls==null || ctrls.Count==0)
		{
			return;
		}
		foreach(System.Windows.Forms.Control ctrl in ctrls)
		{			
			if (ctrl is System.Windows.Forms.ListView)
			{
		        foreach (System.Windows.Forms.ColumnHeader ch in ((System.Windows.Forms.ListView)ctrl).Columns)
		        {
		            // Only named columns are saved, because ApplyLayout finds them again by name.
		            if (!string.IsNullOrEmpty(ch.Name)) pos.AddChild(new SettingNode(ch.Name, ch.Width));
		        }
        	}
        
		    if (ctrl is System.Windows.Forms.DataGridView)
		    {
		        foreach (System.Windows.Forms.DataGridViewColumn ch in ((System.Windows.Forms.DataGridView)ctrl).Columns)
		        {
		            if (!string.IsNullOrEmpty(ch.Name)) pos.AddChild(new SettingNode(ch.Name, ch.Width));
		        }
		    }
		    if ((ctrl is System.Windows.Forms.SplitContainer) && !string.IsNullOrEmpty(ctrl.Name))
			{
				System.Windows.Forms.SplitContainer ctrl2=ctrl as System.Windows.Forms.SplitContainer;
		        pos.AddChild(new SettingNode(ctrl.Name, ctrl2.SplitterDistance));
		    }
		    
			CollectLayout(pos, ctrl.Controls);
		}
	}
    public static System.Windows.Forms.ListViewItem FindListViewItem(string text, System.Windows.Forms.ListView listView1, int startIndex)
    {
        System.Windows.Forms.ListViewItem mAlign = null;
        do
        {
            // FindItemWithText matches on a leading part of the text, so the loop keeps searching
            // until an item's Text equals text exactly. For "ab" with items "abc" and "ab", index
            // 0 matches first, the search resumes at 1, and "ab" is returned.
            mAlign = (startIndex == 0) ? listView1.FindItemWithText(text) : listView1.FindItemWithText(text, false, startIndex);
            if (mAlign == null) return null;
            if (mAlign.Text == text) return mAlign;
            startIndex = mAlign.Index + 1;
            // Once the next start index passes the last item, null is returned without another
            // search.
            if (startIndex >= listView1.Items.Count) return null;
        } while (mAlign != null);

        return null;
    }
	private void HandleForm_Load(object sender, System.EventArgs e)
	{
		// Column and splitter widths are applied once the form is shown, when its child controls
		// exist.
		this.ApplyLayout(this.Controls);
		this.AttachKeyHandlers(this);
	}
    private void HandleForm_Closing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
        this.SaveLayout();
    }
	private void initCommon(object sender, System.EventArgs e)
	{
		layoutController=new LayoutController(this);
	}
}
