/*
 * A bottom-docked tool strip holding a drop-down menu button, three plain buttons and a
 * right-aligned status label. Every button starts disabled. The host turns them on in two pairs
 * through SetPrimaryEnabled and SetSecondaryEnabled, and sets the label through StatusText. Clicks
 * go to static FileOperations calls, some passing this strip's window handle, or open a
 * PageCacheForm built from the PathHelper values current at click time.
 */
using System.Drawing;
using System.Windows.Forms;
using glacier_ui.Properties;

internal sealed class BottomToolStrip : ToolStrip
{
    private ToolStripButton primaryButton;
    private ToolStripDropDownButton menuButton;
    private ToolStripButton primaryExtraButton;
    private ToolStripButton cacheButton;
    private ToolStripLabel statusLabel;

    public BottomToolStrip()
    {
        Dock = DockStyle.Bottom;
        Padding = new Padding(0, 2, 0, 0);
        InitializeItems();
        GripStyle = ToolStripGripStyle.Hidden;
        // Image size applies to this strip's own items. The drop-down is a separate
        // ContextMenuStrip, so it sets its own size where it is created.
        ImageScalingSize = new Size(32, 32);
    }

    /// <summary>
    /// Write-only: assigning replaces the label text, and there is no getter to read it back.
    /// </summary>
    public string StatusText
    {
        set { statusLabel.Text = value; }
    }

    /// <summary>
    /// Toggles the primary button and its extra companion together, so they are always enabled or
    /// disabled as one.
    /// </summary>
    public void SetPrimaryEnabled(bool enabled)
    {
        primaryButton.Enabled = enabled;
        primaryExtraButton.Enabled = enabled;
    }

    /// <summary>
    /// Toggles the menu drop-down and the cache button together, independent of the primary pair.
    /// </summary>
    public void SetSecondaryEnabled(bool enabled)
    {
        menuButton.Enabled = enabled;
        cacheButton.Enabled = enabled;
    }

    private void InitializeItems()
    {
        // The order of Items.Add sets the left-to-right order: menu, primary, primary extra,
        // cache. The status label is added last and sits at the far right through its Right
        // alignment.
        menuButton = new ToolStripDropDownButton();
        primaryExtraButton = new ToolStripButton();
        primaryButton = new ToolStripButton();
        Items.Add(menuButton);
        Items.Add(primaryButton);
        Items.Add(primaryExtraButton);
        ToolStripButton toolStripButton = new ToolStripButton();
        cacheButton = toolStripButton;
        Items.Add(toolStripButton);
        statusLabel = new ToolStripLabel();
        menuButton.DropDown = CreateDropDownMenu();
        // Links the drop-down back to its button, so the menu is treated as owned by that item.
        menuButton.DropDown.OwnerItem = menuButton;
        menuButton.Enabled = false;
        menuButton.Image = Resources.Image049;
        menuButton.ImageTransparentColor = Color.Magenta;
        menuButton.Text = StringTable.a(55100);
        menuButton.ToolTipText = StringTable.a(55052);
        primaryButton.Click += delegate { FileOperations.i(Handle); };
        primaryButton.Enabled = false;
        primaryButton.Image = Resources.Image048;
        primaryButton.ImageTransparentColor = Color.Magenta;
        primaryButton.Text = StringTable.a(55047);
        primaryButton.ToolTipText = StringTable.a(55249);
        primaryExtraButton.Click += delegate { FileOperations.j(); };
        primaryExtraButton.Enabled = false;
        primaryExtraButton.Image = Resources.Image047;
        primaryExtraButton.ImageTransparentColor = Color.Magenta;
        primaryExtraButton.Text = StringTable.a(5452);
        primaryExtraButton.ToolTipText = StringTable.a(55141);
        cacheButton.Click += delegate
        {
            // The dialog is modal, and PathHelper values are read on each click rather than
            // captured at construction.
            new PageCacheForm(PathHelper.Root, PathHelper.BasePath, PathHelper.activeHandler).ShowDialog();
        };
        cacheButton.Enabled = false;
        cacheButton.Image = Resources.Image056;
        cacheButton.ImageTransparentColor = Color.Magenta;
        cacheButton.Text = StringTable.a(7538);
        cacheButton.ToolTipText = StringTable.a(28345);
        statusLabel.Alignment = ToolStripItemAlignment.Right;
        statusLabel.Font = new Font(StringTable.a(26945), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
        statusLabel.ForeColor = SystemColors.ControlDarkDark;
        Items.Add(statusLabel);
    }

    private ContextMenuStrip CreateDropDownMenu()
    {
        // A ContextMenuStrip does not take the parent's ImageScalingSize, so 32x32 is repeated
        // here for the menu item images.
        ContextMenuStrip contextMenuStrip = new ContextMenuStrip { ImageScalingSize = new Size(32, 32) };
        ToolStripMenuItem value = new ToolStripMenuItem
        {
            Image = Resources.Image049,
            Text = StringTable.a(2683)
        };
        value.Click += delegate { FileOperations.g(); };
        contextMenuStrip.Items.Add(value);
        ToolStripMenuItem value2 = new ToolStripMenuItem
        {
            Image = Resources.Image062,
            Text = StringTable.a(55122)
        };
        // Like the primary button, this item passes the strip's own Handle as the owner window.
        value2.Click += delegate { FileOperations.h(Handle); };
        contextMenuStrip.Items.Add(value2);
        return contextMenuStrip;
    }
}
