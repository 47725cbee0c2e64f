/*
 * Re-indents its text as XML after every change. FormatXml parses the text, writes it indented to
 * a memory stream and reads it back. Text that fails to parse is left exactly as typed.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

public class XmlTextBox : TextBox
{
	protected override void OnTextChanged(EventArgs e)
	{
		base.OnTextChanged(e);
		this.FormatXml();
	}

	private void FormatXml()
	{
		if (string.IsNullOrEmpty(this.Text))
		{
			return;
		}
		using (MemoryStream stream = new MemoryStream())
		{
			using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.Unicode))
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				try
				{
					doc.LoadXml(this.Text);
					writer.Formatting = Formatting.Indented;
					doc.WriteContentTo(writer);
					writer.Flush();
					stream.Flush();
					stream.Position = 0L;
					StreamReader reader = new StreamReader(stream);
					string formatted = reader.ReadToEnd();
					// Assigning Text calls this method again; the comparison ends that loop once
					// the text is already formatted.
					if (formatted != this.Text)
					{
						int caret = this.SelectionStart;
						this.Text = formatted;
						this.SelectionStart = Math.Min(caret, this.Text.Length);
					}
				}
				catch
				{
				}
			}
		}
	}
}
