/*
 * Wraps a DateTimePicker as a filter whose state is the picked moment, stored as the
 * DateTime.ToBinary number in decimal text. Value changes raise FilterChanged with the filter as
 * sender. Key releases in the picker are passed on through KeyUp.
 */
using System;
using System.Windows.Forms;

public class DateTimeFilter : FilterBase {
    private DateTimePicker dateTimePicker;

    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;
    /// <summary>
    /// The picker always holds a value, so this filter never blocks use.
    /// </summary>
    public bool FilterIsReady {
        get {
            return true;
        }
    }

    public string Name {
        get {
            return "Date";
        }
    }

    public string Hint {
        get {
            return "Date created";
        }
    }

    public string Pattern {
        get {
            // ToBinary keeps the DateTime Kind, so the setter's FromBinary restores the same
            // value. long.Parse throws on text that is not a 64-bit integer.
            return dateTimePicker.Value.ToBinary().ToString();
        }
        set {
            dateTimePicker.Value = DateTime.FromBinary(long.Parse(value));
        }
    }

    public Control Control {
        get {
            return dateTimePicker;
        }
    }

    public DateTimeFilter() {
        dateTimePicker = new DateTimePicker();
        dateTimePicker.Format = DateTimePickerFormat.Custom;
        dateTimePicker.CustomFormat = "yyyy-MM-dd HH:mm:ss";
        dateTimePicker.ShowUpDown = true;

        dateTimePicker.ValueChanged += ValueChanged_sender;
        dateTimePicker.KeyUp += KeyUp_Sender;
    }

    private void ValueChanged_sender(object sender, EventArgs e) {
        if (FilterChanged == null)
            return;

        // The event args are null here, not EventArgs.Empty, so handlers must not read them.
        FilterChanged(this, null);
    }

    private void KeyUp_Sender(object sender, KeyEventArgs e) {
        if (KeyUp == null)
            return;

        KeyUp(sender, e);
    }
}
