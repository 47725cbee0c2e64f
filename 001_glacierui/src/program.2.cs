/*
 * Wraps a spin-style date picker as a filter whose pattern is the picked date stored as a number
 * string, and relays the picker's value changes and key releases to the filter's own events.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Management;
using glacier;
using Ionic.Zip;
using System.Resources;


public class DateFilter : FilterBase
{

    DateTimePicker dateTimePicker;

    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;

    public bool FilterIsReady
    {
        get { return true; }
    }

    public string Name
    {
        get { return language.context_date_filter_Name; }
    }
   
    public string Hint
    {
        get { return language.context_date_filter_Hint; }
    }

    /// <summary>
    /// The getter writes DateTime.ToBinary as a decimal string, which keeps the date's Kind; the
    /// setter reverses this, so non-numeric text makes long.Parse throw.
    /// </summary>
    public string Pattern
    {
        get { return dateTimePicker.Value.ToBinary().ToString(); }
        set { dateTimePicker.Value = DateTime.FromBinary(long.Parse(value)); }
    }

    public Control Control
    {
        get { return dateTimePicker; }
    }

    public DateFilter()
    {
        dateTimePicker = new DateTimePicker();
        dateTimePicker.Format = DateTimePickerFormat.Custom;
        dateTimePicker.CustomFormat = language.context_date_filter_CustomFormat;
        dateTimePicker.ShowUpDown = true;
        dateTimePicker.ValueChanged += new EventHandler(filter_changed);
        dateTimePicker.KeyUp += new KeyEventHandler(key_up);
    }

    void filter_changed(object sender, EventArgs e)
    {
        // Raised with this filter as sender and null arguments, unlike key_up, which passes the
        // picker's own sender and arguments through.
        if (FilterChanged != null) FilterChanged(this, null);
    }

    void key_up(object sender, KeyEventArgs e)
    {
        if (KeyUp != null) KeyUp(sender, e);
    }
}
