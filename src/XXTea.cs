/*
 * Encrypt packs the UTF-8 bytes into 32-bit words and adds a last word holding the byte count. It
 * runs the cipher over all the words, count included, and writes them as Base64. Decrypt reverses
 * each step and uses the count word to drop the padding bytes of the last data word. The key is
 * the first 16 UTF-8 bytes of the key string, zero-padded when shorter and cut when longer.
 */
using System;
using System.Text;

/// <summary>
/// The save-file encoding: XXTEA over the UTF-8 text with a 128-bit key taken from the key string,
/// written as Base64.
/// </summary>
public class XXTea
{
    private const uint Delta = 0x9E3779B9;

    public static string Encrypt(string text, string key)
    {
        byte[] data = Encoding.UTF8.GetBytes(text);
        uint[] v = ToUInts(data, true);
        Code(v, KeyOf(key), true);
        return Convert.ToBase64String(ToBytes(v, false));
    }

    public static string Decrypt(string text, string key)
    {
        uint[] v = ToUInts(Convert.FromBase64String(text), false);
        Code(v, KeyOf(key), false);
        return Encoding.UTF8.GetString(ToBytes(v, true));
    }

    private static uint[] KeyOf(string key)
    {
        byte[] bytes = new byte[16];
        byte[] keyBytes = Encoding.UTF8.GetBytes(key);
        Array.Copy(keyBytes, bytes, Math.Min(16, keyBytes.Length));
        return ToUInts(bytes, false);
    }

    /// <summary>
    /// Packs bytes little-endian into words; withLength adds a last word holding the byte count.
    /// </summary>
    private static uint[] ToUInts(byte[] data, bool withLength)
    {
        // Rounds the byte count up to whole words: 5 bytes give 2 words, and the second one is
        // zero-padded.
        int n = (data.Length + 3) / 4;
        uint[] result = new uint[withLength ? n + 1 : n];
        for (int i = 0; i < data.Length; i++)
        {
            // Byte i goes into word i/4 at bit offset 8*(i%4), so the bytes 01 02 03 04 become the
            // word 0x04030201.
            result[i >> 2] |= (uint)data[i] << ((i & 3) << 3);
        }
        if (withLength)
        {
            result[n] = (uint)data.Length;
        }
        return result;
    }

    private static byte[] ToBytes(uint[] data, bool withLength)
    {
        int length = data.Length << 2;
        if (withLength)
        {
            length = (int)data[data.Length - 1];
            // A count read as a negative int, or larger than the preceding words can hold, throws
            // FormatException instead of reading past the array.
            if (length < 0 || length > (data.Length - 1) << 2)
            {
                throw new FormatException("XXTea: bad length");
            }
        }
        byte[] result = new byte[length];
        for (int i = 0; i < length; i++)
        {
            result[i] = (byte)(data[i >> 2] >> ((i & 3) << 3));
        }
        return result;
    }

    private static void Code(uint[] v, uint[] k, bool encrypt)
    {
        int n = v.Length;
        // Empty text yields a single word, the zero count, which is left as it is.
        if (n < 2)
        {
            return;
        }
        uint y, z, sum, e;
        int p;
        // Fewer words get more rounds: 2 words give 32 rounds, and 14 words give 9.
        int rounds = 6 + 52 / n;
        if (encrypt)
        {
            sum = 0;
            z = v[n - 1];
            while (rounds-- > 0)
            {
                sum += Delta;
                e = (sum >> 2) & 3;
                for (p = 0; p < n - 1; p++)
                {
                    y = v[p + 1];
                    z = v[p] += Mx(sum, y, z, p, e, k);
                }
                y = v[0];
                z = v[n - 1] += Mx(sum, y, z, p, e, k);
            }
        }
        else
        {
            // Decryption starts sum at rounds times Delta, wrapped to 32 bits, and subtracts Delta
            // after each round until it reaches zero, undoing the encryption rounds in reverse
            // order.
            sum = unchecked((uint)(rounds * Delta));
            y = v[0];
            while (sum != 0)
            {
                e = (sum >> 2) & 3;
                for (p = n - 1; p > 0; p--)
                {
                    z = v[p - 1];
                    y = v[p] -= Mx(sum, y, z, p, e, k);
                }
                z = v[n - 1];
                y = v[0] -= Mx(sum, y, z, p, e, k);
                sum -= Delta;
            }
        }
    }

    private static uint Mx(uint sum, uint y, uint z, int p, uint e, uint[] k)
    {
        // The key word is chosen by (p & 3) ^ e, where e comes from bits 2 and 3 of sum.
        return (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (k[(p & 3) ^ e] ^ z));
    }
}
