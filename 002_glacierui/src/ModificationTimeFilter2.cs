/*
 * Wraps a DateTimePicker as a file filter whose pattern is the chosen date-time, stored as the
 * decimal text of DateTime.ToBinary. Picker value changes raise FilterChanged, and key releases
 * are passed on through KeyUp.
 */
using System;
using System.Windows.Forms;

public class ModificationTimeFilter2 
	: FileFilter2
{
	private DateTimePicker picker;

	public event EventHandler FilterChanged;
	public event KeyEventHandler KeyUp;

	public bool FilterIsReady { get { return true; } }
	public string Name { get { return StringTable2.a(8001); } }
	public string Hint { get { return StringTable2.a(8052); } }
	public string Pattern { 
		get 
		{ 
			// The ToBinary encoding keeps the DateTimeKind, so the setter's FromBinary gets back
			// the same value and kind.
			return this.picker.Value.ToBinary().ToString(); 
		} 
		set 
		{ 
			// The value must be a decimal long, or long.Parse throws.
			this.picker.Value = DateTime.FromBinary(long.Parse(value)); 
		}
	}
	public Control Control { get { return this.picker; } }

	public ModificationTimeFilter2 ()
	{
		this.picker = new DateTimePicker();
		this.picker.Format = DateTimePickerFormat.Custom;
		this.picker.CustomFormat = StringTable2.a(8025);
		this.picker.ShowUpDown = true;
		this.picker.ValueChanged += new EventHandler(this.OnValueChanged);
		this.picker.KeyUp += new KeyEventHandler(this.OnKeyUp);
	}

	private void OnValueChanged (object sender, EventArgs e)
	{
		if (this.FilterChanged != null) {
			this.FilterChanged (this, null);
		}
	}

	private void OnKeyUp (object sender, KeyEventArgs e)
	{
		if (this.KeyUp != null) {
			// The picker, not this filter, is passed on as the sender.
			this.KeyUp (sender, e);
		}
	}
}
