using System;
using System.Text.RegularExpressions;

public class WildcardRegex : Regex
{
    public WildcardRegex(string pattern) : base(ToWildcardPattern(pattern)) { }

    public WildcardRegex(string pattern, RegexOptions opts) : base(ToWildcardPattern(pattern), opts) { }

    public static string ToWildcardPattern(string pattern)
    {
        // Escape also escapes '|', and the first Replace turns it back, so "*.a|*.b" gives two
        // alternatives; * and ? are the wildcards and the whole string must match.
        return "^(" + Regex.Escape(pattern).Replace(@"\|", "|").Replace(@"\*", ".*").Replace(@"\?", ".") + ")$";
    }
}
