using System;
using System.Windows.Forms;

/// <summary>
/// Filter based on date
/// </summary>
public class DateTimeFilter : IPatternFilter
{

    /// <summary>
    /// Raised when the filter changed
    /// </summary>
    public event EventHandler FilterChanged;
    /// <summary>
    /// Raised when the filter key is press
    /// </summary>
    public event KeyEventHandler KeyUp;
    /// <summary>
    /// Returns if the data is adequated for apply the filter
    /// </summary>
    public Boolean FilterIsReady
    {
        // The picker always holds a date, so the filter is always ready.
        get { return true; }
    }
    /// <summary>
    /// Filter Name
    /// </summary>
    public string Name
    {
        get { return "DateFilter"; }
    }
    /// <summary>
    /// Filter Hint
    /// </summary>
    public string Hint
    {
        get { return ""; }
    }
    /// <summary>
    /// Date normalized to string format
    /// </summary>
    public string Pattern
    {
        get
        {
            DateTime date = _DateTimePicker.Value;
            // ToBinary keeps the DateTimeKind along with the ticks, so FromBinary in the setter
            // restores the same moment and kind.
            return date.ToBinary().ToString();
        }
        set
        {
            // Throws on text that is not an Int64. Assigning the picker raises ValueChanged when
            // the value differs, so restoring a pattern also fires FilterChanged.
            _DateTimePicker.Value = DateTime.FromBinary(Int64.Parse(value));
        }
    }
    /// <summary>
    /// Returns the DateTimePicker control
    /// </summary>
    public Control Control
    {
        get
        {
            return this._DateTimePicker;
        }

    }
    private System.Windows.Forms.DateTimePicker _DateTimePicker;
    /// <summary>
    /// Constructor
    /// </summary>
    public DateTimeFilter()
    {
        var _dtm = new System.Windows.Forms.DateTimePicker();

        _dtm.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
        _dtm.CustomFormat = "yyyy-MM-dd HH:mm:ss";
        _dtm.ShowUpDown = true;

        _dtm.ValueChanged += new EventHandler(_ValueChanged);
        _dtm.KeyUp += new KeyEventHandler(_KeyUp);

        this._DateTimePicker = _dtm;
    }

    private void _ValueChanged(object sender, EventArgs e)
    {
        if (FilterChanged != null)
        {
            FilterChanged(this, null);
        }
    }

    private void _KeyUp(object sender, KeyEventArgs e)
    {
        if (KeyUp != null)
        {
            // Handlers receive the picker, not this filter, as sender.
            KeyUp(sender, e);
        }
    }

}
