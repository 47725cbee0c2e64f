/*
 * Combines a numeric spinner and a unit drop-down in one panel that serves as the filter's
 * control. Pattern reads them as a byte count string, and its setter splits a byte count back into
 * a value and a unit. Value edits raise FilterChanged, and key releases in either child are
 * relayed through KeyUp.
 */
using System;
using System.Windows.Forms;

public class SizeFilter : FilterBase
{
	private System.Windows.Forms.NumericUpDown sizeUpDown;
	private System.Windows.Forms.ComboBox unitComboBox;
	private System.Windows.Forms.Panel panel;

	public event EventHandler FilterChanged;
	public event KeyEventHandler KeyUp;

	public bool FilterIsReady => !(string.IsNullOrEmpty(sizeUpDown.Text));
	public string Name => StringResources.GetString(23092);
	public string Hint => StringResources.GetString(23097);

	public string Pattern
	{
		get
		{
			long bytes = 0L;
			// Unit index n scales the spinner value by 1024 to the power n; for example, value 3
			// with index 2 yields 3 * 1048576 = 3145728.
			switch (unitComboBox.SelectedIndex)
			{
				case 0:
					bytes = (long)sizeUpDown.Value;
					break;
				case 1:
					bytes = (long)sizeUpDown.Value * 1024L;
					break;
				case 2:
					bytes = (long)sizeUpDown.Value * 1048576L;
					break;
				case 3:
					bytes = (long)sizeUpDown.Value * 1073741824L;
					break;
				case 4:
					bytes = (long)sizeUpDown.Value * 1099511627776L;
					break;
				// With no unit selected (index -1), this case logs a resource message and the
				// pattern comes back as "0".
				default:
					Logger.Logger.k(StringResources.GetString(23165));
					break;
			}
			return bytes.ToString();
		}
		set
		{
			// Chooses the largest unit that keeps the value under 1024 of it and truncates the
			// remainder: 5000000 bytes is at least 1048576 but under 1073741824, so the spinner
			// gets 4 with index 2, and reading Pattern back gives 4194304.
			var bytes = long.Parse(value);
			if (bytes < 1024L)
			{
				sizeUpDown.Value = (decimal)bytes;
				unitComboBox.SelectedIndex = 0;
				return;
			}
			if (bytes < 1048576L)
			{
				sizeUpDown.Value = (decimal)(bytes / 1024L);
				unitComboBox.SelectedIndex = 1;
				return;
			}
			if (bytes < 1073741824L)
			{
				sizeUpDown.Value = (decimal)(bytes / 1048576L);
				unitComboBox.SelectedIndex = 2;
				return;
			}
			if (bytes < 1099511627776L)
			{
				sizeUpDown.Value = (decimal)(bytes / 1073741824L);
				unitComboBox.SelectedIndex = 3;
				return;
			}
			sizeUpDown.Value = (decimal)(bytes / 1099511627776L);
			unitComboBox.SelectedIndex = 4;
		}
	}

	public Control Control => panel;

	public SizeFilter()
	{
		sizeUpDown = new System.Windows.Forms.NumericUpDown();
		sizeUpDown.Location = new System.Drawing.Point(0, 0);
		sizeUpDown.Width = 140;
		sizeUpDown.Minimum = 0m;
		sizeUpDown.Maximum = new decimal(8388607);
		sizeUpDown.TextChanged += new System.EventHandler(OnSizeTextChanged);
		unitComboBox = new System.Windows.Forms.ComboBox();
		unitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		unitComboBox.Items.AddRange(new object[] { StringResources.GetString(23475), StringResources.GetString(23485), StringResources.GetString(23459), StringResources.GetString(23465), StringResources.GetString(23455) });
		unitComboBox.Width = 120;
		unitComboBox.Left = sizeUpDown.Right + 20;
		// Starts on index 0 so the getter has a unit before the user picks one.
		unitComboBox.SelectedIndex = 0;
		panel = new System.Windows.Forms.Panel();
		panel.Margin = new System.Windows.Forms.Padding(0);
		panel.Padding = new System.Windows.Forms.Padding(0);
		panel.Controls.AddRange(new System.Windows.Forms.Control[] { sizeUpDown, unitComboBox });
		// Both children forward key releases, so KeyUp reports whichever one had focus as sender.
		foreach (System.Windows.Forms.Control control in panel.Controls)
		{
			control.KeyUp += new System.Windows.Forms.KeyEventHandler(OnControlKeyUp);
		}
	}

	private void OnSizeTextChanged(object sender, System.EventArgs e)
	{
		var handler = FilterChanged;
		if (handler == null) return;
		handler(this, null);
	}

	private void OnControlKeyUp(object sender, KeyEventArgs e)
	{
		var handler = KeyUp;
		if (handler == null) return;
		handler(sender, e);
	}
}
