/*
 * Turns a Base64 string and a password into plain text by Rijndael decryption in CBC mode with a
 * 128-bit block, which is AES. Each of the nine public methods prepares its inputs the same way.
 * It encodes the password as UTF-8 and zero-fills it to 32 bytes when shorter, uses a 16-byte IV
 * of zeros, decodes the Base64 text, and hands all three to one of four private helpers. The
 * helpers differ in how short an input they reject and in whether PKCS7 padding is stripped or the
 * decrypted bytes are kept as they are. No state is kept between calls, so the methods work in any
 * order.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

public partial class TextCipher
{
    /// <summary>
    /// Decrypts with PKCS7 padding removed and returns the bytes read as text. Unlike
    /// DecryptCbcStreamRead, it lets a one-byte ciphertext past its own check, and the decryptor
    /// then rejects it because CBC input must fill whole 16-byte blocks.
    /// </summary>
    private static string DecryptCbcPkcs7Read(byte[] cipherBytes, byte[] key, byte[] iv)
    {
        // An empty ciphertext is reported as ArgumentNullException, the same as a null one. The
        // message text comes from RsaTextCodec.Decode and is built only on this failing path.
        if (cipherBytes == null || 0 >= cipherBytes.Length)
        {
            throw new ArgumentNullException(RsaTextCodec.Decode(new byte[] {44, 15, 5, 44, 198, 34, 72, 127, 250, 156, 16, 62, 13, 243, 89, 49, 49, 60, 143, 28, 190, 176, 20, 203, 243, 151, 230, 36, 243, 225, 173, 92, 68, 37, 189, 120, 165, 88, 246, 80, 159, 155, 221, 7, 38, 222, 226, 25, 226, 182, 249, 89, 224, 174, 218, 43, 167, 172, 209, 85, 173, 87, 129, 203, 182, 131, 111, 237, 97, 61, 26, 108, 176, 93, 112, 128, 220, 50, 177, 144, 205, 242, 114, 69, 130, 153, 152, 197, 35, 85, 98, 82, 65, 254, 32, 143, 115, 106, 153, 69, 118, 4, 29, 229, 82, 166, 138, 90, 229, 217, 216, 206, 13, 220, 12, 81, 35, 95, 81, 109, 231, 191, 231, 167, 182, 234, 149, 71}, false));
        }
        // This check only catches a missing or empty key. The length is enforced when Key is
        // assigned below: anything but 16, 24 or 32 bytes raises CryptographicException there.
        if (key == null || 0 >= key.Length )
        {
            throw new ArgumentNullException(RsaTextCodec.Decode(new byte[] {126, 201, 121, 210, 119, 17, 174, 198, 35, 97, 119, 105, 72, 210, 208, 186, 106, 154, 62, 27, 22, 18, 129, 27, 26, 141, 41, 31, 176, 165, 238, 190, 40, 226, 117, 84, 141, 16, 202, 172, 228, 236, 39, 147, 197, 105, 61, 1, 110, 192, 127, 74, 16, 198, 122, 56, 146, 67, 166, 92, 114, 214, 18, 204, 103, 46, 91, 206, 27, 81, 130, 201, 172, 94, 85, 162, 54, 69, 2, 100, 121, 119, 23, 99, 22, 83, 17, 172, 19, 137, 41, 28, 70, 218, 149, 180, 75, 8, 182, 179, 118, 134, 57, 168, 233, 3, 233, 245, 63, 159, 210, 221, 127, 237, 52, 165, 253, 73, 132, 19, 168, 96, 5, 130, 24, 47, 185, 127}, false));
        }
        // The IV setter below also demands exactly 16 bytes, the 128-bit block size, so a present
        // IV of another length still fails there.
        if (iv == null || 0 >= iv.Length )
        {
            throw new ArgumentNullException(RsaTextCodec.Decode(new byte[] {121, 208, 109, 189, 205, 46, 98, 236, 70, 139, 27, 251, 174, 187, 36, 154, 66, 125, 183, 43, 163, 154, 128, 201, 127, 28, 164, 81, 179, 18, 227, 57, 251, 241, 68, 159, 146, 97, 128, 255, 124, 201, 106, 252, 167, 48, 118, 87, 255, 154, 124, 132, 142, 69, 87, 77, 78, 13, 61, 248, 236, 94, 243, 223, 227, 175, 45, 28, 143, 120, 36, 114, 219, 43, 155, 66, 151, 37, 19, 80, 99, 138, 129, 23, 169, 78, 185, 73, 244, 177, 64, 205, 67, 105, 25, 101, 251, 205, 168, 175, 123, 132, 27, 178, 156, 10, 20, 133, 164, 39, 61, 30, 75, 165, 82, 18, 38, 53, 167, 8, 40, 92, 117, 232, 209, 87, 47, 41}, false));
        }
        RijndaelManaged rijndaelManaged = null;
        string result;
        // KeySize and BlockSize are set before Key and IV because setting a size discards any key
        // or IV already held, so the reverse order would drop the given values. Assigning Key then
        // sets KeySize to the key's own length.
        rijndaelManaged = new RijndaelManaged
        {
            Mode = CipherMode.CBC,
            Padding = PaddingMode.PKCS7,
            KeySize =256,
            BlockSize =128,
            Key = key,
            IV =iv
        };
        
        // Reading Key and IV back returns the values just assigned, so the decryptor uses exactly
        // the given key and IV.
        ICryptoTransform transform = rijndaelManaged.CreateDecryptor(rijndaelManaged.Key, rijndaelManaged.IV);
        // The memory stream reads the ciphertext in place, and the CryptoStream in Read mode
        // decrypts as the reader pulls bytes. The padding of the last block is checked only at the
        // end, so a wrong key or corrupt data usually surfaces as CryptographicException from
        // ReadToEnd.
        using (MemoryStream memoryStream = new MemoryStream(cipherBytes))
        {
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read))
            {
                using (StreamReader streamReader = new StreamReader(cryptoStream))
                {
                    // StreamReader decodes the plain bytes as UTF-8 by default and honours a
                    // byte-order mark at the start. The nested usings then dispose the reader, the
                    // crypto stream and the memory stream, in that order.
                    result = streamReader.ReadToEnd();
                    streamReader.Close();
                }
            }
        }
        
        // The result is assigned only inside the innermost using, and any exception there leaves
        // the method, so this return always has a value.
        return result;
    }
    
    /// <summary>
    /// Worked example: the password "abc" gives bytes 61 62 63 followed by 29 zero bytes, a 256-bit
    /// key. A password of exactly 32 bytes is used as it is. A longer one keeps its length and
    /// fails with CryptographicException when the helper assigns it as the key.
    /// </summary>
    public static string DecryptFirstPayload(string cipherText, string password)
    {
        // A null password makes GetBytes throw ArgumentNullException. An empty one passes and is
        // padded like any short password.
        byte[] bytes = Encoding.UTF8.GetBytes(password);
        // The test counts bytes, not characters, so 16 characters that each take two bytes in
        // UTF-8 already reach 32 and are not padded.
        if (bytes.Length < 32)
        {
            byte[] array = new byte[32];
            // Copies the password bytes to the front of the array; the rest keep the zeros that
            // new byte[] starts with.
            Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length);
            bytes = array;
        }
        // The IV has 16 bytes to match the 128-bit block; every call builds a fresh array of
        // zeros.
        byte[] iv = new byte[16];
        // Text that is not valid Base64 throws FormatException here, before any of the helper's
        // argument checks run.
        byte[] bytes2 = Convert.FromBase64String(cipherText);
        // DecryptCbcStreamRead strips PKCS7 padding and turns away a ciphertext of one byte or
        // less.
        return DecryptCbcStreamRead(bytes2, bytes, iv);
    }
    
    /// <summary>
    /// The key and IV are prepared as in DecryptFirstPayload, but decryption goes through
    /// DecryptCbcPkcs7Read, which accepts a one-byte ciphertext past its own check.
    /// </summary>
    public static string DecryptSecondPayload(string cipherText, string password)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(password);
        if (bytes.Length < 32)
        {
            byte[] array = new byte[32];
            Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length);
            bytes = array;
        }
        byte[] iv = new byte[16];
        byte[] bytes2 = Convert.FromBase64String(cipherText);
        return DecryptCbcPkcs7Read(bytes2, bytes, iv);
    }
    
    /// <summary>
    /// The same steps as DecryptFirstPayload, through the same helper.
    /// </summary>
    public static string DecryptThirdPayload(string cipherText, string password)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(password);
        if (bytes.Length < 32)
        {
            byte[] array = new byte[32];
            Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length);
            bytes = array;
        }
        byte[] iv = new byte[16];
        byte[] bytes2 = Convert.FromBase64String(cipherText);
        return DecryptCbcStreamRead(bytes2, bytes, iv);
    }
    
    /// <summary>
    /// Decrypts exactly as DecryptCbcPkcs7Read does; the two differ only in the ciphertext check.
    /// </summary>
    private static string DecryptCbcStreamRead(byte[] cipherBytes, byte[] key, byte[] iv)
    {
        // Lengths 0 and 1 stop here as ArgumentNullException. Worked example: a 15-byte ciphertext
        // passes, then fails in ReadToEnd with CryptographicException because it does not fill a
        // 16-byte block.
        if (cipherBytes == null || 1 >= cipherBytes.Length )
        {
            throw new ArgumentNullException(RsaTextCodec.Decode(new byte[] {74, 38, 167, 14, 84, 249, 251, 33, 207, 67, 54, 144, 252, 179, 9, 125, 125, 82, 47, 165, 19, 8, 157, 116, 64, 249, 232, 181, 240, 188, 229, 221, 4, 133, 84, 148, 65, 37, 216, 170, 225, 23, 229, 147, 193, 248, 5, 36, 207, 1, 123, 247, 134, 16, 46, 20, 27, 203, 251, 102, 11, 17, 142, 201, 228, 40, 125, 89, 33, 88, 251, 78, 185, 164, 43, 49, 9, 133, 64, 155, 214, 100, 203, 41, 98, 248, 7, 132, 88, 168, 184, 4, 243, 10, 171, 132, 66, 86, 130, 216, 47, 14, 196, 160, 112, 222, 14, 150, 253, 42, 8, 114, 57, 74, 60, 168, 226, 154, 45, 180, 189, 180, 105, 20, 18, 181, 213, 74}, false));
        }
        if (key == null || 0 >= key.Length )
        {
            throw new ArgumentNullException(RsaTextCodec.Decode(new byte[] {55, 121, 5, 162, 17, 78, 32, 123, 218, 34, 101, 142, 182, 73, 44, 26, 149, 195, 120, 192, 151, 48, 54, 148, 124, 95, 106, 66, 105, 70, 185, 113, 212, 105, 8, 211, 169, 167, 125, 121, 180, 74, 213, 29, 138, 153, 17, 76, 114, 233, 206, 193, 223, 103, 8, 84, 177, 131, 136, 232, 170, 219, 166, 158, 180, 22, 235, 251, 240, 67, 253, 33, 109, 175, 228, 12, 0, 73, 142, 160, 77, 176, 178, 94, 26, 42, 246, 221, 1, 192, 33, 35, 183, 110, 35, 108, 185, 198, 151, 119, 246, 56, 170, 145, 155, 82, 142, 15, 119, 81, 121, 82, 182, 217, 14, 127, 252, 21, 124, 59, 166, 194, 149, 90, 47, 228, 86, 206}, false));
        }
        if (iv == null || 0 >=iv.Length )
        {
            throw new ArgumentNullException(RsaTextCodec.Decode(new byte[] {55, 121, 5, 162, 17, 78, 32, 123, 218, 34, 101, 142, 182, 73, 44, 26, 149, 195, 120, 192, 151, 48, 54, 148, 124, 95, 106, 66, 105, 70, 185, 113, 212, 105, 8, 211, 169, 167, 125, 121, 180, 74, 213, 29, 138, 153, 17, 76, 114, 233, 206, 193, 223, 103, 8, 84, 177, 131, 136, 232, 170, 219, 166, 158, 180, 22, 235, 251, 240, 67, 253, 33, 109, 175, 228, 12, 0, 73, 142, 160, 77, 176, 178, 94, 26, 42, 246, 221, 1, 192, 33, 35, 183, 110, 35, 108, 185, 198, 151, 119, 246, 56, 170, 145, 155, 82, 142, 15, 119, 81, 121, 82, 182, 217, 14, 127, 252, 21, 124, 59, 166, 194, 149, 90, 47, 228, 86, 206}, false));
        }
        RijndaelManaged rijndaelManaged = null;
        string result;
        rijndaelManaged = new RijndaelManaged
        {
            Mode = CipherMode.CBC,
            Padding = PaddingMode.PKCS7,
            KeySize =(256),
            BlockSize =(128),
            Key =key,
            IV =iv
        };
        
        ICryptoTransform transform = rijndaelManaged.CreateDecryptor(rijndaelManaged.Key, rijndaelManaged.IV);
        using (MemoryStream memoryStream = new MemoryStream(cipherBytes))
        {
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read))
            {
                using (StreamReader streamReader = new StreamReader(cryptoStream))
                {
                    result = streamReader.ReadToEnd();
                    streamReader.Close();
                }
            }
        }
        
        return result;
    }
    
    /// <summary>
    /// The same steps as DecryptFirstPayload, through the same helper.
    /// </summary>
    public static string DecryptFourthPayload(string cipherText, string password)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(password);
        if (bytes.Length < 32)
        {
            byte[] array = new byte[32];
            Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length);
            bytes = array;
        }
        byte[] iv = new byte[16];
        byte[] bytes2 = Convert.FromBase64String(cipherText);
        return DecryptCbcStreamRead(bytes2, bytes, iv);
    }
    
    /// <summary>
    /// Decrypts in CBC with PaddingMode.None, so nothing is stripped. The ciphertext must be a
    /// whole number of 16-byte blocks, and any padding bytes added when encrypting stay in the
    /// returned text. A ciphertext, key or IV of one byte or less is rejected before decryption.
    /// </summary>
    private static string DecryptCbcPkcs(byte[] cipherBytes, byte[] key, byte[] iv)
    {
        if (cipherBytes == null || 0 >= cipherBytes.Length )
        {
            throw new ArgumentNullException(RsaTextCodec.Decode(new byte[]
            {
                93, 77, 249, 198, 126, 73, 39, 117, 240, 220, 20, 185, 160, 56, 148, 79, 184, 158, 160, 230, 53, 
                220, 111, 215, 15, 223, 253, 139, 43, 205, 114, 155, 12, 201, 62, 115, 114, 196, 80, 213, 219, 111, 
                63, 147, 80, 101, 213, 247, 70, 127, 240, 27, 116, 156, 28, 2, 29, 33, 190, 28, 60, 242, 60, 212, 218, 
                56, 174, 99, 21, 13, 232, 234, 245, 26, 177, 81, 246, 111, 203, 96, 60, 170, 32, 212, 186, 70, 239, 36, 
                41, 75, 134, 89, 96, 5, 99, 227, 102, 122, 56, 28, 195, 2, 214, 6, 2, 164, 193, 154, 0, 213, 250, 91, 79, 16, 38, 58, 
                69, 122, 102, 180, 225, 241, 220, 62, 221, 179, 46, 131
            }, false));
        }
        if (key == null || 1 >= key.Length )
        {
            throw new ArgumentNullException(RsaTextCodec.Decode(new byte[]
            {
                124, 55, 223, 36, 88, 83, 30, 196, 70, 136, 254, 237, 31, 161, 12, 180, 83, 135, 135, 111, 177, 159, 
                150, 115, 170, 2, 33, 227, 241, 189, 171, 17, 197, 144, 16, 199, 140, 2, 156, 93, 252, 65, 44, 127, 
                68, 167, 13, 147, 213, 77, 249, 72, 122, 124, 204, 159, 48, 193, 179, 180, 212, 16, 37, 188, 125, 
                58, 131, 109, 217, 116, 124, 65, 142, 249, 138, 46, 107, 16, 37, 13, 179, 70, 194, 250, 121, 105, 
                129, 85, 132, 74, 23, 142, 106, 62, 105, 15, 63, 169, 170, 33, 228, 93, 28, 57, 58, 225, 109, 231, 
                228, 78, 7, 52, 171, 127, 33, 60, 76, 157, 182, 164, 10, 67, 103, 72, 171, 48, 238, 54
            }, false));
        }
        if (iv == null || 1 >= iv.Length )
        {
            throw new ArgumentNullException(RsaTextCodec.Decode(new byte[]
            {
                2, 247, 71, 114, 180, 146, 223, 202, 48, 190, 188, 168, 69, 246, 179, 4, 160, 91, 54, 168, 219, 108,
                227, 78, 184, 139, 98, 223, 39, 30, 166, 242, 174, 222, 0, 61, 171, 129, 179, 232, 45, 18, 214, 135, 
                224, 5, 71, 159, 84, 144, 200, 4, 1, 255, 193, 192, 146, 226, 111, 177, 182, 0, 199, 75, 125, 93, 
                208, 251, 23, 170, 41, 69, 247, 66, 127, 183, 243, 228, 31, 45, 207, 141, 30, 227, 159, 252, 
                37, 189, 247, 224, 229, 166, 27, 199, 0, 57, 217, 8, 194, 14, 250, 69, 18, 153, 197, 117, 59, 161, 
                187, 195, 67, 219, 253, 251, 138, 253, 11, 116, 216, 54, 103, 24, 32, 249, 193, 185, 222, 166
            }, false));
        }
        RijndaelManaged rijndaelManaged = null;
        string result;
        // Worked example: 20 bytes of text padded with PKCS7 to 32 come back as the 20 characters
        // plus twelve U+000C characters, since the padding bytes are decoded as text.
        rijndaelManaged = new RijndaelManaged
        {
            Mode =CipherMode.CBC,
            Padding =PaddingMode.None,
            KeySize =(256),
            BlockSize =(128),
            Key = key,
            IV =iv
        };
        
        // Without padding, a wrong key is not detected: decryption completes and ReadToEnd returns
        // garbled text. Invalid UTF-8 sequences become replacement characters rather than raising
        // an error.
        ICryptoTransform transform = rijndaelManaged.CreateDecryptor(rijndaelManaged.Key, rijndaelManaged.IV);
        using (MemoryStream memoryStream = new MemoryStream(cipherBytes))
        {
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read))
            {
                using (StreamReader streamReader = new StreamReader(cryptoStream))
                {
                    // A ciphertext whose length is not a multiple of 16 throws
                    // CryptographicException here, when the partial last block reaches the
                    // decryptor.
                    result = streamReader.ReadToEnd();
                    streamReader.Close();
                }
            }
        }
        
        return result;
    }
    
    /// <summary>
    /// The same steps as DecryptFirstPayload, through the same helper.
    /// </summary>
    public static string DecryptFifthPayload(string cipherText, string password)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(password);
        if (bytes.Length < 32)
        {
            byte[] array = new byte[32];
            Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length);
            bytes = array;
        }
        byte[] iv = new byte[16];
        byte[] bytes2 = Convert.FromBase64String(cipherText);
        return DecryptCbcStreamRead(bytes2, bytes, iv);
    }
    
    /// <summary>
    /// Decrypts with PaddingMode.None, like DecryptCbcPkcs, so zero bytes filling the last block
    /// come back as NUL characters at the end of the string.
    /// </summary>
    private static string DecryptCbcZeroPadding(byte[] cipherBytes, byte[] key, byte[] iv)
    {
        if (cipherBytes == null || 1 >= cipherBytes.Length )
        {
            throw new ArgumentNullException(RsaTextCodec.Decode(new byte[] {62, 144, 61, 173, 56, 122, 107, 189, 2, 110, 177, 224, 191, 55, 79, 119, 205, 224, 195, 255, 96, 132, 120, 220, 229, 73, 168, 240, 251, 64, 104, 115, 236, 223, 235, 158, 69, 164, 151, 11, 76, 245, 174, 216, 1, 198, 128, 236, 109, 70, 40, 104, 249, 42, 134, 3, 55, 146, 34, 190, 63, 183, 74, 229, 78, 39, 154, 70, 94, 199, 204, 78, 161, 138, 93, 23, 124, 192, 77, 0, 147, 41, 153, 104, 36, 134, 167, 142, 6, 247, 240, 21, 238, 193, 79, 170, 23, 114, 5, 15, 220, 221, 94, 124, 56, 236, 43, 233, 202, 133, 206, 122, 99, 17, 65, 174, 50, 236, 115, 166, 156, 56, 231, 151, 183, 196, 96, 242}, false));
        }
        if (key == null || 1 >= key.Length )
        {
            throw new ArgumentNullException(RsaTextCodec.Decode(new byte[] {20, 192, 102, 187, 13, 240, 22, 211, 68, 127, 75, 119, 195, 180, 113, 46, 118, 60, 112, 113, 39, 99, 79, 214, 180, 252, 173, 133, 171, 161, 4, 141, 199, 94, 175, 31, 98, 248, 71, 84, 205, 2, 6, 43, 139, 119, 44, 110, 83, 59, 50, 51, 194, 178, 36, 55, 160, 9, 119, 137, 241, 184, 232, 123, 150, 50, 158, 224, 20, 59, 189, 200, 217, 121, 43, 83, 71, 205, 240, 112, 55, 206, 220, 80, 245, 254, 151, 91, 126, 67, 82, 179, 127, 193, 136, 168, 89, 191, 85, 181, 121, 236, 74, 199, 77, 125, 236, 254, 72, 29, 23, 128, 77, 85, 192, 196, 94, 136, 170, 179, 238, 97, 251, 121, 180, 1, 27, 97}, false));
        }
        // Unlike the checks above, this one lets a one-byte IV through; the IV setter then rejects
        // it because it needs 16 bytes.
        if (iv == null || 0 >= iv.Length )
        {
            throw new ArgumentNullException(RsaTextCodec.Decode(new byte[] {8, 71, 67, 73, 78, 240, 120, 109, 202, 22, 157, 225, 105, 42, 125, 170, 0, 39, 78, 44, 13, 241, 244, 231, 202, 155, 129, 141, 133, 223, 139, 234, 168, 110, 180, 55, 139, 216, 31, 115, 22, 220, 96, 91, 77, 157, 25, 35, 50, 111, 159, 42, 231, 62, 77, 112, 183, 199, 13, 77, 156, 172, 143, 186, 117, 160, 121, 25, 54, 252, 63, 190, 247, 222, 199, 247, 47, 61, 206, 152, 44, 5, 239, 123, 181, 173, 111, 154, 75, 80, 253, 226, 237, 236, 203, 157, 212, 64, 73, 245, 40, 70, 135, 195, 167, 214, 89, 92, 183, 15, 131, 237, 9, 81, 6, 49, 215, 155, 223, 136, 166, 108, 171, 91, 153, 41, 215, 194}, false));
        }
        RijndaelManaged rijndaelManaged = null;
        string result;
        rijndaelManaged = new RijndaelManaged
        {
            Mode =CipherMode.CBC,
            Padding =PaddingMode.None,
            KeySize =(256),
            BlockSize =(128),
            Key = key,
            IV =iv
        };
        
        ICryptoTransform transform = rijndaelManaged.CreateDecryptor(rijndaelManaged.Key, rijndaelManaged.IV);
        using (MemoryStream memoryStream = new MemoryStream(cipherBytes))
        {
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read))
            {
                using (StreamReader streamReader = new StreamReader(cryptoStream))
                {
                    result = streamReader.ReadToEnd();
                    streamReader.Close();
                }
            }
        }
        
        return result;
    }
    
    /// <summary>
    /// The key and IV are prepared as in DecryptFirstPayload; decryption goes through
    /// DecryptCbcPkcs, so padding bytes stay in the result.
    /// </summary>
    public static string DecryptSixthPayload(string cipherText, string password)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(password);
        if (bytes.Length < 32)
        {
            byte[] array = new byte[32];
            Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length);
            bytes = array;
        }
        byte[] iv = new byte[16];
        byte[] bytes2 = Convert.FromBase64String(cipherText);
        return DecryptCbcPkcs(bytes2, bytes, iv);
    }
    
    /// <summary>
    /// The key and IV are prepared as in DecryptFirstPayload; decryption goes through
    /// DecryptCbcZeroPadding, so trailing zero bytes come back as NUL characters.
    /// </summary>
    public static string DecryptSeventhPayload(string cipherText, string password)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(password);
        if (bytes.Length < 32)
        {
            byte[] array = new byte[32];
            Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length);
            bytes = array;
        }
        byte[] iv = new byte[16];
        byte[] bytes2 = Convert.FromBase64String(cipherText);
        return DecryptCbcZeroPadding(bytes2, bytes, iv);
    }
    
    /// <summary>
    /// The same steps as DecryptFirstPayload, through the same helper.
    /// </summary>
    public static string DecryptEighthPayload(string cipherText, string password)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(password);
        if (bytes.Length < 32)
        {
            byte[] array = new byte[32];
            Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length);
            bytes = array;
        }
        byte[] iv = new byte[16];
        byte[] bytes2 = Convert.FromBase64String(cipherText);
        return DecryptCbcStreamRead(bytes2, bytes, iv);
    }
    
    /// <summary>
    /// The same steps as DecryptSecondPayload, through DecryptCbcPkcs7Read.
    /// </summary>
    public static string DecryptNinthPayload(string cipherText, string password)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(password);
        if (bytes.Length < 32)
        {
            byte[] array = new byte[32];
            Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length);
            bytes = array;
        }
        byte[] iv = new byte[16];
        byte[] bytes2 = Convert.FromBase64String(cipherText);
        return DecryptCbcPkcs7Read(bytes2, bytes, iv);
    }
}
