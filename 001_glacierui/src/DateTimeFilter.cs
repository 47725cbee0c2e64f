/*
 * Shows a date-and-time picker with seconds precision as a filter. The picker's value is the
 * pattern, saved as a string. Value changes and key releases on the picker are passed on through
 * the filter's own FilterChanged and KeyUp events.
 */
using System;
using System.Windows.Forms;

public class DateTimeFilter : FilterBase
{
    DateTimePicker picker;
    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;

    public bool FilterIsReady{get {return true;}}

    public string Name
    {
        get
        {
            return @"ModifyTime";
        }
    }
    public string Hint
    {
        get
        {
            return "Date and time";
        }
    }
    public string Pattern
    {
        get
        {
            // The pattern is the decimal text of ToBinary, so the setter brings back the same
            // instant and DateTimeKind. Text that long.Parse cannot read makes the setter throw.
            return picker.Value.ToBinary().ToString();
        }
        set
        {
            picker.Value = DateTime.FromBinary(long.Parse(value));
        }
    }

    public Control Control
    {
        get
        {
            return picker;
        }
    }

    public DateTimeFilter()
    {
        picker = new DateTimePicker();
        picker.Format = DateTimePickerFormat.Custom;
        picker.CustomFormat = "yyyy-MM-dd HH:mm:ss";
        picker.ShowUpDown = true;

        picker.ValueChanged += new EventHandler(picker_ValueChanged);
        picker.KeyUp += new KeyEventHandler(picker_KeyUp);
    }
    private void picker_ValueChanged(object sender, EventArgs e)
    {
        EventHandler handler = FilterChanged;
        // The filter is the sender and the event args are null, so handlers learn only that the
        // value changed.
        if (handler != null) { handler(this, null); }
    }
    void picker_KeyUp(object sender, KeyEventArgs e)
    {
        KeyEventHandler handler = KeyUp;
        if (handler != null) { handler(sender, e); }
    }
}
