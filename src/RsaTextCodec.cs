/*
 * Turns RSA-processed byte data back into text using only the public key. Each 128-byte block is
 * read as an integer, raised to the public exponent modulo the modulus, stripped of leading zero
 * bytes and decoded as UTF-8, and the pieces are joined. The static constructor derives the block
 * size, exponent and modulus from the key blob before Decode can use them.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Mono.Math;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
public class RsaTextCodec
{
    public static string Decode(byte[] data, bool stripEnclosing)
    {
        if (data.Length == RsaTextCodec.blockSize)
        {
            BigInteger bigInteger = new BigInteger(data);
            byte[] bytes = bigInteger.ModPow(RsaTextCodec.publicExponent, RsaTextCodec.modulus).GetBytes();
            string text = RsaTextCodec.BytesToString(bytes);
            if (stripEnclosing)
            {
                return text.Substring(1, text.Length - 2);
            }
            return text;
        }
        else
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Only whole blocks are read: 300 bytes gives 2 blocks and the last 44 bytes are
            // skipped, while fewer than 128 bytes gives an empty string.
            for (int i = 0; i < data.Length / RsaTextCodec.blockSize; i++)
            {
                byte[] array = new byte[RsaTextCodec.blockSize];
                Buffer.BlockCopy(data, i * RsaTextCodec.blockSize, array, 0, RsaTextCodec.blockSize);
                BigInteger bigInteger2 = new BigInteger(array);
                byte[] bytes = bigInteger2.ModPow(RsaTextCodec.publicExponent, RsaTextCodec.modulus).GetBytes();
                stringBuilder.Append(RsaTextCodec.BytesToString(bytes));
            }
            // Drops the first and last character; text shorter than two characters makes Substring
            // throw.
            if (stripEnclosing)
            {
                string text2 = stringBuilder.ToString();
                return text2.Substring(1, text2.Length - 2);
            }
            return stringBuilder.ToString();
        }
    }

    private static string BytesToString(byte[] bytes)
    {
        int i;
        // Skips leading zero bytes, so an empty or all-zero array yields an empty string.
        for (i = 0; i < bytes.Length; i++)
        {
            if (bytes[i] != 0)
            {
                break;
            }
        }
        if (i != bytes.Length)
        {
            byte[] array = new byte[bytes.Length - i];
            Buffer.BlockCopy(bytes, i, array, 0, bytes.Length - i);
            return Encoding.UTF8.GetString(array);
        }
        return string.Empty;
    }

    static RsaTextCodec()
    {
        // RSA PUBLICKEYBLOB: 20-byte header (exponent at offset 16) followed by the 128-byte little-endian modulus.
        RsaTextCodec.keyBlob = new byte[148];
        RsaTextCodec.blockSize = 128;
        // The exponent is read little-endian from bytes 16 to 18; byte 19 is not used.
        RsaTextCodec.publicExponent = RsaTextCodec.keyBlob[16] | RsaTextCodec.keyBlob[17] << 8 | RsaTextCodec.keyBlob[18] << 16;
        byte[] array2 = new byte[RsaTextCodec.blockSize];
        Buffer.BlockCopy(RsaTextCodec.keyBlob, 20, array2, 0, RsaTextCodec.blockSize);
        // Reversal puts the most significant byte first, the order the BigInteger constructor
        // reads.
        Array.Reverse(array2);
        RsaTextCodec.modulus = new BigInteger(array2);
    }

    private static byte[] keyBlob;

    private static int blockSize;

    private static int publicExponent;

    private static BigInteger modulus;
}
