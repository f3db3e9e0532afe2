/*
 * Decodes Base64 ciphertext and decrypts it via DecryptCbcStreamRead with a 32-byte-padded key and
 * 16-byte IV.
 */
using System;
using System.Text;

public partial class TextCipher
{
    public static string DecryptBase64Aligned32(string cipherText, string key)
    {
        byte[] keyBytes = Encoding.UTF8.GetBytes(key);
        byte[] paddedKey;
        // Shorter keys get trailing zero bytes, so a 5-byte key gains 27; longer keys pass
        // unchanged.
        if (keyBytes.Length < 32)
        {
            paddedKey = new byte[32];
            Buffer.BlockCopy(keyBytes, 0, paddedKey, 0, keyBytes.Length);
            keyBytes = paddedKey;
        }
        byte[] iv = new byte[16];
        byte[] cipherBytes = Convert.FromBase64String(cipherText);
        return DecryptCbcStreamRead(cipherBytes, keyBytes, iv);
    }

    /// <summary>
    /// Only forwards to DecryptBase64Aligned32.
    /// </summary>
    public static string DecryptUtf8Iv(string cipherText, string key)
    {
        return DecryptBase64Aligned32(cipherText, key);
    }
}
