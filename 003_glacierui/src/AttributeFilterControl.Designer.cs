using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

public class AttributeFilterControl : IPatternFilter
{
    private CheckBox encryptedCheckBox;
    private CheckBox normalCheckBox;
    private CheckBox directoryCheckBox;
    private CheckBox readOnlyCheckBox;
    private CheckBox hiddenCheckBox;
    private CheckBox systemCheckBox;
    private CheckBox archiveCheckBox;
    private CheckBox compressedCheckBox;
    private Panel panel;

    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;

    public bool FilterIsReady
    {
        get
        {
            return (true == normalCheckBox.Checked || true == directoryCheckBox.Checked || true == readOnlyCheckBox.Checked || true == hiddenCheckBox.Checked || true == systemCheckBox.Checked || true == archiveCheckBox.Checked || true == compressedCheckBox.Checked || true == encryptedCheckBox.Checked);
        }
    }

    public string Name
    {
        get
        {
            return StringTable.a(5724);
        }
    }

    public string Hint
    {
        get
        {
            return StringTable.a(5699);
        }
    }

    public string Pattern
    {
        get
        {
            var value = 0;
            value |= (normalCheckBox.Checked ? 128 : 0); // FILE_ATTRIBUTE_NORMAL
            value |= (directoryCheckBox.Checked ? 16 : 0); // FILE_ATTRIBUTE_DIRECTORY
            value |= (readOnlyCheckBox.Checked ? 1 : 0); // FILE_ATTRIBUTE_READONLY
            value |= (hiddenCheckBox.Checked ? 2 : 0); // FILE_ATTRIBUTE_HIDDEN
            value |= (systemCheckBox.Checked ? 4 : 0); // FILE_ATTRIBUTE_SYSTEM
            value |= (archiveCheckBox.Checked ? 32 : 0); // FILE_ATTRIBUTE_ARCHIVE
            value |= (compressedCheckBox.Checked ? 2048 : 0); // FILE_ATTRIBUTE_COMPRESSED
            value |= (encryptedCheckBox.Checked ? 16384 : 0); // FILE_ATTRIBUTE_ENCRYPTED
            return ((UInt32)value).ToString();
        }
        set
        {
            var fileAttributes = (FileAttributes)uint.Parse(value);
            normalCheckBox.Checked = ((128 & (int)fileAttributes) > 0); // FILE_ATTRIBUTE_NORMAL
            directoryCheckBox.Checked = ((16 & (int)fileAttributes) > 0); // FILE_ATTRIBUTE_DIRECTORY
            readOnlyCheckBox.Checked = ((1 & (int)fileAttributes) > 0); // FILE_ATTRIBUTE_READONLY
            hiddenCheckBox.Checked = ((2 & (int)fileAttributes) > 0); // FILE_ATTRIBUTE_HIDDEN
            systemCheckBox.Checked = ((4 & (int)fileAttributes) > 0); // FILE_ATTRIBUTE_SYSTEM
            archiveCheckBox.Checked = ((32 & (int)fileAttributes) > 0); // FILE_ATTRIBUTE_ARCHIVE
            compressedCheckBox.Checked = ((2048 & (int)fileAttributes) > 0); // FILE_ATTRIBUTE_COMPRESSED
            encryptedCheckBox.Checked = ((16384 & (int)fileAttributes) > 0); // FILE_ATTRIBUTE_ENCRYPTED
        }
    }
    public Control Control
    {
        get
        {
            return panel;
        }
    }

