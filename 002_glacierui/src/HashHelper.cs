/*
 * Returns the MD5 digest of a non-empty string's ASCII bytes as text, appending each hash byte in
 * a string-table format; null or empty input returns null.
 */
using System.Security.Cryptography;
using System.Text;

public class HashHelper
{
	public static string ComputeMd5Hex(string a_data)
	{
		if(string.IsNullOrEmpty(a_data))return null;

		byte[] data=Encoding.ASCII.GetBytes(a_data);
		byte[] hash=MD5.Create().ComputeHash(data);
		StringBuilder result=new StringBuilder();

		for(int i=0; i<hash.Length; ++i)
		{
			result.Append(hash[i].ToString(StringTable2.a(20428)));
		}

		return result.ToString();
	}

	/// <summary>
	/// Checks only for 32 characters, not that they are hex digits.
	/// </summary>
	public static bool IsValidMd5Hex(string str){return !string.IsNullOrEmpty(str) && 32==str.Length;}

	// The name another part calls it by.
	public static string ComputeHexHash(string a_data){return ComputeMd5Hex(a_data);}
}
