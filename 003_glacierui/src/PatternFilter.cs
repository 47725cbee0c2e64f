/*
 * Wraps a text box as a filter whose text is the pattern and counts as ready once non-empty,
 * relaying text changes through FilterChanged and key releases through KeyUp.
 */
using System;
using System.Windows.Forms;

public class PatternFilter : FilterBase
{
	private TextBox patternTextBox;

	public event EventHandler FilterChanged;
	public event KeyEventHandler KeyUp;

	public bool FilterIsReady => !(string.IsNullOrEmpty(patternTextBox.Text));
	public string Name => StringResources.GetString(23179);
	public string Hint => StringResources.GetString(23280);
	public string Pattern { get => patternTextBox.Text; set => patternTextBox.Text = value; }
	public System.Windows.Forms.Control Control => patternTextBox;

	private void OnPatternTextChanged(object sender, System.EventArgs e)
	{
		var handler = FilterChanged;
		if (handler == null) return;
		// Raises with this filter as sender and null event args, not the text box.
		handler(this, null);
	}

	private void OnControlKeyUp(object sender, KeyEventArgs e)
	{
		var handler = KeyUp;
		if (handler == null) return;
		handler(sender, e);
	}
}
