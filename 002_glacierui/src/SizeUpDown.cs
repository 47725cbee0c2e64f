using System;
using System.Windows.Forms;

public class SizeUpDown : NumericUpDown
{
    public override void UpButton()
    {
        decimal new_value = Value * 2;
        // Doubles without clamping: at Maximum 100, a Value of 64 stays 64 because 128 exceeds it.
        if (new_value <= Maximum)
        {
            Value = new_value;
        }
    }

    public override void DownButton()
    {
        decimal new_value = Value / 2;
        // Halving below Minimum leaves the value unchanged.
        if (new_value >= Minimum)
        {
            Value = new_value;
        }
    }

    protected override void OnTextChanged(EventArgs e)
    {
    }
}
