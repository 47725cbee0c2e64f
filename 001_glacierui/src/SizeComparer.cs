/*
 * Orders entries by ascending Size, placing null entries before all others and treating two nulls
 * as equal.
 */
using System.Collections.Generic;

public class SizeComparer : IComparer<CatalogEntry>
{
	public int Compare(CatalogEntry x, CatalogEntry y)
	{
		if (x == null && y == null)
		{
			return 0;
		}

		if (x == null && y != null)
		{
			return -1;
		}

		if (x != null && y == null)
		{
			return 1;
		}

		if (x.Size == y.Size)
		{
			return 0;
		}
		else if (x.Size < y.Size)
		{
			return -1;
		}
		else
		{
			return 1;
		}
	}
}
