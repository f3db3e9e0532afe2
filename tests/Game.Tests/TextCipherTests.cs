/*
 * Checks that each public static decryption method on TextCipher, called by name through
 * reflection, turns a Base64 AES-CBC reply built here back into the JSON text.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Game.Tests
{
    public class TextCipherTests
    {
        // 32 bytes, so a PaddingMode.None reply needs no padding.
        const string Plain = "{\"Subtitle\":\"ok\",\"Author\":\"me\"}!";

        /// <summary>
        /// Each named method is invoked as static with (cipherText, key) and gets "secret" as is,
        /// so it must arrive at the same 32-byte key PadKey builds.
        /// </summary>
        static string Call(string name, string cipherText, string key) =>
            (string)typeof(TextCipher).GetMethod(name).Invoke(null, new object[] { cipherText, key });

        [Theory]
        [InlineData("DecryptBase64Aligned32", PaddingMode.PKCS7)]
        [InlineData("DecryptUtf8Iv", PaddingMode.PKCS7)]
        [InlineData("DecryptFirstPayload", PaddingMode.PKCS7)]
        [InlineData("DecryptSecondPayload", PaddingMode.PKCS7)]
        [InlineData("DecryptThirdPayload", PaddingMode.PKCS7)]
        [InlineData("DecryptFourthPayload", PaddingMode.PKCS7)]
        [InlineData("DecryptFifthPayload", PaddingMode.PKCS7)]
        [InlineData("DecryptSixthPayload", PaddingMode.None)]
        [InlineData("DecryptSeventhPayload", PaddingMode.None)]
        [InlineData("DecryptEighthPayload", PaddingMode.PKCS7)]
        [InlineData("DecryptNinthPayload", PaddingMode.PKCS7)]
        public void DecryptsAesCbcReply(string name, PaddingMode padding)
        {
            using Aes aes = Aes.Create();
            // PKCS7 adds a full 16-byte block to the 32-byte text, giving 48 bytes of ciphertext;
            // None leaves exactly the two blocks.
            aes.Padding = padding;
            aes.Key = PadKey("secret");
            aes.IV = new byte[16];
            byte[] plain = Encoding.UTF8.GetBytes(Plain);
            string reply = Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            Assert.Equal(Plain, Call(name, reply, "secret"));
        }

        static byte[] PadKey(string key)
        {
            byte[] padded = new byte[32];
            Encoding.UTF8.GetBytes(key).CopyTo(padded, 0);
            return padded;
        }
    }
}
