/*
 * Text box that reparses its contents as XML on every text change and replaces them with an
 * indented version. Text that fails to parse is left as typed, because the exception is swallowed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;

public class XmlTextBox : TextBox
{
    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        FormatTextBoxXML();
    }

    private void FormatTextBoxXML()
    {
        if (String.IsNullOrEmpty(Text))
            return;
        using (MemoryStream stream = new MemoryStream())
        {
            using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.Unicode))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external references in the text are not resolved.
                    doc.XmlResolver = null;
                    doc.LoadXml(Text);
                    writer.Formatting = Formatting.Indented;
                    doc.WriteContentTo(writer);

                    writer.Flush();

                    stream.Flush();

                    // Rewinds so the reader reads the written output from the start.
                    stream.Position = 0;

                    using (StreamReader sr = new StreamReader(stream))
                    {
                        string formatted = sr.ReadToEnd();
                        // Assigning Text calls OnTextChanged again, and this check ends that
                        // second pass once the output matches the current text.
                        if (formatted != Text)
                        {
                            int caret = SelectionStart;
                            Text = formatted;
                            // The caret is clamped to the new length, e.g. a caret at 50 in text
                            // that is now 40 long moves to 40.
                            SelectionStart = Math.Min(caret, Text.Length);
                        }
                    }
                }
                catch { }
            }
        }
    }
}
