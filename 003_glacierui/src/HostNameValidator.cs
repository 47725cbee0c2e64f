/*
 * Checks a host name and returns a status code: 0 for valid, 1 for a character outside ASCII
 * letters, digits, '-', '_' and '.', and 2 for null, empty or over 255 characters.
 */
using System.Web;

public class HostNameValidator
{
    private static bool IsDigit(char c)
    {
        return '0' <= c && c <= '9';
    }

    private static bool IsLetter(char c)
    {
        return ('a' <= c && c <= 'z') || ('A' <= c && c <= 'Z');
    }

    public static int ValidateHostName(string text)
    {
        if (string.IsNullOrEmpty(text))
            return 2;

        // A length of 255 still passes, while 256 returns 2.
        if (text.Length > 255)
            return 2;

        char[] chars = text.ToCharArray();
        for (int index = 0; index != chars.Length; ++index)
        {
            char c = chars[index];
            if (!IsLetter(c)
                && '-' != c && '_' != c
                && '.' != c
                && !IsDigit(c))
            {
                return 1;
            }
        }

        return 0;
    }

    public static string GetStatusMessage(int type)
    {
        if (1 == type)
            return "OrderKey is invalid";
        if (2 == type)
            return "OrderKey is null";

        // Code 0 and any unknown code give null.
        return null;
    }
}
