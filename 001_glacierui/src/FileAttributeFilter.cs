/*
 * Shows eight file-attribute checkboxes in one row on a panel, and that panel is what Control
 * returns. The pattern is a FileAttributes bitmask made from the checked boxes and written as a
 * decimal unsigned number. Setting the pattern sets every box back from that mask. FilterIsReady
 * is true only when at least one box is checked. Any change to any box raises FilterChanged, and a
 * key release on any box is passed on through KeyUp.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

public class FileAttributeFilter : FilterBase
{
    CheckBox normalBox;
    CheckBox directoryBox;
    CheckBox readOnlyBox;
    CheckBox hiddenBox;
    CheckBox systemBox;
    CheckBox archiveBox;
    CheckBox compressedBox;
    CheckBox encryptedBox;
    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;

    /// <summary>
    /// With nothing checked the pattern would be "0", so at least one checked box is needed before
    /// the filter counts as ready.
    /// </summary>
    public bool FilterIsReady
    {
        get
        {
            if (normalBox.Checked) { return true; }
            if (readOnlyBox.Checked) { return true; }
            if (hiddenBox.Checked) { return true; }
            if (systemBox.Checked) { return true; }
            if (directoryBox.Checked) { return true; }
            if (archiveBox.Checked) { return true; }
            if (compressedBox.Checked) { return true; }
            if (encryptedBox.Checked) { return true; }
            return false;
        }
    }

    public string Name
    {
        get
        {
            return @"FileAttributes";
        }
    }
    public string Hint
    {
        get
        {
            return "ret";
        }
    }
    public string Pattern
    {
        get
        {
            // The checked flags are ORed together. For example, ReadOnly (1), Hidden (2) and
            // Archive (32) give 35, and the pattern is "35". Every flag used is below 2^31, so the
            // cast to uint keeps the same value.
            int f = 0;
            if (normalBox.Checked) { f |= (int)FileAttributes.Normal; }
            if (readOnlyBox.Checked) { f |= (int)FileAttributes.ReadOnly; }
            if (hiddenBox.Checked) { f |= (int)FileAttributes.Hidden; }
            if (systemBox.Checked) { f |= (int)FileAttributes.System; }
            if (directoryBox.Checked) { f |= (int)FileAttributes.Directory; }
            if (archiveBox.Checked) { f |= (int)FileAttributes.Archive; }
            if (compressedBox.Checked) { f |= (int)FileAttributes.Compressed; }
            if (encryptedBox.Checked) { f |= (int)FileAttributes.Encrypted; }
            return ((uint)f).ToString();
        }
        set
        {
            // uint.Parse throws on negative or non-numeric text. Bits outside these eight flags
            // are dropped, because no box reads them.
            FileAttributes f = (FileAttributes)uint.Parse(value);
            // Each flag is one positive bit, so a nonzero AND means it is set. Every box is
            // assigned, so boxes whose bit is missing get cleared. Each box whose state changes
            // fires CheckedChanged, so one pattern assignment can raise FilterChanged several
            // times.
            normalBox.Checked = ((int)f & (int)FileAttributes.Normal) > 0;
            readOnlyBox.Checked = ((int)f & (int)FileAttributes.ReadOnly) > 0;
            hiddenBox.Checked = ((int)f & (int)FileAttributes.Hidden) > 0;
            systemBox.Checked = ((int)f & (int)FileAttributes.System) > 0;
            directoryBox.Checked = ((int)f & (int)FileAttributes.Directory) > 0;
            archiveBox.Checked = ((int)f & (int)FileAttributes.Archive) > 0;
            compressedBox.Checked = ((int)f & (int)FileAttributes.Compressed) > 0;
            encryptedBox.Checked = ((int)f & (int)FileAttributes.Encrypted) > 0;
        }
    }

    /// <summary>
    /// Holds all eight checkboxes and is the control that callers place in their layout.
    /// </summary>
    Panel panel;
    public Control Control
    {
        get
        {
            return panel;
        }
    }

    public FileAttributeFilter()
    {
        panel = new Panel();
        panel.Margin = new Padding(0);
        panel.Padding = new Padding(0);

        normalBox = new CheckBox();
        normalBox.Text = "Normal";
        // Only this box gets an explicit Location. Each later box is placed from the previous
        // box's Right edge plus a gap, so the order of these blocks sets the order on screen.
        normalBox.Location = new Point(0, 0);
        normalBox.AutoSize = true;
        normalBox.CheckedChanged += new EventHandler(normalBox_CheckedChanged);
        panel.Controls.Add(normalBox);

        directoryBox = new CheckBox();
        directoryBox.Text = "Directory";
        directoryBox.Left = normalBox.Right + 10;
        directoryBox.AutoSize = true;
        directoryBox.CheckedChanged += new EventHandler(sub_CheckedChanged);
        panel.Controls.Add(directoryBox);

        readOnlyBox = new CheckBox();
        readOnlyBox.Text = "ReadOnly";
        readOnlyBox.Left = directoryBox.Right + 10;
        readOnlyBox.AutoSize = true;
        readOnlyBox.CheckedChanged += new EventHandler(sub_CheckedChanged);
        panel.Controls.Add(readOnlyBox);

        hiddenBox = new CheckBox();
        hiddenBox.Text = "Hidden";
        hiddenBox.Left = readOnlyBox.Right + 10;
        hiddenBox.AutoSize = true;
        hiddenBox.CheckedChanged += new EventHandler(sub_CheckedChanged);
        panel.Controls.Add(hiddenBox);

        systemBox = new CheckBox();
        systemBox.Text = "System";
        systemBox.Left = hiddenBox.Right + 10;
        systemBox.AutoSize = true;
        systemBox.CheckedChanged += new EventHandler(sub_CheckedChanged);
        panel.Controls.Add(systemBox);

        archiveBox = new CheckBox();
        archiveBox.Text = "Archive";
        archiveBox.Left = systemBox.Right + 10;
        archiveBox.AutoSize = true;
        archiveBox.CheckedChanged += new EventHandler(sub_CheckedChanged);
        panel.Controls.Add(archiveBox);

        compressedBox = new CheckBox();
        compressedBox.Text = "Compressed";
        compressedBox.Left = archiveBox.Right + 10;
        compressedBox.AutoSize = true;
        compressedBox.CheckedChanged += new EventHandler(sub_CheckedChanged);
        panel.Controls.Add(compressedBox);

        encryptedBox = new CheckBox();
        encryptedBox.Text = "Encrypted";
        // This gap is 15 pixels, not the 10 used between the other boxes.
        encryptedBox.Left = compressedBox.Right + 15;
        encryptedBox.AutoSize = true;
        encryptedBox.CheckedChanged += new EventHandler(sub_CheckedChanged);
        panel.Controls.Add(encryptedBox);

        // Runs after all eight boxes have been added, so each one forwards KeyUp. A control added
        // to the panel later would not be hooked up.
        foreach (Control item in panel.Controls) { item.KeyUp += new KeyEventHandler(Control_KeyUp);}
    }
    /// <summary>
    /// Does the same as sub_CheckedChanged: it raises FilterChanged with the filter as sender and
    /// null args.
    /// </summary>
    private void normalBox_CheckedChanged(object sender, EventArgs e)
    {
        EventHandler handler = FilterChanged;
        if (handler != null) { handler(this, null); }
    }
    private void sub_CheckedChanged(object sender, EventArgs e)
    {
        EventHandler handler = FilterChanged;
        if (handler != null) { handler(this, null); }
    }
    void Control_KeyUp(object sender, KeyEventArgs e)
    {
        KeyEventHandler handler = KeyUp;
        // The sender passed on is the checkbox that got the key, not the filter. FilterChanged, by
        // contrast, sends the filter itself.
        if (handler != null) { handler(sender, e); }
    }
}
