/*
 * Turns raw left double-click messages into OnMouseDoubleClick calls instead of the base handling.
 */
using System.Windows.Forms;


sealed class DoubleClickForwarder : BaseListView {
	private const int WM_LBUTTONDBLCLK = 0x0203;

	protected override void WndProc(ref Message m) {
		if (m.Msg == WM_LBUTTONDBLCLK) {
			OnMouseDoubleClick(null);
			return;
		}
		base.WndProc(ref m);
	}
}
