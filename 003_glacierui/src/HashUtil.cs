/*
 * Hashes a string and returns the hash as text: the text is ASCII-encoded, hashed by HashComputer,
 * and each hash byte is formatted with a resource format string and appended. ComputeShortHash
 * keeps the first eight characters, and IsValidHash checks only that the string is non-empty and
 * 32 characters long.
 */
using System.Text;
using System.Security.Cryptography;

public class HashUtil
{
    public static string ComputeHexHash(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            // Null or empty input yields null rather than a hash.
            return null;
        }

        HashComputer hasher = new HashComputer();
        // Encoding.ASCII turns each non-ASCII character into '?', so such characters hash as '?'.
        byte[] data = Encoding.ASCII.GetBytes(text);
        byte[] hash = hasher.ComputeHash(data);

        StringBuilder builder = new StringBuilder();
        for (int index = 0; index < hash.Length; index++)
        {
            builder.Append(hash[index].ToString(StringResources.GetString(56633)));
        }
        return builder.ToString();
    }

    public static string ComputeShortHash(string text)
    {
        return ComputeHexHash(text).Substring(0, 8);
    }

    public static bool IsValidHash(string hash)
    {
        return string.IsNullOrEmpty(hash) ? false : 32 == hash.Length;
    }
}
