/*
 * Routes each call by a method number: 1 uses LegacyCipher, 2 uses RijndaelCipher, and any other
 * value uses DesCipher.
 */
using System;

public static class CryptoDispatcher
{
	public static string Encrypt(string text, string password, int method)
	{
		if (1 == method)
		{
			return LegacyCipher.EncryptLegacy(text, password);
		}
		
		if (2 == method)
		{
			return RijndaelCipher.EncryptRijndael(text, password);
		}
		
		return DesCipher.EncryptDes(text, password);
	}
	
	public static string Decrypt(string text, string password, int method)
	{
		try
		{
			if (1 == method)
			{
				return LegacyCipher.DecryptLegacy(text, password);
			}
			
			if (2 == method)
			{
				return RijndaelCipher.DecryptRijndael(text, password);
			}
			
			return DesCipher.DecryptDes(text, password);
		}
		catch (System.Security.Cryptography.CryptographicException)
		{
			// A CryptographicException, such as a padding failure under a wrong password, becomes
			// a null result; every other exception propagates unchanged.
			return null;
		}
		catch (System.Exception)
		{
			throw;
		}
	}
}
