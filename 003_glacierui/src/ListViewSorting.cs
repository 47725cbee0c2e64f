/*
 * Shows a sort arrow on one list view column and clears it from every other column. For each
 * column it reads the header item's format, changes its sort bits and writes it back. A failed
 * read or write throws Win32Exception, which can leave earlier columns already changed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public static class ListViewSorting
{
	public static void SetSortIndicator(ListView lvw, int columnIndex, SortOrder sortOrder)
	{
		IntPtr currentHeader = EnvironmentCheck.SendMessage(lvw.Handle, 4127u, IntPtr.Zero, IntPtr.Zero);
		for (int column = 0; column <= lvw.Columns.Count - 1; column++)
		{
			IntPtr columnPtr = new IntPtr(column);
			EnvironmentCheck.HeaderItem columnInfo = default(EnvironmentCheck.HeaderItem);
			columnInfo.Mask = 4;
			if (EnvironmentCheck.SendHeaderItemMessage(currentHeader, 4619u, columnPtr, ref columnInfo) == IntPtr.Zero)
			{
				throw new Win32Exception();
			}
			if (sortOrder != SortOrder.None && column == columnIndex)
			{
				switch (sortOrder)
				{
				case SortOrder.Ascending:
					columnInfo.Format &= -513;
					columnInfo.Format |= 1024;
					break;
				case SortOrder.Descending:
					columnInfo.Format &= -1025;
					columnInfo.Format |= 512;
					break;
				}
			}
			else
			{
				// -1537 equals ~(512|1024), so this clears both sort bits at once.
				columnInfo.Format &= -1537;
			}
			if (EnvironmentCheck.SendHeaderItemMessage(currentHeader, 4620u, columnPtr, ref columnInfo) == IntPtr.Zero)
			{
				throw new Win32Exception();
			}
		}
	}
}
