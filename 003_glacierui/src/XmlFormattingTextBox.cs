/*
 * Text box that re-indents its contents as XML whenever the text changes, leaving text that fails
 * to parse untouched.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;

public class XmlFormattingTextBox : TextBox
{
    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        FormatXml();
    }
    private void FormatXml()
    {
        if (String.IsNullOrEmpty(this.Text))
            return;
        StreamReader reader;
        
        using (MemoryStream stream = new MemoryStream())
        using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.Unicode))
        {
            XmlDocument document = new XmlDocument();
            // No resolver, so loading fetches no external DTDs or entities.
            document.XmlResolver = null;
            
            try
            {
                document.LoadXml(this.Text);
                writer.Formatting = Formatting.Indented;
                document.WriteContentTo(writer);
                writer.Flush();
                
                stream.Flush();
                
                // Rewind so the reader reads the formatted output from the start.
                stream.Position = 0;
                
                reader = new System.IO.StreamReader(stream);
                // Assigning Text raises OnTextChanged again, running the formatter on its own
                // output.
                this.Text = reader.ReadToEnd();
            }
            catch
            {
                return;
            }
        }
    }
}