    public AttributeFilterControl()
    {
        panel = new Panel();
        panel.Margin = new Padding(0);
        panel.Padding = new Padding(0);

        // Normal
        normalCheckBox = new CheckBox();
        normalCheckBox.AutoSize = true;
        normalCheckBox.Text = StringTable.a(5659);
        normalCheckBox.Location = new Point(0, 0);
        normalCheckBox.CheckedChanged += new EventHandler(this.OnNormalChanged);
        this.panel.Controls.Add(this.normalCheckBox);

        // Directory
        directoryCheckBox = new CheckBox();
        directoryCheckBox.Text = StringTable.a(5662);
        directoryCheckBox.AutoSize = true;
        directoryCheckBox.Left = normalCheckBox.Right + 10;
        directoryCheckBox.CheckedChanged += new EventHandler(this.OnDirectoryChanged);
        this.panel.Controls.Add(this.directoryCheckBox);

        // Readonly
        readOnlyCheckBox = new CheckBox();
        readOnlyCheckBox.Text = StringTable.a(5655);
        readOnlyCheckBox.AutoSize = true;
        readOnlyCheckBox.Left = directoryCheckBox.Right + 10;
        readOnlyCheckBox.CheckedChanged += new EventHandler(this.OnReadOnlyChanged);
        this.panel.Controls.Add(this.readOnlyCheckBox);

        // Hidden
        hiddenCheckBox = new CheckBox();
        hiddenCheckBox.Text = StringTable.a(5646);
        hiddenCheckBox.AutoSize = true;
        hiddenCheckBox.Left = readOnlyCheckBox.Right + 10;
        hiddenCheckBox.CheckedChanged += new EventHandler(this.OnHiddenChanged);
        this.panel.Controls.Add(this.hiddenCheckBox);

        // System
        systemCheckBox = new CheckBox();
        systemCheckBox.Text = StringTable.a(5639);
        systemCheckBox.AutoSize = true;
        systemCheckBox.Left = hiddenCheckBox.Right + 10;
        systemCheckBox.CheckedChanged += new EventHandler(this.OnSystemChanged);
        this.panel.Controls.Add(this.systemCheckBox);

        // Archive
        archiveCheckBox = new CheckBox();
        archiveCheckBox.Text = StringTable.a(5688);
        archiveCheckBox.AutoSize = true;
        archiveCheckBox.Left = systemCheckBox.Right + 10;
        archiveCheckBox.CheckedChanged += new EventHandler(this.OnArchiveChanged);
        this.panel.Controls.Add(this.archiveCheckBox);

        // Compressed
        compressedCheckBox = new CheckBox();
        compressedCheckBox.Text = StringTable.a(5680);
        compressedCheckBox.AutoSize = true;
        compressedCheckBox.Left = archiveCheckBox.Right + 10;
        compressedCheckBox.CheckedChanged += new EventHandler(this.OnCompressedChanged);
        this.panel.Controls.Add(this.compressedCheckBox);

        // Encrypted
        encryptedCheckBox = new CheckBox();
        encryptedCheckBox.Text = StringTable.a(5677);
        encryptedCheckBox.AutoSize = true;
        encryptedCheckBox.Left = compressedCheckBox.Right + 15;
        encryptedCheckBox.CheckedChanged += new EventHandler(this.OnEncryptedChanged);
        this.panel.Controls.Add(this.encryptedCheckBox);

        foreach (Control control in panel.Controls)
            control.KeyUp += KeyUp_Control;
    }

    private void OnNormalChanged(object sender, EventArgs args)
    {
        if (FilterChanged != null)
            FilterChanged(this, null);
    }

    private void OnDirectoryChanged(object sender, EventArgs args)
    {
        if (FilterChanged != null)
            FilterChanged(this, null);
    }

    private void OnReadOnlyChanged(object sender, EventArgs args)
    {
        if (FilterChanged != null)
            FilterChanged(this, null);
    }

    private void OnHiddenChanged(object sender, EventArgs args)
    {
        if (FilterChanged != null)
            FilterChanged(this, null);
    }

    private void OnSystemChanged(object sender, EventArgs args)
    {
        if (FilterChanged != null)
            FilterChanged(this, null);
    }

    private void OnArchiveChanged(object sender, EventArgs args)
    {
        if (FilterChanged != null)
            FilterChanged(this, null);
    }

    private void OnCompressedChanged(object sender, EventArgs args)
    {
        if (FilterChanged != null)
            FilterChanged(this, null);
    }

    private void OnEncryptedChanged(object sender, EventArgs args)
    {
        if (FilterChanged != null)
            FilterChanged(this, null);
    }

    private void KeyUp_Control(object sender, KeyEventArgs e)
    {
        if (this.KeyUp != null)
            this.KeyUp(sender, e);
    }
}
