/*
 * Encrypts and decrypts text with a numbered method. CipherFacade sends method 1 to AesCipher and
 * any other value to SecurityBySha1. On decryption it turns a CryptographicException into null and
 * rethrows every other exception. AesCipher derives both the key and the IV from the pass phrase,
 * encrypts the UTF-16 bytes of the text and returns Base64. Its decryption reverses these steps
 * and returns null for empty input or when no bytes were decrypted.
 */
using System;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Chooses the cipher for a given method.
/// </summary>
public static class CipherFacade
{
	#region Security

	public static string Encrypt( string value, string key, int method )
	{
		// Only the value 1 selects AesCipher, so 0, 2 (the value ProfileData passes) or any other
		// number all reach SecurityBySha1.
		if ( 1 == method )
		{
			return AesCipher.EncryptText( value, key );
		}
		else
		{
			return SecurityBySha1.Encrypt( value, key );
		}
	}

	public static string Decrypt( string value, string key, int method )
	{
		try
		{
			if ( 1 == method )
			{
				return AesCipher.DecryptText( value, key );
			}
			else
			{
				return SecurityBySha1.Decrypt( value, key );
			}
		}
		catch ( CryptographicException )
		{
			return null;
		}
		catch ( Exception )
		{
			throw;
		}
	}
	#endregion

}

#region AesCipher

/// <summary>
/// Rijndael cipher with a password-derived key.
/// </summary>
public static class AesCipher
{
	#region Encrypt
	public static string EncryptText( string plainText, string passPhrase )
	{
		if ( string.IsNullOrEmpty( plainText ) ||
			( string.IsNullOrEmpty( passPhrase ) ) )
		{
			return null;
		}

		// The salt is the ASCII digits of the pass phrase length, so "secret" (6 characters) gives
		// the single byte for "6", and DecryptText must build it the same way.
		byte[] initVectorBytes = System.Text.Encoding.ASCII.GetBytes( passPhrase.Length.ToString() );

		RijndaelManaged symmetricKey = new RijndaelManaged();
		PasswordDeriveBytes password = new PasswordDeriveBytes( passPhrase, initVectorBytes );

		// The first GetBytes call yields the 32-byte key and the next yields the 16-byte IV, and
		// DecryptText must request them in this same order.
		ICryptoTransform encryptor = symmetricKey.CreateEncryptor( password.GetBytes( 32 ), password.GetBytes( 16 ) );

		// The text is encoded as UTF-16, so "ab" becomes 4 bytes before padding, and DecryptText
		// decodes with the same encoding.
		byte[] plainTextBytes = System.Text.Encoding.Unicode.GetBytes( plainText );

		MemoryStream memoryStream = new MemoryStream();
		CryptoStream cryptoStream = new CryptoStream( memoryStream, encryptor, CryptoStreamMode.Write );

		cryptoStream.Write( plainTextBytes, 0, plainTextBytes.Length );
		// This writes the final padded block; ToArray called before it would miss that last block.
		cryptoStream.FlushFinalBlock();

		byte[] cipherTextBytes = memoryStream.ToArray();

		memoryStream.Close();
		cryptoStream.Close();

		return Convert.ToBase64String( cipherTextBytes );
	}
	#endregion

	#region Decrypt

	public static string DecryptText( string cipherText, string passPhrase )
	{
		if ( string.IsNullOrEmpty( cipherText ) ||
			 string.IsNullOrEmpty( passPhrase ) )
		{
			return null;
		}

		byte[] initVectorBytes = System.Text.Encoding.ASCII.GetBytes( passPhrase.Length.ToString() );

		RijndaelManaged symmetricKey = new RijndaelManaged();
		PasswordDeriveBytes password = new PasswordDeriveBytes( passPhrase, initVectorBytes );

		ICryptoTransform decryptor = symmetricKey.CreateDecryptor( password.GetBytes( 32 ), password.GetBytes( 16 ) );

		byte[] cipherTextBytes = Convert.FromBase64String( cipherText );

		MemoryStream memoryStream = new MemoryStream( cipherTextBytes );
		CryptoStream cryptoStream = new CryptoStream( memoryStream, decryptor, CryptoStreamMode.Read );

		// The padded plaintext is never longer than the ciphertext, so a buffer of the
		// ciphertext's length is large enough.
		byte[] plainTextBytes = new byte[cipherTextBytes.Length];

		int decryptedByteCount = 0;
		try
		{
			// If Read throws a CryptographicException, the count stays 0 and the method returns
			// null.
			decryptedByteCount = cryptoStream.Read( plainTextBytes, 0, plainTextBytes.Length );
			cryptoStream.Dispose();
		}
		catch ( CryptographicException )
		{
		}
		finally
		{
			memoryStream.Dispose();
		}
		decryptor.Dispose();
		password.Reset();
		symmetricKey.Clear();

		if ( decryptedByteCount == 0 )
		{
			return null;
		}

		// Only the bytes actually read are decoded, which drops the unused tail of the buffer.
		string plainText = System.Text.Encoding.Unicode.GetString( plainTextBytes, 0, decryptedByteCount );

		return plainText;
	}
	#endregion

}
#endregion
