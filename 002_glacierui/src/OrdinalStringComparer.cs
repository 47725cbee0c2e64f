/*
 * Orders strings by comparing UTF-16 char values one position at a time. Null and empty count as
 * equal and sort before any non-empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class OrdinalStringComparer: IComparer<string>
{
    public int Compare(string x, string y)
    {
        if (String.IsNullOrEmpty(x))
        {
            if (String.IsNullOrEmpty(y))
                return 0;
            else
                return -1;
        }
        if (!String.IsNullOrEmpty(x))
        {
            if (String.IsNullOrEmpty(y))
                return 1;
        }
        if (x == y)
            return 0;

        int ml = Math.Max(x.Length, y.Length);
        int i = 0;
        // A string that is a prefix of the other sorts first: "ab" against "abc" reaches i = 2,
        // where i >= x.Length, and returns -1.
        while (i < ml)
        {
            if (i >= x.Length)
                return -1;
            else if (i >= y.Length)
                return 1;
            else if (x[i] > y[i])
                return 1;
            else if (y[i] > x[i])
                return -1;
            else i++;
        }
        return 0;
    }
}
