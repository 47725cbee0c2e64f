/*
 * Provides three password-based string ciphers behind one selector. CipherSelector routes an
 * integer class code to PasswordCipher (1), RijndaelCipher (2) or DesCipher (any other value), and
 * turns a CryptographicException during decryption into null. The DES and Rijndael classes derive
 * the key with Rfc2898DeriveBytes from the password and a fixed salt, keep the random IV the
 * provider creates, and emit base64 of a 4-byte IV length, the IV and the ciphertext.
 * PasswordCipher derives both key and IV from the password, so its output has no header. Each
 * decrypt must be given the same class code and password as the matching encrypt.
 */
using System;
using System.IO;
using System.Security.Cryptography;

public static class CipherSelector
{
    /// <summary>
    /// Any cipherClass other than 1 or 2, including 0 and negative values, falls through to DES, so
    /// an unknown code never throws here.
    /// </summary>
    public static string Encrypt(string clearTextStr, string pwd, int cipherClass)
    {
        if (1 == cipherClass)
        {
            return PasswordCipher.EncryptWithPassword(clearTextStr, pwd);
        }
        else if (2 == cipherClass)
        {
            return RijndaelCipher.EncryptRijndael(clearTextStr, pwd);
        }
        else
        {
            return DesCipher.EncryptDes(clearTextStr, pwd);
        }
    }

    /// <summary>
    /// Only CryptographicException, such as a wrong password or bad padding, becomes null;
    /// ArgumentNullException on empty input, FormatException from bad base64 and SystemException
    /// from a short header all reach the caller.
    /// </summary>
    public static string Decrypt(string cipherTextStr, string pwd, int cipherClass)
    {
        try
        {
            if (1 == cipherClass)
            {
                return PasswordCipher.DecryptWithPassword(cipherTextStr, pwd);
            }
            else if (2 == cipherClass)
            {
                return RijndaelCipher.DecryptRijndael(cipherTextStr, pwd);
            }
            else
            {
                return DesCipher.DecryptDes(cipherTextStr, pwd);
            }
        }
        catch (CryptographicException) { return null; }
        catch (Exception) { throw; }
    }
}

public static class DesCipher
{
    /// <summary>
    /// The derived key depends on these bytes, so changing them makes every existing DES ciphertext
    /// fail to decrypt.
    /// </summary>
    private static byte[] _salt = System.Text.Encoding.ASCII.GetBytes("#5Bya.We");

    /// <summary>
    /// Encrypts the string passed and returns the base64 cipher string
    /// </summary>
    /// <param name="clearTextStr"></param>
    /// <param name="pwd"></param>
    /// <returns></returns>
    public static string EncryptDes(string clearTextStr, string pwd)
    {
        // Empty strings are rejected as well as null ones; callers that want null for empty input
        // must use class 1.
        if (string.IsNullOrEmpty(clearTextStr))
            throw new ArgumentNullException("clearTextStr");
        if (string.IsNullOrEmpty(pwd))
            throw new ArgumentNullException("pwd");

        string rtn = null;
        // This constructor uses 1000 iterations of HMAC-SHA1, so decryption must use the identical
        // password and salt to reach the same key.
        using (Rfc2898DeriveBytes db = new Rfc2898DeriveBytes(pwd, _salt))
        {

            using (DESCryptoServiceProvider rij = new DESCryptoServiceProvider())
            {
                // DES KeySize is 64 bits, so 8 derived bytes form the key; the IV is the
                // provider's random one, which is why it is written into the output.
                rij.Key = db.GetBytes(rij.KeySize / 8);
                using (ICryptoTransform trans = rij.CreateEncryptor(rij.Key, rij.IV))
                {
                
                    using (MemoryStream mS = new MemoryStream())
                    {
                        // Header layout: the IV length as a 4-byte int in machine byte order, then
                        // the IV; for DES that is 4 + 8 = 12 bytes before the ciphertext, and
                        // ReadByteArray parses exactly this.
                        mS.Write(BitConverter.GetBytes(rij.IV.Length), 0, 4);
                        mS.Write(rij.IV, 0, rij.IV.Length);
                        using (StreamWriter streamWriter = new StreamWriter(new CryptoStream(mS, trans, CryptoStreamMode.Write)))
                        {

                            //Write all data to the stream.
                            streamWriter.Write(clearTextStr);
                            // Closing the writer flushes the text as UTF-8 and closes the
                            // CryptoStream, which writes the final padded block; ToArray must come
                            // after this and still works on the closed MemoryStream.
                            streamWriter.Close();
                        }

                        //Return the data from the MemStream as a base64 array of bytes.
                        rtn = Convert.ToBase64String(mS.ToArray());
                    }
                }
            }                    
        }
        return rtn;
    }

