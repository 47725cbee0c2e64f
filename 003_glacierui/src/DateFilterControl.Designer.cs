using System;
using System.Windows.Forms;

public class DateFilterControl : IPatternFilter
{
    private DateTimePicker datePicker;

    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;

    public bool FilterIsReady
    {
        get
        {
            return true;
        }
    }

    public string Name
    {
        get
        {
            return StringTable.a(5851);
        }
    }

    public string Hint
    {
        get
        {
            return StringTable.a(5844);
        }
    }

    public string Pattern
    {
        get
        {
            var n = this.datePicker.Value.ToBinary();
            return n.ToString();
        }
        set
        {
            this.datePicker.Value = DateTime.FromBinary(long.Parse(value));
        }
    }
    public Control Control
    {
        get
        {
            return datePicker;
        }
    }

    public DateFilterControl()
    {
        datePicker = new DateTimePicker();
        datePicker.Format = DateTimePickerFormat.Custom;
        datePicker.ShowUpDown = true;
        datePicker.CustomFormat = StringTable.a(5873);
        datePicker.ValueChanged += new EventHandler(this.OnValueChanged);
        datePicker.KeyUp += new KeyEventHandler(this.KeyUp_Control);
    }

    private void OnValueChanged(object sender, EventArgs args)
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
