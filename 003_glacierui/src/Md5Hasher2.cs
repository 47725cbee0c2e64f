/*
 * Returns the MD5 of a string as text, or null for null or empty input.
 */
using System.Security.Cryptography;
using System.Text;

public static class Md5Hasher2
{
	public static string ComputeMd5Hex(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		MD5 mD = MD5.Create();
		// With ASCII encoding, characters outside ASCII become question marks, so different
		// non-ASCII strings can hash alike.
		byte[] bytes = Encoding.ASCII.GetBytes(text);
		byte[] array = mD.ComputeHash(bytes);
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < array.Length; i++)
		{
			// Each of the 16 hash bytes is formatted with the same string-table format and
			// appended in order.
			stringBuilder.Append(array[i].ToString(StringTable.a(16272)));
		}
		return stringBuilder.ToString();
	}
}
