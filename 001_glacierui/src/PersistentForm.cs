/*
 * Gives forms a shared window layout and keyboard behaviour. RestoreSizeAndPosition and
 * RestoreColumnWidths read values stored under the form's Name in AppConfig.DefaultEntry, and
 * SaveSizeAndPosition with CollectColumnWidths writes the same key names back, so a key added on
 * one side must be matched on the other. OnLoadRestoreLayout restores column widths and hooks keys
 * on every child control, and OnClosingSaveLayout saves the layout. Escape and F1 then work
 * whichever control has focus, by clicking controls found by name in a depth-first search.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

public partial class PersistentForm : Form
{
    /// <summary>
    /// Holds the FormWatcher that OnStartWatching creates for this form.
    /// </summary>
    private FormWatcher formWatcher;

    protected PersistentForm() {}

    /// <summary>
    /// Looks through Application.OpenForms for a form of exactly the same runtime type, so a
    /// subclass does not match, and focuses the first one found, which may be this instance itself.
    /// Only when none is open is this instance shown.
    /// </summary>
    public void ActivateOrShow()
    {
        foreach (Form openForm in Application.OpenForms) {
            if (openForm.GetType() == this.GetType())
            {
                openForm.Focus();
                return;
            }
        }
        Show();
    }

    /// <summary>
    /// Subscribes HandleKeyDown to KeyDown on every descendant of parent, recursing into controls
    /// that have children, so the shortcut keys reach the form from whichever control has focus.
    /// </summary>
    protected void AttachKeyHandlers(Control parent)
    {
        foreach (Control child in parent.Controls) {
            child.KeyDown += new KeyEventHandler(HandleKeyDown);
            if (child.HasChildren)
            {
                AttachKeyHandlers(child);
            }
        }
        this.KeyDown += new KeyEventHandler(HandleKeyDown);
    }

    private void HandleKeyDown(object sender, KeyEventArgs e)
    {
        // 27 is the numeric value of Keys.Escape.
        const int escapeKey = 27;
        if (escapeKey == (int)e.KeyCode)
        {
            // The non-short-circuit | makes all four lookups run, so every one of these controls
            // that exists is clicked. If any was clicked, the form is left to that control's
            // handler and is not closed here.
            if (
                ClickControlByName(this, "buttonFromMainMenuAbort") |
                ClickControlByName(this, "buttonFromMainMenuCancel") |
                ClickControlByName(this, "cancelBackupToolStripButton") |
                ClickControlByName(this, "cancelToolStripButton")
            ) return;
            // The main form is never closed by Escape.
            if (this is MainForm) return;
            // DialogResult is set before Close so that a caller that opened the form with
            // ShowDialog sees Cancel.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
            return;
        }
        if (System.Windows.Forms.Keys.F1 == e.KeyCode)
        {
            // Both info controls are tried, and whichever exists is clicked.
            ClickControlByName(this, "buttonFromMainMenuInfo");
            ClickControlByName(this, "menuButtonInfo");
        }
    }

    /// <summary>
    /// Searches depth-first and returns true at the first match it acts on. A control whose name
    /// matches but is neither a Button nor a HoverLinkLabel is not clicked, and the search goes on
    /// into its children. For a ToolStrip only its top-level Items are compared, not items nested
    /// in drop-downs.
    /// </summary>
    private bool ClickControlByName(Control parent, String name)
    {
        foreach (Control child in parent.Controls)
        {
            if (name == child.Name)
            {
                if (child is Button)
                {
                    (child as Button).PerformClick();
                    return true;
                }
                else if (child is HoverLinkLabel)
                {
                    (child as HoverLinkLabel).a();
                    return true;
                }
            }
            if (child.HasChildren)
            {
                if (ClickControlByName(child, name))
                {
                    return true;
                }
            }
            if (child is ToolStrip)
            {
                foreach (ToolStripItem item in (child as ToolStrip).Items)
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
        Point defaultPosition = default(Point);
        int pleaseWidth = 0;
        int pleaseHeight = 0;
        int pleaseLeft = 0;
        int pleaseTop = 0;
        bool needMaximize = false;
        SavedSetting rootElement = null;
        // Manual start position is forced so that the Left and Top assigned below are kept and not
        // replaced by the form's own placement.
        if (FormStartPosition.Manual != StartPosition)
        {
            this.StartPosition = FormStartPosition.Manual;
        }
        Rectangle absoluteScreen = SystemInformation.VirtualScreen;
        // The fallback position centres the form on the primary monitor at its current size: a
        // 1920x1080 monitor and an 800x600 form give (560, 240).
        defaultPosition =
            new Point(
                SystemInformation.PrimaryMonitorSize.Width / 2 -
                this.Width / 2,
                SystemInformation.PrimaryMonitorSize.Height / 2 -
                this.Height / 2
            );
        // Starts from the current size and the centred position; each saved value found below
        // overrides one of these.
        pleaseWidth = this.Width;
        pleaseHeight = this.Height;
        pleaseLeft = defaultPosition.X;
        pleaseTop = defaultPosition.Y;
        needMaximize = false;
        // When the form's Name has no entry, none of the saved values are read and the defaults
        // stand.
        rootElement = AppConfig.DefaultEntry.aa.c(this.Name);
        if (rootElement != null)
        {
            SavedSetting sizeElement = rootElement.c("SizeWidth");
            if (sizeElement != null)
            {
                pleaseWidth = sizeElement.fj_;
            }
            SavedSetting sizeHeight = rootElement.c("SizeHeight");
            if (sizeHeight != null)
            {
                pleaseHeight = sizeHeight.fj_;
            }
            SavedSetting sizeLeft = rootElement.c("WindowLeft");
            if (sizeLeft != null)
            {
                pleaseLeft = sizeLeft.fj_;
            }
            SavedSetting sizeTop = rootElement.c("WindowTop");
            if (sizeTop != null)
            {
                pleaseTop = sizeTop.fj_;
            }
            SavedSetting sizeMaximize = rootElement.c("Maximized");
            if (sizeMaximize != null)
            {
                needMaximize = sizeMaximize.fl_;
            }
        }
        // A saved width is applied only if it lies between MinimumSize.Width and the virtual
        // screen width; otherwise the form keeps its current width. Height follows the same rule.
        if (pleaseWidth >= this.MinimumSize.Width && pleaseWidth <= absoluteScreen.Width)
        {
            this.Width = pleaseWidth;
        }
        if (pleaseHeight >= this.MinimumSize.Height && pleaseHeight <= absoluteScreen.Height)
        {
            this.Height = pleaseHeight;
        }
        // Position is checked against the virtual screen, which spans all monitors, so a window on
        // a secondary monitor is kept. For a virtual screen from -1920 to 1920, a left of -1000 is
        // accepted and 2500 falls back to the centred X.
        if (pleaseLeft >= absoluteScreen.Left && pleaseLeft < absoluteScreen.Right)
        {
            this.Left = pleaseLeft;
        }
        else
        {
            this.Left = defaultPosition.X;
        }
        // Top may lie up to 4 pixels above the virtual screen's top edge. With a screen top of 0,
        // a saved -4 is accepted and -5 resets to the centred Y.
        if (pleaseTop >= absoluteScreen.Top - 4 && pleaseTop < absoluteScreen.Bottom)
        {
            this.Top = pleaseTop;
        }
        else
        {
            this.Top = defaultPosition.Y;
        }
        // The window state is set after the bounds, so the saved normal size and position are
        // already in place when a maximized form is later restored.
        this.WindowState = needMaximize ? FormWindowState.Maximized : FormWindowState.Normal;
        TryToCorrectFormWidth();
    }

    /// <summary>
    /// Widens the form so that each Label among its direct children fits, with two 3D border widths
    /// plus 15 pixels to spare. Nested labels are not examined. A label at Left 20 with Width 300
    /// and a border width of 2 gives 20+300+4+15 = 339. The form is only widened, never narrowed.
    /// </summary>
    public virtual void TryToCorrectFormWidth()
    {
        int pleaseMaximumWidth;
        int adderWidth = 15;
        int labelLeft = 0;
        foreach (Control realControl in Controls) {
            if (realControl is Label)
            {
                pleaseMaximumWidth = realControl.Left + realControl.Width + SystemInformation.Border3DSize.Width * 2 + adderWidth;
                labelLeft = realControl.Left;
                if (pleaseMaximumWidth > this.Width)
                {
                    this.Width = pleaseMaximumWidth;
                }
                if (realControl is LinkLabel)
                {
                    if (realControl.Left > labelLeft)
                    {
                        realControl.Left = labelLeft;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Looks up each named column in the form's entry and applies the saved width. Unnamed columns
    /// and columns with no saved value are left as they are. The method recurses into every
    /// control's children, so grids inside panels and split panels are reached.
    /// </summary>
    public void RestoreColumnWidths(Control.ControlCollection controls)
    {
        if (controls == null) return;
        if (controls.Count <= 0) return;
        SavedSetting rootElement = AppConfig.DefaultEntry.aa.c(this.Name);
        if (rootElement == null) return;
        foreach (Control realControl in controls) {
            if (realControl is ListView)
            {
                foreach (ColumnHeader realColumn in (realControl as ListView).Columns) {
                    if (!String.IsNullOrEmpty(realColumn.Name))
                    {
                        SavedSetting widthElement = rootElement.c(realColumn.Name);
                        if (widthElement != null)
                        {
                            realColumn.Width = widthElement.fj_;
                        }
                    }
                }
            }
            if (realControl is DataGridView)
            {
                foreach (DataGridViewColumn realColumn in (realControl as DataGridView).Columns) {
                    if (!String.IsNullOrEmpty(realColumn.Name))
                    {
                        SavedSetting widthElement = rootElement.c(realColumn.Name);
                        if (widthElement != null)
                        {
                            realColumn.Width = widthElement.fj_;
                        }
                    }
                }
            }
            if (realControl is SplitContainer)
            {
                if (!String.IsNullOrEmpty(realControl.Name))
                {
                    SplitContainer splitControl = realControl as SplitContainer;
                    // Setting SplitterDistance can throw. InvalidOperationException is logged as a
                    // warning so that the remaining controls are still restored.
                    try
                    {
                        SavedSetting widthElement = rootElement.c(realControl.Name);
                        if (widthElement != null)
                        {
                            splitControl.SplitterDistance = widthElement.fj_;
                        }
                    }
                    catch (System.InvalidOperationException exception)
                    {
                        Logger.Instance.Warning(exception.ToString());
                    }
                }
            }
            RestoreColumnWidths(realControl.Controls);
        }
    }

    /// <summary>
    /// Builds a new entry named after the form. Top and Left are skipped while minimized, and width
    /// and height are written only in the Normal state, so a maximized or minimized window's size
    /// is not recorded. The Maximized flag is always written.
    /// </summary>
    public void SaveSizeAndPosition()
    {
        SavedSetting rootElement = new SavedSetting(this.Name, (string)null);
        if (FormWindowState.Minimized != WindowState)
        {
            rootElement.b(new SavedSetting("WindowTop", this.Top));
            rootElement.b(new SavedSetting("WindowLeft", this.Left));
        }
        if (FormWindowState.Maximized != WindowState)
        {
            if (FormWindowState.Minimized != WindowState)
            {
                rootElement.b(new SavedSetting("SizeWidth", this.Width));
                rootElement.b(new SavedSetting("SizeHeight", this.Height));
            }
        }
        rootElement.b(new SavedSetting("Maximized", FormWindowState.Maximized == WindowState));
        try
        {
            // A failure while collecting column widths is only logged, and size and position are
            // still stored.
            this.CollectColumnWidths(rootElement, this.Controls);
        }
        catch (System.Exception exception)
        {
            Logger.Instance.Error(exception.ToString());
        }
        AppConfig.DefaultEntry.aa.b(rootElement);
    }

    /// <summary>
    /// Mirrors RestoreColumnWidths. It adds each named ListView or DataGridView column's width and
    /// each named SplitContainer's SplitterDistance under that control's own Name, recursing into
    /// all children.
    /// </summary>
    public void CollectColumnWidths(SavedSetting rootElement, Control.ControlCollection controls)
    {
        if (controls == null) return;
        if (controls.Count <= 0) return;
        foreach (Control realControl in controls) {
            if (realControl is ListView)
            {
                foreach (ColumnHeader realColumn in (realControl as ListView).Columns) {
                    if (!String.IsNullOrEmpty(realColumn.Name))
                    {
                        rootElement.b(new SavedSetting(realColumn.Name, realColumn.Width));
                    }
                }
            }
            if (realControl is DataGridView)
            {
                foreach (DataGridViewColumn realColumn in (realControl as DataGridView).Columns) {
                    if (!String.IsNullOrEmpty(realColumn.Name))
                    {
                        rootElement.b(new SavedSetting(realColumn.Name, realColumn.Width));
                    }
                }
            }
            if (realControl is SplitContainer)
            {
                if (!String.IsNullOrEmpty(realControl.Name))
                {
                    SplitContainer splitControl = realControl as SplitContainer;
                    rootElement.b(new SavedSetting(realControl.Name, splitControl.SplitterDistance));
                }
            }
            CollectColumnWidths(rootElement, realControl.Controls);
        }
    }

    /// <summary>
    /// FindItemWithText matches items whose text begins with text, so the loop steps past
    /// prefix-only matches until the text is equal. With items "abc" and "ab", a search for "ab"
    /// first hits "abc" at index 0, then searches from 1 and returns "ab". It returns null when no
    /// further match exists or the end of the list is reached.
    /// </summary>
    public static ListViewItem FindListViewItem(String text, ListView listView, int startIndex)
    {
        ListViewItem foundItem = null;
        do
        {
            if (startIndex == 0)
            {
                foundItem = listView.FindItemWithText(text);
            }
            else
            {
                foundItem = listView.FindItemWithText(text, false, startIndex);
            }
            if (foundItem == null)
            {
                return null;
            }
            if (foundItem.Text == text)
            {
                return foundItem;
            }
            startIndex = foundItem.Index + 1;
            if (startIndex >= listView.Items.Count)
            {
                return null;
            }
        }
        while (foundItem != null);
        return null;
    }

    /// <summary>
    /// Restores column widths and splitter distances and wires the key handlers; size and position
    /// are not restored here.
    /// </summary>
    private void OnLoadRestoreLayout(object sender, EventArgs e)
    {
        this.RestoreColumnWidths(this.Controls);
        this.AttachKeyHandlers(this);
    }

    /// <summary>
    /// Stores size, position and column widths whenever the form starts closing.
    /// </summary>
    private void OnClosingSaveLayout(object sender, FormClosingEventArgs e)
    {
        this.SaveSizeAndPosition();
    }

    private void OnStartWatching(object sender, EventArgs e)
    {
        formWatcher = new FormWatcher(this);
    }
}
