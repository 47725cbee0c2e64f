/// <summary>
/// Produces a lowercase hex MD5 digest of text and tests whether a string has a digest's length;
/// null or empty input yields null or false.
/// </summary>
public class Md5Hasher
{
    public static string ComputeMd5Hash(string text)
    {
        if (((string.IsNullOrEmpty(text))) == (false))
        {
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            int index = 0;
            
            // ASCII encoding turns each non-ASCII character into '?', so such strings can hash
            // alike.
            byte[] input = System.Text.Encoding.ASCII.GetBytes(text);
            byte[] hash = md5.ComputeHash(input);
            while ((((index < hash.Length)) != (false)))
            {
                // "x2" writes two lowercase hex digits per byte, so 16 hash bytes become 32
                // characters.
                builder.Append(hash[index].ToString("x2"));
                index += 1;
            }
            return builder.ToString();
        }
        else
        {
            return null;
        }
    }
    
    public static bool IsMd5Hash(string text)
    {
        if (((!(string.IsNullOrEmpty(text)))) != (false))
        {
                // Only the length is checked, so any 32-character string passes.
                if (text.Length == 32)
                    return true;
                else
                    return false;
        }
        else
            return false;
    }
}
