/*
 * Shows eight check boxes side by side in a panel, each tied to one FileAttributes flag. The
 * checked set is turned into a pattern string by OR-ing those flags and writing the result as an
 * unsigned decimal number. Setting Pattern parses such a number back and checks each box whose
 * flag bit is present. Any box change raises FilterChanged, and key releases on any box are passed
 * on through KeyUp.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class FileAttributeFilter : FilterBase {
    private CheckBox normalCheckBox;
    private CheckBox directoryCheckBox;
    private CheckBox readOnlyCheckBox;
    private CheckBox hiddenCheckBox;
    private CheckBox systemCheckBox;
    private CheckBox archiveCheckBox;
    private CheckBox compressedCheckBox;
    private CheckBox encryptedCheckBox;
    private Panel panel;

    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;
    /// <summary>
    /// At least one box must be checked; with none checked the pattern would be "0".
    /// </summary>
    public bool FilterIsReady {
        get {
            return
                normalCheckBox.Checked ||
                directoryCheckBox.Checked ||
                readOnlyCheckBox.Checked ||
                hiddenCheckBox.Checked ||
                systemCheckBox.Checked ||
                archiveCheckBox.Checked ||
                compressedCheckBox.Checked ||
                encryptedCheckBox.Checked
            ;
        }
    }

    public string Name {
        get {
            return "Attrs";
        }
    }

    public string Hint {
        get {
            return "Attributes";
        }
    }

    public string Pattern {
        get {
            // Each unchecked box adds 0, so only checked flags reach the result. For example,
            // ReadOnly (1) plus Hidden (2) gives 3, and Directory (16) plus Archive (32) gives 48.
            var fileAttributes =
                (normalCheckBox.Checked ? FileAttributes.Normal : 0) |
                (directoryCheckBox.Checked ? FileAttributes.Directory : 0) |
                (readOnlyCheckBox.Checked ? FileAttributes.ReadOnly : 0) |
                (hiddenCheckBox.Checked ? FileAttributes.Hidden : 0) |
                (systemCheckBox.Checked ? FileAttributes.System : 0) |
                (archiveCheckBox.Checked ? FileAttributes.Archive : 0) |
                (compressedCheckBox.Checked ? FileAttributes.Compressed : 0) |
                (encryptedCheckBox.Checked ? FileAttributes.Encrypted : 0)
            ;
            return ((uint)fileAttributes).ToString();
        }
        set {
            // uint.Parse throws on negative or non-numeric text. Bits for flags that have no box
            // are ignored. Each assignment below that actually flips a box raises CheckedChanged,
            // so one set can fire FilterChanged several times.
            var fileAttributes = (FileAttributes)uint.Parse(value);
            normalCheckBox.Checked = (FileAttributes.Normal & fileAttributes) > 0;
            directoryCheckBox.Checked = (FileAttributes.Directory & fileAttributes) > 0;
            readOnlyCheckBox.Checked = (FileAttributes.ReadOnly & fileAttributes) > 0;
            hiddenCheckBox.Checked = (FileAttributes.Hidden & fileAttributes) > 0;
            systemCheckBox.Checked = (FileAttributes.System & fileAttributes) > 0;
            archiveCheckBox.Checked = (FileAttributes.Archive & fileAttributes) > 0;
            compressedCheckBox.Checked = (FileAttributes.Compressed & fileAttributes) > 0;
            encryptedCheckBox.Checked = (FileAttributes.Encrypted & fileAttributes) > 0;
        }
    }

    public Control Control {
        get {
            return panel;
        }
    }

    public FileAttributeFilter() {
        panel = new Panel();
        panel.Margin = new Padding(0);
        panel.Padding = new Padding(0);

        // The first box sits at the panel origin. Each later box takes its Left from the previous
        // box's Right, so the boxes must be built in this order.
        normalCheckBox = new CheckBox();
        normalCheckBox.Text = "H";
        normalCheckBox.Location = new Point(0, 0);
        normalCheckBox.AutoSize = true;
        normalCheckBox.CheckedChanged += CheckedChanged_Sender;
        panel.Controls.Add(normalCheckBox);

        directoryCheckBox = new CheckBox();
        directoryCheckBox.Text = "A";
        directoryCheckBox.Left = normalCheckBox.Right + 10;
        directoryCheckBox.AutoSize = true;
        directoryCheckBox.CheckedChanged += CheckedChanged_Sender;
        panel.Controls.Add(directoryCheckBox);

        readOnlyCheckBox = new CheckBox();
        readOnlyCheckBox.Text = "S";
        readOnlyCheckBox.Left = directoryCheckBox.Right + 10;
        readOnlyCheckBox.AutoSize = true;
        readOnlyCheckBox.CheckedChanged += CheckedChanged_Sender;
        panel.Controls.Add(readOnlyCheckBox);

        hiddenCheckBox = new CheckBox();
        hiddenCheckBox.Text = "E";
        hiddenCheckBox.Left = readOnlyCheckBox.Right + 10;
        hiddenCheckBox.AutoSize = true;
        hiddenCheckBox.CheckedChanged += CheckedChanged_Sender;
        panel.Controls.Add(hiddenCheckBox);

        systemCheckBox = new CheckBox();
        systemCheckBox.Text = "C";
        systemCheckBox.Left = hiddenCheckBox.Right + 10;
        systemCheckBox.AutoSize = true;
        systemCheckBox.CheckedChanged += CheckedChanged_Sender;
        panel.Controls.Add(systemCheckBox);

        archiveCheckBox = new CheckBox();
        archiveCheckBox.Text = "I";
        archiveCheckBox.Left = systemCheckBox.Right + 10;
        archiveCheckBox.AutoSize = true;
        archiveCheckBox.CheckedChanged += CheckedChanged_Sender;
        panel.Controls.Add(archiveCheckBox);

        compressedCheckBox = new CheckBox();
        compressedCheckBox.Text = "P";
        compressedCheckBox.Left = archiveCheckBox.Right + 10;
        compressedCheckBox.AutoSize = true;
        compressedCheckBox.CheckedChanged += CheckedChanged_Sender;
        panel.Controls.Add(compressedCheckBox);

        encryptedCheckBox = new CheckBox();
        encryptedCheckBox.Text = "N";
        // The last box leaves a 15-pixel gap where the others leave 10.
        encryptedCheckBox.Left = compressedCheckBox.Right + 15;
        encryptedCheckBox.AutoSize = true;
        encryptedCheckBox.CheckedChanged += CheckedChanged_Sender;
        panel.Controls.Add(encryptedCheckBox);

        // This runs after all eight boxes are added, so each one forwards key releases. The panel
        // itself is not hooked.
        foreach (Control control in panel.Controls)
            control.KeyUp += KeyUp_Sender;
    }

    /// <summary>
    /// This fires on every box change, including while the Pattern setter applies a value, and
    /// sends null event args.
    /// </summary>
    private void CheckedChanged_Sender(object sender, EventArgs e) {
        if (FilterChanged == null)
            return;

        FilterChanged(this, null);
    }

    /// <summary>
    /// The original sender, which is the check box rather than the filter, is passed through
    /// unchanged.
    /// </summary>
    private void KeyUp_Sender(object sender, KeyEventArgs e) {
        if (KeyUp == null)
            return;

        KeyUp(sender, e);
    }
}
