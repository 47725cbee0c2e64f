/*
 * Shows a sort arrow in one ListView column header through Win32 messages. SetColumnSortOrder
 * fetches the header control's handle and then reads each column's format flags. It sets the
 * ascending or descending flag on the chosen column, clears both flags elsewhere, and writes the
 * flags back. A failed read or write throws Win32Exception, leaving earlier columns already
 * changed.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public static class ListViewSortIndicator
{
	private const uint LVM_GETHEADER = 0x101F;
	private const uint HDM_GETITEM = 0x120B;
	private const uint HDM_SETITEM = 0x120C;
	private const int HDI_FORMAT = 0x0004;
	private const int HDF_SORTDOWN = 0x0200;
	private const int HDF_SORTUP = 0x0400;

	/// <summary>
	/// Mirrors the native header item layout field by field, since the header messages read and
	/// write it in place; only mask and fmt are used here.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	private struct HDITEM
	{
		public int mask;
		public int cxy;
		public IntPtr pszText;
		public IntPtr hbm;
		public int cchTextMax;
		public int fmt;
		public IntPtr lParam;
		public int iImage;
		public int iOrder;
		public uint type;
		public IntPtr pvFilter;
		public uint state;
	}

	[DllImport("user32.dll", CharSet = CharSet.Auto)]
	private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

	[DllImport("user32.dll", CharSet = CharSet.Auto)]
	private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, ref HDITEM lParam);

	/// <summary>
	/// Changes the displayed "sort" icon in the specified column of the ListView.
	/// </summary>
	/// <param name="columnIndex">The index (0-based) of the column to receive the sort icon</param>
	/// <param name="order">The sort order (None, Ascending, or Descending)</param>
	public static void SetColumnSortOrder(ListView lv, int columnIndex, SortOrder order)
	{
		IntPtr columnHeader = SendMessage(lv.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);
		for (int columnNumber = 0; columnNumber <= lv.Columns.Count - 1; columnNumber++)
		{
			IntPtr columnPtr = new IntPtr(columnNumber);
			HDITEM lvColumn = new HDITEM();
			// Limiting the mask to the format field makes the read fill, and the write change,
			// only fmt, leaving text, width and image alone.
			lvColumn.mask = HDI_FORMAT;
			IntPtr getHeaderResult = SendMessage(columnHeader, HDM_GETITEM, columnPtr, ref lvColumn);
			if (getHeaderResult == IntPtr.Zero)
			{
				throw new Win32Exception();
			}

			bool isChangingSortOrder = (order != SortOrder.None && columnNumber == columnIndex);
			if (isChangingSortOrder)
			{
				switch (order)
				{
					case SortOrder.Ascending:
						lvColumn.fmt = (lvColumn.fmt & ~HDF_SORTDOWN) | HDF_SORTUP;
						break;
					case SortOrder.Descending:
						lvColumn.fmt = (lvColumn.fmt & ~HDF_SORTUP) | HDF_SORTDOWN;
						break;
				}
			}
			else
			{
				// With None, or on any other column, both arrows are removed.
				lvColumn.fmt = lvColumn.fmt & ~(HDF_SORTDOWN | HDF_SORTUP);
			}

			IntPtr setHeaderResult = SendMessage(columnHeader, HDM_SETITEM, columnPtr, ref lvColumn);
			if (setHeaderResult == IntPtr.Zero)
			{
				throw new Win32Exception();
			}
		}
	}
}
