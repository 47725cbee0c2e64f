/*
 * Exposes a date-only filter control backed by a spinner-style DateTimePicker. Each picker value
 * change raises FilterChanged, and each key release is passed on through KeyUp. Pattern saves and
 * restores the selected date as text.
 */
using System;
using System.Windows.Forms;

public class DateTimePickerFilter : FilterBase
{
  private DateTimePicker picker;

  public event EventHandler FilterChanged;

  public event KeyEventHandler KeyUp;

  public bool FilterIsReady => true;

  public string Name => "Date";

  public string Hint => "Greater than or equal to this date";

  public string Pattern
  {
    get
    {
      // The date is stored as the decimal string of its ToBinary value, which keeps its
      // DateTimeKind as well as its ticks.
      return this.picker.Value.ToBinary().ToString();
    }
    set
    {
      // Throws if the text is not a valid long.
      this.picker.Value = DateTime.FromBinary(long.Parse(value));
    }
  }

  public Control Control => this.picker;

  public DateTimePickerFilter()
  {
    this.picker = new DateTimePicker();
    this.picker.Format = DateTimePickerFormat.Custom;
    this.picker.ShowUpDown = true;
    this.picker.CustomFormat = "MMM d, yyyy (dddd)";
    this.picker.ValueChanged += new EventHandler(this.OnPickerValueChanged);
    this.picker.KeyUp += new KeyEventHandler(this.OnPickerKeyUp);
  }

  private void OnPickerValueChanged(object sender, EventArgs e)
  {
    EventHandler eventHandler = this.FilterChanged;
    if (eventHandler == null)
      return;
    // The sender is this filter and the event arguments are null.
    eventHandler(this, null);
  }

  private void OnPickerKeyUp(object sender, KeyEventArgs e)
  {
    KeyEventHandler keyEventHandler = this.KeyUp;
    if (keyEventHandler == null)
      return;
    // Passes on the picker as sender, not this filter.
    keyEventHandler(sender, e);
  }
}