    /// <summary>
    /// Deciphers the passed in cipherText with the password and returns the clear text
    /// </summary>
    /// <param name="cipherTextStr"></param>
    /// <param name="pwd"></param>
    /// <returns></returns>
    public static string DecryptDes(string cipherTextStr, string pwd)
    {
        if (string.IsNullOrEmpty(cipherTextStr))
            throw new ArgumentNullException("cipherTextStr");
        if (string.IsNullOrEmpty(pwd))
            throw new ArgumentNullException("pwd");

        string plainText = null;
        using (Rfc2898DeriveBytes db = new Rfc2898DeriveBytes(pwd, _salt))
        {

            using (MemoryStream strmTextStr = new MemoryStream(Convert.FromBase64String(cipherTextStr)))
            {
                using (DESCryptoServiceProvider rij = new DESCryptoServiceProvider())
                {
                    rij.Key = db.GetBytes(rij.KeySize / 8);
                    // Consumes the header written by EncryptDes and leaves the stream at the first
                    // ciphertext byte, where the CryptoStream below starts reading.
                    rij.IV = ReadByteArray(strmTextStr);
                    using (ICryptoTransform trans = rij.CreateDecryptor(rij.Key, rij.IV))
                    {

                        using (StreamReader reader = new StreamReader(new CryptoStream(strmTextStr, trans, CryptoStreamMode.Read)))
                        {

                            // A wrong password usually shows up here as a CryptographicException
                            // on bad padding, which CipherSelector.Decrypt turns into null.
                            plainText = reader.ReadToEnd();
                        }
                    }
                }
            }
        }
        return plainText;

    }

    /// <summary>
    /// gets the iv byte array
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    private static byte[] ReadByteArray(Stream s)
    {
        // Mirrors the encrypt header: bytes 08 00 00 00 on a little-endian machine give length 8,
        // then 8 IV bytes are read. Input shorter than 4 bytes, or shorter than the stated length,
        // throws SystemException, and a negative length makes the array allocation throw.
        byte[] rawLength = new byte[sizeof(int)];
        if (s.Read(rawLength, 0, rawLength.Length) != rawLength.Length)
        {
            throw new SystemException("Stream did not contain properly formatted byte array");
        }

        byte[] buffer = new byte[BitConverter.ToInt32(rawLength, 0)];
        if (s.Read(buffer, 0, buffer.Length) != buffer.Length)
        {
            throw new SystemException("Did not read byte array properly");
        }

        return buffer;
    }                                    
}

public static class RijndaelCipher
{
    private static byte[] _salt = System.Text.Encoding.ASCII.GetBytes("#5Bya.We");

    /// <summary>
    /// Encrypts the string passed in Rijndael Crypto and returns the base64 cipher string
    /// </summary>
    /// <param name="clearTextStr"></param>
    /// <param name="pwd"></param>
    /// <returns></returns>
    public static string EncryptRijndael(string clearTextStr, string pwd)
    {
        if (string.IsNullOrEmpty(clearTextStr))
            throw new ArgumentNullException("clearTextStr");
        if (string.IsNullOrEmpty(pwd))
            throw new ArgumentNullException("pwd");                                

        string cipherStr = null;
        using (Rfc2898DeriveBytes db = new Rfc2898DeriveBytes(pwd, _salt))
        {
            using (RijndaelManaged rij = new RijndaelManaged())
            {
                // RijndaelManaged defaults to a 256-bit key and a 128-bit block, so 32 derived
                // bytes form the key and the random IV is 16 bytes.
                rij.Key = db.GetBytes(rij.KeySize / 8);
                using (ICryptoTransform trans = rij.CreateEncryptor(rij.Key, rij.IV))
                {
                    using (MemoryStream mS = new MemoryStream())
                    {
                        // The header has the same layout as in DesCipher, here 4 + 16 = 20 bytes,
                        // so output from one class cannot be decrypted by the other.
                        mS.Write(BitConverter.GetBytes(rij.IV.Length), 0, 4);
                        mS.Write(rij.IV, 0, rij.IV.Length);
                        using (StreamWriter streamWriter = new StreamWriter(new CryptoStream(mS, trans, CryptoStreamMode.Write)))
                        {

                            //Write all data to the stream.
                            streamWriter.Write(clearTextStr);
                            streamWriter.Close();
                        }

                        //Return the data from the MemStream as a base64 array of bytes.
                        cipherStr = Convert.ToBase64String(mS.ToArray());
                    }
                }
            }
        }

        return cipherStr;
    }

    /// <summary>
    /// Deciphers the passed in cipherText with the password and returns the clear text
    /// </summary>
    /// <param name="cipherTextStr"></param>
    /// <param name="pwd"></param>
    /// <returns></returns>
    public static string DecryptRijndael(string cipherTextStr, string pwd)
    {
        if (string.IsNullOrEmpty(cipherTextStr))
            throw new ArgumentNullException("cipherTextStr");
        if (string.IsNullOrEmpty(pwd))
            throw new ArgumentNullException("pwd");

        string plainText = null;
        using (Rfc2898DeriveBytes db = new Rfc2898DeriveBytes(pwd, _salt))
        {
            using (MemoryStream strmTextStr = new MemoryStream(Convert.FromBase64String(cipherTextStr)))
            {
                using (RijndaelManaged rij = new RijndaelManaged())
                {
                    rij.Key = db.GetBytes(rij.KeySize / 8);
                    // A stored length other than 16 makes this IV assignment throw a
                    // CryptographicException, which the selector maps to null.
                    rij.IV = ReadByteArray(strmTextStr);
                    using (ICryptoTransform trans = rij.CreateDecryptor(rij.Key, rij.IV))
                    {

                        using (StreamReader reader = new StreamReader(new CryptoStream(strmTextStr, trans, CryptoStreamMode.Read)))
                        {

                            plainText = reader.ReadToEnd();
                        }
                    }
                }
            }
        }
        return plainText;

    }

