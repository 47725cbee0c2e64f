/*
 * Wraps a single text box whose text is used directly as a name pattern, with * and ? wildcards as
 * the Hint describes.
 */
using System;
using System.Windows.Forms;

public class TextFilter : FilterBase
{
	public event EventHandler FilterChanged;
	public event KeyEventHandler KeyUp;
	private TextBox textBox;

	public bool FilterIsReady
	{
		// Any non-empty text counts as ready, whether or not it holds a wildcard.
		get { return !String.IsNullOrEmpty( textBox.Text ); }
	}

	public string Name
	{
		get { return "Name matches"; }
	}

	public string Hint
	{
		get { return "* matches 0 or more of any character.  ? matches any 1 character."; }
	}

	public string Pattern
	{
		get { return textBox.Text; }
		set { textBox.Text = value; }
	}

	public Control Control
	{
		get { return textBox; }
	}

	private void OnTextChanged( object sender, EventArgs e )
	{
		EventHandler handler = FilterChanged;
		if( handler == null ) return;
		handler( this, null );
	}

	private void OnKeyUp( object sender, KeyEventArgs e )
	{
		// Key events pass on with the original sender and arguments unchanged.
		KeyEventHandler handler = KeyUp;
		if( handler == null ) return;
		handler( sender, e );
	}
}
