/*
 * Shows eight file-attribute checkboxes in one panel and converts their states to and from a
 * decimal string of FileAttributes flags. The constructor builds and lays out the boxes and wires
 * their events. Pattern reads or writes the boxes as a bit mask, and FilterIsReady tells whether
 * any box is ticked. Every checkbox change is raised again as FilterChanged with this object as
 * sender. Every key release inside a box is passed on through KeyUp.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class AttributesFilter : FileFilter2
{
    /// <summary>
    /// Raised with this filter as sender and null event args, so handlers must not read the args.
    /// </summary>
    public event EventHandler FilterChanged;
    /// <summary>
    /// Passes on key releases from any checkbox, keeping that checkbox as sender instead of this
    /// filter.
    /// </summary>
    public event KeyEventHandler KeyUp;

    private CheckBox cbNormal;
    private CheckBox chkDirectory;
    private CheckBox cbReadOnly;
    private CheckBox cbHidden;
    private CheckBox cbSystem;
    private CheckBox cbArchive;
    private CheckBox cbCompressed;
    private CheckBox cbEncrypted;
    private Panel panel;

    public bool FilterIsReady
    {
        get
        {
            // False only when all eight boxes are clear, which is the case where Pattern would
            // return "0".
            return (cbNormal.Checked || chkDirectory.Checked || cbReadOnly.Checked || cbHidden.Checked || cbSystem.Checked || cbArchive.Checked || cbCompressed.Checked) || cbEncrypted.Checked;
        }
    }

    public string Name
    {
        get { return "Атрибути Файла"; }
    }

    public string Hint
    {
        get { return "Вкажіть атрибути файлів"; }
    }

    public string Pattern
    {
        get
        {
            // Builds the mask by OR-ing the flag of each ticked box. For example, with ReadOnly
            // (1) and Hidden (2) ticked the mask is 3 and the getter returns "3".
            int attributes = 0;
            attributes = (int)attributes | (cbNormal.Checked == true ? (int)FileAttributes.Normal : 0);
            attributes = (int)attributes | (chkDirectory.Checked == true ? (int)FileAttributes.Directory : 0);
            attributes = (int)attributes | (cbReadOnly.Checked == true ? (int)FileAttributes.ReadOnly : 0);
            attributes = (int)attributes | (cbHidden.Checked == true ? (int)FileAttributes.Hidden : 0);
            attributes = (int)attributes | (cbSystem.Checked == true ? (int)FileAttributes.System : 0);
            attributes = (int)attributes | (cbArchive.Checked == true ? (int)FileAttributes.Archive : 0);
            attributes = (int)attributes | (cbCompressed.Checked == true ? (int)FileAttributes.Compressed : 0);
            attributes = (int)attributes | (cbEncrypted.Checked == true ? (int)FileAttributes.Encrypted : 0);
            return ((uint)attributes).ToString();
        }
        set
        {
            // uint.Parse throws on text that is not a whole number in uint range, and any bits
            // other than these eight flags are ignored. Each Checked assignment that changes a box
            // raises that box's CheckedChanged, so one call can fire FilterChanged several times,
            // once per changed box.
            FileAttributes attributes = (FileAttributes)uint.Parse(value);
            cbHidden.Checked = (attributes & FileAttributes.Hidden) > 0;
            cbSystem.Checked = (attributes & FileAttributes.System) > 0;
            cbArchive.Checked = (attributes & FileAttributes.Archive) > 0;
            cbNormal.Checked = (attributes & FileAttributes.Normal) > 0;
            chkDirectory.Checked = (attributes & FileAttributes.Directory) > 0;
            cbReadOnly.Checked = (attributes & FileAttributes.ReadOnly) > 0;
            cbCompressed.Checked = (attributes & FileAttributes.Compressed) > 0;
            cbEncrypted.Checked = (attributes & FileAttributes.Encrypted) > 0;
        }
    }

    public Control Control
    {
        get { return panel; }
    }

    public AttributesFilter()
    {
        panel = new Panel();
        panel.Margin = new Padding(0);
        panel.Padding = new Padding(0);

        cbNormal = new CheckBox();
        cbNormal.Text = "Звичайний";
        // Only the first box gets an explicit location. Each later box keeps top 0 and starts 10
        // pixels to the right of the previous box's right edge, so the order of creation sets the
        // layout.
        cbNormal.Location = new Point(0, 0);
        cbNormal.AutoSize = true;
        cbNormal.CheckedChanged += new EventHandler(OnFilterChanged);
        panel.Controls.Add(cbNormal);

        chkDirectory = new CheckBox();
        chkDirectory.Text = "Каталог";
        chkDirectory.Left = cbNormal.Right + 10;
        chkDirectory.AutoSize = true;
        chkDirectory.CheckedChanged += new EventHandler(OnFilterChanged);
        panel.Controls.Add(chkDirectory);

        cbReadOnly = new CheckBox();
        cbReadOnly.Text = "Тільки читання";
        cbReadOnly.Left = chkDirectory.Right + 10;
        cbReadOnly.AutoSize = true;
        cbReadOnly.CheckedChanged += new EventHandler(OnFilterChanged);
        panel.Controls.Add(cbReadOnly);

        cbHidden = new CheckBox();
        cbHidden.Text = "Прихований";
        cbHidden.Left = cbReadOnly.Right + 10;
        cbHidden.AutoSize = true;
        cbHidden.CheckedChanged += new EventHandler(OnFilterChanged);
        panel.Controls.Add(cbHidden);

        cbSystem = new CheckBox();
        cbSystem.Text = "Системний";
        cbSystem.Left = cbHidden.Right + 10;
        cbSystem.AutoSize = true;
        cbSystem.CheckedChanged += new EventHandler(OnFilterChanged);
        panel.Controls.Add(cbSystem);

        cbArchive = new CheckBox();
        cbArchive.Text = "Архівний";
        cbArchive.Left = cbSystem.Right + 10;
        cbArchive.AutoSize = true;
        cbArchive.CheckedChanged += new EventHandler(OnFilterChanged);
        panel.Controls.Add(cbArchive);

        cbCompressed = new CheckBox();
        cbCompressed.Text = "Стиснутий";
        cbCompressed.Left = cbArchive.Right + 10;
        cbCompressed.AutoSize = true;
        cbCompressed.CheckedChanged += new EventHandler(OnFilterChanged);
        panel.Controls.Add(cbCompressed);

        cbEncrypted = new CheckBox();
        cbEncrypted.Text = "Зашифрований";
        // This last gap is 15 pixels rather than 10.
        cbEncrypted.Left = cbCompressed.Right + 15;
        cbEncrypted.AutoSize = true;
        cbEncrypted.CheckedChanged += new EventHandler(OnFilterChanged);
        panel.Controls.Add(cbEncrypted);

        // Runs after all boxes are added, so each of the eight passes on its key releases.
        foreach (Control subControls in panel.Controls)
        {
            subControls.KeyUp += new KeyEventHandler(OnKeyUp);
        }
    }

    private void OnFilterChanged(object sender, EventArgs e)
    {
        if (FilterChanged != null)
        {
            FilterChanged(this, null);
        }
    }

    private void OnKeyUp(object sender, KeyEventArgs e)
    {
        if (KeyUp != null)
        {
            KeyUp(sender, e);
        }
    }
}
