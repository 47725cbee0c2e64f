/*
 * Encrypts and decrypts UTF-16 text with Rijndael, taking a 32-byte key and a 16-byte IV from
 * PasswordDeriveBytes. The derivation is salted with the ASCII digits of the password's length. No
 * IV is stored in the output, because both directions derive it from the password. Null or empty
 * input yields null, and decryption also yields null on a CryptographicException.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public static class LegacyCipher
{
	public static string EncryptLegacy(string plainText, string password)
	{
		if (string.IsNullOrEmpty(plainText) || string.IsNullOrEmpty(password))
		{
			return null;
		}
		
		using (var algorithm = new RijndaelManaged())
		{
			byte[] plainBytes = Encoding.Unicode.GetBytes(plainText);
			
			// An 8-character password gives the one-byte salt "8"; a 12-character password gives
			// the two bytes of "12".
			byte[] saltBytes = Encoding.ASCII.GetBytes(password.Length.ToString());
			
			using (var keyDerivation = new PasswordDeriveBytes(password, saltBytes))
			{
				// Successive GetBytes calls continue the derived sequence, so the key must be
				// taken before the IV, matching the order in DecryptLegacy.
				using (var encryptor = algorithm.CreateEncryptor(keyDerivation.GetBytes(32), keyDerivation.GetBytes(16)))
				{
					using (var output = new MemoryStream())
					{
						var cryptoStream = new CryptoStream(output, encryptor, CryptoStreamMode.Write);
						
						cryptoStream.Write(plainBytes, 0, plainBytes.Length);
						
						cryptoStream.FlushFinalBlock();
						
						return Convert.ToBase64String(output.ToArray());
					}
				}
			}
		}
	}
	
	public static string DecryptLegacy(string cipherText, string password)
	{
		string result = null;
		
		try
		{
			if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password))
			{
				return result;
			}
			
			using (var algorithm = new RijndaelManaged())
			{
				byte[] cipherBytes = Convert.FromBase64String(cipherText);
				
				byte[] saltBytes = Encoding.ASCII.GetBytes(password.Length.ToString());
				
				using (var keyDerivation = new PasswordDeriveBytes(password, saltBytes))
				{
					using (var decryptor = algorithm.CreateDecryptor(keyDerivation.GetBytes(32), keyDerivation.GetBytes(16)))
					{
						using (var input = new MemoryStream(cipherBytes))
						{
							var cryptoStream = new CryptoStream(input, decryptor, CryptoStreamMode.Read);
							
							// The buffer matches the ciphertext length, which is at least as long
							// as the unpadded plaintext.
							byte[] plainBytes = new byte[cipherBytes.Length];
							
							int count = cryptoStream.Read(plainBytes, 0, plainBytes.Length);
							
							// A read that returns zero bytes leaves the result null.
							if (count > 0)
							{
								result = Encoding.Unicode.GetString(plainBytes, 0, count);
							}
						}
					}
				}
			}
		}
		catch (System.Security.Cryptography.CryptographicException)
		{
		}
		
		return result;
	}
}
