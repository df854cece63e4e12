// Stand-in for the Xxtea library's XXTea: the XXTEA block cipher (Wheeler & Needham's corrected block TEA).
using System;

namespace Xxtea
{
    /// <summary>
    /// The key is the first 16 bytes of the given key, padded with zero bytes when shorter. Bytes are
    /// read into 32-bit words little-endian, the last word zero-padded. Encrypt appends the data length
    /// as one more word before enciphering, so Decrypt can cut the padding off again; Decrypt returns
    /// null when that length word does not fit the data (wrong key or not XXTEA data). Empty data is
    /// returned as it is.
    /// </summary>
    public static class XXTea
    {
        private const uint Delta = 0x9e3779b9;

        public static byte[] Encrypt(byte[] data, byte[] key)
        {
            if (data.Length == 0) return data;
            uint[] v = ToWords(data, true);
            EncryptBlock(v, ToWords(FixKey(key), false));
            return ToBytes(v, false);
        }

        public static byte[] Decrypt(byte[] data, byte[] key)
        {
            if (data.Length == 0) return data;
            uint[] v = ToWords(data, false);
            DecryptBlock(v, ToWords(FixKey(key), false));
            return ToBytes(v, true);
        }

        private static uint Mx(uint sum, uint y, uint z, int p, uint e, uint[] k)
        {
            return (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (k[(p & 3) ^ e] ^ z));
        }

        private static void EncryptBlock(uint[] v, uint[] k)
        {
            int n = v.Length;
            if (n < 2) return;
            uint z = v[n - 1], y, sum = 0, e;
            int rounds = 6 + 52 / n;
            while (rounds-- > 0)
            {
                sum += Delta;
                e = (sum >> 2) & 3;
                int p;
                for (p = 0; p < n - 1; p++)
                {
                    y = v[p + 1];
                    z = v[p] += Mx(sum, y, z, p, e, k);
                }
                y = v[0];
                z = v[n - 1] += Mx(sum, y, z, p, e, k);
            }
        }

        private static void DecryptBlock(uint[] v, uint[] k)
        {
            int n = v.Length;
            if (n < 2) return;
            uint z, y = v[0], e;
            int rounds = 6 + 52 / n;
            uint sum = (uint)rounds * Delta;
            while (sum != 0)
            {
                e = (sum >> 2) & 3;
                int p;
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

        private static byte[] FixKey(byte[] key)
        {
            var fixedKey = new byte[16];
            Array.Copy(key, fixedKey, Math.Min(key.Length, 16));
            return fixedKey;
        }

        private static uint[] ToWords(byte[] data, bool appendLength)
        {
            int n = (data.Length + 3) >> 2;
            uint[] words = new uint[appendLength ? n + 1 : n];
            for (int i = 0; i < data.Length; i++)
            {
                words[i >> 2] |= (uint)data[i] << ((i & 3) << 3);
            }
            if (appendLength) words[n] = (uint)data.Length;
            return words;
        }

        private static byte[] ToBytes(uint[] words, bool lengthAppended)
        {
            long length = (long)words.Length << 2;
            if (lengthAppended)
            {
                long m = words[words.Length - 1];
                length -= 4;
                if (m < length - 3 || m > length) return null;
                length = m;
            }
            byte[] bytes = new byte[length];
            for (int i = 0; i < length; i++)
            {
                bytes[i] = (byte)(words[i >> 2] >> ((i & 3) << 3));
            }
            return bytes;
        }
    }
}
