/*
 * Encrypts and decrypts strings with DES under a key derived by PBKDF2 (Rfc2898DeriveBytes) from
 * the password and a static salt. The Base64 output holds a 4-byte IV length, the IV itself, then
 * the encrypted text. Decryption reads that header with ReadIv and then streams the rest through a
 * CryptoStream. Both directions derive the key from the one salt field, so they produce matching
 * keys.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public static class DesCipher
{
	/// <summary>
	/// Changing this salt changes every derived key, so data encrypted earlier could no longer be
	/// decrypted.
	/// </summary>
	private static byte[] salt = Encoding.ASCII.GetBytes(StringResources.GetString(56630));
	
	public static string EncryptDes(string plainText, string password)
	{
		if (string.IsNullOrEmpty(plainText))
		{
			throw new ArgumentNullException(StringResources.GetString(56766));
		}
		
		if (string.IsNullOrEmpty(password))
		{
			throw new ArgumentNullException(StringResources.GetString(56740));
		}
		
		string result = null;
		
		using (var keyDerivation = new Rfc2898DeriveBytes(password, salt))
		{
			using (var algorithm = new DESCryptoServiceProvider())
			{
				// DES KeySize is 64 bits, so 8 derived bytes form the key, and the IV stays the
				// random one the provider generated.
				algorithm.Key = keyDerivation.GetBytes(algorithm.KeySize / 8);
				
				using (var encryptor = algorithm.CreateEncryptor(algorithm.Key, algorithm.IV))
				{
					using (var output = new MemoryStream())
					{
						// BitConverter uses machine byte order, and ReadIv reads the length back
						// the same way.
						output.Write(BitConverter.GetBytes(algorithm.IV.Length), 0, 4);
						
						output.Write(algorithm.IV, 0, algorithm.IV.Length);
						
						using (var writer = new StreamWriter(new CryptoStream(output, encryptor, CryptoStreamMode.Write)))
						{
							writer.Write(plainText);
							
							// Closing the writer also closes the CryptoStream, which flushes the
							// final padded block into output; ToArray still works on the closed
							// MemoryStream.
							writer.Close();
						}
						
						result = Convert.ToBase64String(output.ToArray());
					}
				}
			}
		}
		
		return result;
	}
	
	public static string DecryptDes(string cipherText, string password)
	{
		if (string.IsNullOrEmpty(cipherText))
		{
			throw new ArgumentNullException(StringResources.GetString(56727));
		}
		
		if (string.IsNullOrEmpty(password))
		{
			throw new ArgumentNullException(StringResources.GetString(56740));
		}
		
		string result = null;
		
		using (var keyDerivation = new Rfc2898DeriveBytes(password, salt))
		{
			using (var input = new MemoryStream(Convert.FromBase64String(cipherText)))
			{
				using (var algorithm = new DESCryptoServiceProvider())
				{
					algorithm.Key = keyDerivation.GetBytes(algorithm.KeySize / 8);
					
					// ReadIv consumes the prefix and the IV, leaving the stream at the first
					// ciphertext byte, which is where the CryptoStream must start.
					algorithm.IV = ReadIv(input);
					
					using (var decryptor = algorithm.CreateDecryptor(algorithm.Key, algorithm.IV))
					{
						var cryptoStream = new CryptoStream(input, decryptor, CryptoStreamMode.Read);
						
						var reader = new StreamReader(cryptoStream);
						
						result = reader.ReadToEnd();
					}
				}
			}
		}
		
		return result;
	}
	
	private static byte[] ReadIv(Stream stream)
	{
		byte[] lengthBytes = new byte[4];
		
		if (stream.Read(lengthBytes, 0, lengthBytes.Length) != lengthBytes.Length)
		{
			throw new SystemException(StringResources.GetString(56732));
		}
		
		// The length comes from the input itself; for output from EncryptDes it is 8, the DES
		// block size.
		var iv = new byte[BitConverter.ToInt32(lengthBytes, 0)];
		
		if (stream.Read(iv, 0, iv.Length) != iv.Length)
		{
			throw new SystemException(StringResources.GetString(56791));
		}
		
		return iv;
	}
}
