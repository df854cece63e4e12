// The game's LZ4 helper: raw LZ4 blocks (no frame header), decoded with K4os.Compression.LZ4; the caller knows the original length.
using System.IO;
using K4os.Compression.LZ4;

public class LZ4Helper
{
    public static byte[] DeCompress(byte[] src, int len)
    {
        byte[] dst = new byte[len];
        DeCompress(src, len, dst);
        return dst;
    }

    /// <summary>
    /// Writes the len decoded bytes to the start of dst, which may be longer.
    /// </summary>
    public static void DeCompress(byte[] src, int len, byte[] dst)
    {
        int decoded = LZ4Codec.Decode(src, 0, src.Length, dst, 0, len);
        if (decoded != len)
        {
            throw new InvalidDataException("LZ4 block decodes to " + decoded + " bytes, expected " + len);
        }
    }
}
