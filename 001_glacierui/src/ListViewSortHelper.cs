/*
 * Sets the sort arrow in a list view header. The header handle is obtained with LVM_GETHEADER;
 * each column's item is read, its two sort flags adjusted, and written back. Any read or write
 * returning zero throws Win32Exception.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public static class ListViewSortHelper
{
	// The name another part calls it by.
	public static void SetSortIndicator(ListView listView, int columnIndex, SortOrder order) { SetColumnSortOrder(listView, columnIndex, order); }

	public static void SetColumnSortOrder(ListView listView, int columnIndex, SortOrder order)
	{
		EnvironmentInfo.HeaderItem item = new EnvironmentInfo.HeaderItem();
		// 0x1000 + 0x1f is LVM_GETHEADER; the result is the header handle for every column below.
		IntPtr header = EnvironmentInfo.t(listView.Handle, 0x1000 + 0x1f,
			IntPtr.Zero, IntPtr.Zero);
		for (var column = 0;
			column <= listView.Columns.Count - 1; column++)
		{
			var columnPtr = new IntPtr(column);
			item = new EnvironmentInfo.HeaderItem();
			item.dkv = EnvironmentInfo.HeaderItem.a.a;
			// 0x1200 + 0xb is HDM_GETITEM, read into a fresh item each column.
			if (EnvironmentInfo.u(header, 0x1200 + 0xb, columnPtr, ref item) == IntPtr.Zero)
				throw new Win32Exception();
			// Only the requested column gets a flag; with None, or an index outside the columns,
			// every column ends with both flags cleared.
			if (order != SortOrder.None && column == columnIndex)
			{
				switch (order)
				{
				case SortOrder.Ascending:
					item.f &= ~EnvironmentInfo.HeaderItem.HeaderItemFormat.a;
					item.f |= EnvironmentInfo.HeaderItem.HeaderItemFormat.b;
					break;
				case SortOrder.Descending:
					item.f &= ~EnvironmentInfo.HeaderItem.HeaderItemFormat.b;
					item.f |= EnvironmentInfo.HeaderItem.HeaderItemFormat.a;
					break;
				}
			}
			else item.f &= ~(EnvironmentInfo.HeaderItem.HeaderItemFormat.b | EnvironmentInfo.HeaderItem.HeaderItemFormat.a);

			// 0x1200 + 0xc is HDM_SETITEM, storing the changed format.
			if (EnvironmentInfo.u(header, 0x1200 + 0xc, columnPtr, ref item) == IntPtr.Zero)
				throw new Win32Exception();
		}
	}
}
