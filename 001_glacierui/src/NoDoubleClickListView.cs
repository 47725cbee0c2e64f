/*
 * Handles left double-clicks (0x203) by raising MouseDoubleClick with null arguments.
 */
using System.Windows.Forms;

internal sealed class NoDoubleClickListView: DoubleBufferedListView
{
	protected override void WndProc(ref Message m)
	{
		if (m.Msg == 0x203)
			this.OnMouseDoubleClick(null);
		else base.WndProc(ref m);
	}
}
