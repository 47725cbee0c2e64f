/*
 * Wraps a single date picker as a creation-date filter, whose Pattern is the picked DateTime in
 * its 64-bit binary form written as a decimal string.
 */
using System;
using System.Windows.Forms;

public class CreationTimeFilter2 : FileFilter2
{
    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;

    private DateTimePicker fileCreationTime;

    public bool FilterIsReady
    {
        get
        {
            // Always ready, since the picker always holds a value.
            return true;
        }
    }

    public string Name
    {
        get { return "Дата створення"; }
    }

    public string Hint
    {
        get { return "Вкажіть дату створення файлу"; }
    }

    public string Pattern
    {
        // ToBinary keeps both ticks and DateTimeKind, so FromBinary in the setter restores the
        // same value. The time of day is kept even though the custom format shows only the date.
        get { return fileCreationTime.Value.ToBinary().ToString(); }
        // long.Parse throws on non-numeric text. A changed value raises ValueChanged, which fires
        // FilterChanged.
        set { fileCreationTime.Value = DateTime.FromBinary(long.Parse(value)); }
    }

    public Control Control
    {
        get { return fileCreationTime; }
    }

    public CreationTimeFilter2()
    {
        fileCreationTime = new DateTimePicker();
        fileCreationTime.Format = DateTimePickerFormat.Custom;
        fileCreationTime.CustomFormat = "dd MMMM, yyyy";
        fileCreationTime.ShowUpDown = true;
        fileCreationTime.ValueChanged += new EventHandler(OnFilterChanged);
        fileCreationTime.KeyUp += new KeyEventHandler(OnKeyUp);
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
