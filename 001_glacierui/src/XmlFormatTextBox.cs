/*
 * Each text change reparses the text as XML and replaces it with an indented copy; empty text is
 * skipped.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;

public class XmlFormatTextBox: TextBox
{
	protected override void OnTextChanged(EventArgs e)
	{
		base.OnTextChanged(e);
		this.FormatXml();
	}
	private void FormatXml()
	{
        if( string.IsNullOrEmpty( Text ) )
            return ;

		using (var stream = new MemoryStream())
		using (var writer = new XmlTextWriter(stream, Encoding.Unicode))
		{
			var document = new XmlDocument();
			// No resolver is set, so external resources are not fetched while loading.
			document.XmlResolver = null;
			try
			{
				document.LoadXml(Text);
				writer.Formatting = Formatting.Indented;
				document.WriteContentTo(writer);
				writer.Flush();
				stream.Flush();
				// Rewinds so the reader starts at the written output.
				stream.Position = 0;

				var reader = new StreamReader(stream);
				Text = reader.ReadToEnd();
			}
			catch
			{
				// Any parse or write failure leaves the text as typed.
				return;
			}
		}
	}
}
