using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Orders by raw character codes, so comparison is case-sensitive and ignores culture. Null and
/// empty strings compare equal to each other and sort before any non-empty string.
/// </summary>
public class NullSafeStringComparer : IComparer<string>
{
    public int Compare(string x, string y)
    {
        /* If both x and y are null or empty, they're equivalent.
         * If either x or y is null or empty and the other
         * isn't, then the empty one is lesser.
         */
        if (string.IsNullOrEmpty(x))
        {
            if (string.IsNullOrEmpty(y))
            {
                return 0;
            }
        }
        if (string.IsNullOrEmpty(x))
        {
            if (!string.IsNullOrEmpty(y))
            {
                return -1;
            }
        }

        if (!string.IsNullOrEmpty(x))
        {
            if (string.IsNullOrEmpty(y))
            {
                return 1;
            }
        }

        /* If x and y are the same string, they're equivalent. */
        if (x == y)
        {
            return 0;
        }

        /* Find the maximum length between the two strings so that
         * even if 1 string is shorter than another, the loop will
         * still compare the two using every character in the
         * longer string, even if the shorter one runs out first.
         */
        int maximumLength = Math.Max(x.Length, y.Length);
        // A string that is a prefix of the other is lesser. For example, "ab" against "abc"
        // matches for two characters, then i reaches 2, which is the length of "ab", so -1 is
        // returned.
        for (int i = 0; i < maximumLength; ++i)
        {
            /* If the iteration counter has run the entire length
             * of either x or y, that one is lesser.
             */
            if (i >= x.Length)
            {
                return -1;
            }
            if (i >= y.Length)
            {
                return 1;
            }

            /* Perform the comparison character by character. */

            if (x[i] > y[i])
            {
                return 1;
            }
            else if (y[i] > x[i])
            {
                return -1;
            }
        }

        /* All characters have been compared and are equal. */
        return 0;
    }
}
