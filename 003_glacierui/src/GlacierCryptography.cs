using System;
using System.Linq;
using System.Text;

using System.Security.Cryptography;
using System.IO;

public static class Cipher
{
    public static string Encrypt(string source, string cryptoKey, int order)
    {
        if (1 == order)
        {
            return RijndaelCipher.Encrypt(source, cryptoKey);
        }
        else
        {
            return JpnCipher.Encrypt(source, cryptoKey);
        }
    }
    
    public static string Decrypt(string source, string cryptoKey, int order)
    {
        try
        {
            if (1 == order)
            {
                return RijndaelCipher.Decrypt(source, cryptoKey);
            }
            else
            {
                return JpnCipher.Decrypt(source, cryptoKey);
            }
        }
        catch (System.Security.Cryptography.CryptographicException)
        {
            return null;
            // 失敗っぽかったら、nullを返す
        }
        catch (System.Exception)
        {
            throw;
            // 失敗っぽくなかったら、例外を投げる
        }
    }
}

public static class RijndaelCipher
{
    // 第1引数に暗号化したい文字列、第2引数にキーを放り込んでください。
    // 暗号化された文字列が返却されます。
    public static string Encrypt(string source, string cryptoKey)
    {
        // nullチェック
        if ((string.IsNullOrEmpty(source)) || (string.IsNullOrEmpty(cryptoKey)))
        {
            // もし引数がnullなら、nullを返します。
            return null;
        }

        // もとの文字列と暗号化された文字列の変数
        byte[] originalStrings;
        byte[] encryptedMemories;

        RijndaelManaged rijndael = new RijndaelManaged();

        // 指定された文字列から32バイト、および16バイトの配列を取得し、それぞれキーとしてCryptoStreamに流し込む変数。
        PasswordDeriveBytes passwordDeriveBytes;
        ICryptoTransform encryptor;

        // 暗号化した文字列をBase64に変換して返す
        string retSrt = null;

        // 文字列をバイト配列に変換
        originalStrings = Encoding.Unicode.GetBytes(source);

        byte[] saltBkup = System.Text.Encoding.ASCII.GetBytes(cryptoKey.Length.ToString());
        passwordDeriveBytes = new PasswordDeriveBytes(cryptoKey, saltBkup);
        encryptor = rijndael.CreateEncryptor(passwordDeriveBytes.GetBytes(32), passwordDeriveBytes.GetBytes(16));
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (CryptoStream cStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cStream.Write(originalStrings, 0, originalStrings.Length);
                cStream.FlushFinalBlock();
                encryptedMemories = memoryStream.ToArray();
            }
        }
        retSrt = Convert.ToBase64String(encryptedMemories);

        return retSrt;
    }

    // 第1引数に復号化したい文字列、第2引数にキーを放り込んでください。
    // 復号化された文字列が返却されます。
    public static string Decrypt(string source, string cryptoKey)
    {
        // nullチェック
        if ((string.IsNullOrEmpty(source)) || (string.IsNullOrEmpty(cryptoKey)))
        {
            // もし引数がnullなら、nullを返します。
            return null;
        }

        // もとの文字列と暗号化された文字列の変数
        byte[] crystalStrings;
        byte[] decryptedMemories;

        RijndaelManaged rijndael = new RijndaelManaged();


        // 指定された文字列から32バイト、および16バイトの配列を取得し、それぞれキーとしてCryptoStreamに流し込む変数。
        PasswordDeriveBytes passwordDeriveBytes;
        ICryptoTransform decryptor;

        // 復号化した文字列を返す
        string deryptedString;

        int count = 0;

        // バイト配列に変換。
        crystalStrings = Convert.FromBase64String(source);

        byte[] saltBkup = System.Text.Encoding.ASCII.GetBytes(cryptoKey.Length.ToString());
        passwordDeriveBytes = new PasswordDeriveBytes(cryptoKey, saltBkup);
        decryptor = rijndael.CreateDecryptor(passwordDeriveBytes.GetBytes(32), passwordDeriveBytes.GetBytes(16));
        MemoryStream decryptMemoryStream = new MemoryStream(crystalStrings);
        CryptoStream cStream = new CryptoStream(decryptMemoryStream, decryptor, CryptoStreamMode.Read);
        decryptedMemories = new byte[crystalStrings.Length];

        try
        {
            count = cStream.Read(decryptedMemories, 0, decryptedMemories.Length);
            cStream.Dispose();
        }
        catch (CryptographicException)
        {
        }
        finally
        {
            decryptMemoryStream.Dispose();
        }
        decryptor.Dispose();
        passwordDeriveBytes.Reset();
        rijndael.Clear();

        if (0 == count)
        {
            return null;
        }

        deryptedString = Encoding.Unicode.GetString(decryptedMemories, 0, count);

        return deryptedString;
    }
}