    /// <summary>
    /// gets the iv byte array
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    private static byte[] ReadByteArray(Stream s)
    {
        // This is the same parsing as DesCipher.ReadByteArray, so a change to the header format
        // has to be made in both encrypt methods and both readers.
        byte[] rawLength = new byte[sizeof(int)];
        if (s.Read(rawLength, 0, rawLength.Length) != rawLength.Length)
        {
            throw new SystemException("Stream did not contain properly formatted byte array");
        }

        byte[] buffer = new byte[BitConverter.ToInt32(rawLength, 0)];
        if (s.Read(buffer, 0, buffer.Length) != buffer.Length)
        {
            throw new SystemException("Did not read byte array properly");
        }

        return buffer;
    }            

}

public static class PasswordCipher
{
    /// <summary>
    /// Encrypts the string with a key derived from the password, returns null when either is empty
    /// </summary>
    /// <param name="clearTextStr"></param>
    /// <param name="pwd"></param>
    /// <returns></returns>
    public static string EncryptWithPassword(string clearTextStr, string pwd)
    {
        // Unlike the other two ciphers, null or empty input returns null instead of throwing.
        if (string.IsNullOrEmpty(clearTextStr) || string.IsNullOrEmpty(pwd))
            return null;

        using (RijndaelManaged rij = new RijndaelManaged())
        {
            // The text is encoded as UTF-16, not UTF-8, so DecryptWithPassword must decode with
            // Encoding.Unicode.
            byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearTextStr);
            // The salt is the password length written as ASCII digits; for a 12-character password
            // it is the two bytes of "12".
            byte[] salt = System.Text.Encoding.ASCII.GetBytes(pwd.Length.ToString());

            using (PasswordDeriveBytes db = new PasswordDeriveBytes(pwd, salt))
            {
                // The first 32 derived bytes are the key and the next 16 the IV. Both sides call
                // GetBytes in this order to get the same pair, so no IV is stored in the output.
                using (ICryptoTransform trans = rij.CreateEncryptor(db.GetBytes(32), db.GetBytes(16)))
                {
                    using (MemoryStream mS = new MemoryStream())
                    {
                        CryptoStream cryptoStream = new CryptoStream(mS, trans, CryptoStreamMode.Write);
                        cryptoStream.Write(clearBytes, 0, clearBytes.Length);
                        // This writes the final padded block before ToArray; without it the last
                        // block would be missing from the result.
                        cryptoStream.FlushFinalBlock();
                        return Convert.ToBase64String(mS.ToArray());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deciphers the passed in cipherText with the password, returns null when it cannot
    /// </summary>
    /// <param name="cipherTextStr"></param>
    /// <param name="pwd"></param>
    /// <returns></returns>
    public static string DecryptWithPassword(string cipherTextStr, string pwd)
    {
        string plainText = null;
        try
        {
            // Only CryptographicException is swallowed below; a malformed base64 string still
            // throws FormatException to the caller.
            if (string.IsNullOrEmpty(cipherTextStr) || string.IsNullOrEmpty(pwd))
                return plainText;

            using (RijndaelManaged rij = new RijndaelManaged())
            {
                byte[] cipherBytes = Convert.FromBase64String(cipherTextStr);
                byte[] salt = System.Text.Encoding.ASCII.GetBytes(pwd.Length.ToString());

                using (PasswordDeriveBytes db = new PasswordDeriveBytes(pwd, salt))
                {
                    using (ICryptoTransform trans = rij.CreateDecryptor(db.GetBytes(32), db.GetBytes(16)))
                    {
                        using (MemoryStream mS = new MemoryStream(cipherBytes))
                        {
                            CryptoStream cryptoStream = new CryptoStream(mS, trans, CryptoStreamMode.Read);
                            // The ciphertext is never shorter than the plaintext, so a buffer of
                            // its length is large enough; the result comes from a single Read and
                            // decodes exactly count bytes.
                            byte[] plainBytes = new byte[cipherBytes.Length];
                            int count = cryptoStream.Read(plainBytes, 0, plainBytes.Length);
                            // When zero bytes are decrypted, the result stays null rather than
                            // becoming an empty string.
                            if (count > 0)
                            {
                                plainText = System.Text.Encoding.Unicode.GetString(plainBytes, 0, count);
                            }
                        }
                    }
                }
            }
        }
        catch (CryptographicException) { }
        return plainText;
    }
}
