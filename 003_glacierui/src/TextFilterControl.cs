/*
 * Exposes one TextBox as a pattern filter whose text is the pattern and which is ready once that
 * text is non-empty. Text edits raise FilterChanged with null args, and key releases are forwarded
 * through KeyUp.
 */
using System;
using System.Windows.Forms;

public class TextFilterControl : IPatternFilter
{
	public event EventHandler FilterChanged;
	public event KeyEventHandler KeyUp;
	
	public bool FilterIsReady {
		get {
			return !string.IsNullOrEmpty (this.textBox.Text);
		}
	}
	
	public string Name {
		get {
			return StringTable.a (6474);
		}
	}
	
	public string Hint {
		get {
			return StringTable.a (6471);
		}
	}
	
	public string Pattern {
		get {
			return this.textBox.Text;
		}

		set {
			// When the value differs from the current text, TextChanged fires, so setting Pattern
			// also raises FilterChanged.
			this.textBox.Text = value;
		}
	}

	public Control Control {
		get {
			return this.textBox;
		}
	}

	public TextFilterControl ()
	{
		this.textBox = new TextBox ();
		this.textBox.TextChanged += delegate {
			if (this.FilterChanged != null)
				this.FilterChanged (this, null);
		};
		this.textBox.KeyUp += delegate (object sender, KeyEventArgs e) {
			if (this.KeyUp != null)
				this.KeyUp (sender, e);
		};
	}

	private TextBox textBox;
}
