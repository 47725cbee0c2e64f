using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// How a grid header or cell draws its text: the colours, the room kept around the text, and the
/// text's flags. A transparent back colour leaves the background as it is.
/// </summary>
public class CellFormat
{
    public Color BackColor = Color.Transparent;

    public Color ForeColor = SystemColors.ControlText;

    public Padding Padding = new Padding(2, 0, 2, 0);

    /// <summary>
    /// The text sits on one line, at the left and centred in height.
    /// </summary>
    public TextFormatFlags GetTextFormatFlags()
    {
        return TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine;
    }
}
