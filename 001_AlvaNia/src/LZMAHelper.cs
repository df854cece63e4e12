// The game's LZMA helper: the LZMA SDK's .lzma layout (5 property bytes, the original size as 8 little-endian bytes, then the stream), decoded with SharpCompress.
using System;
using System.Buffers.Binary;
using System.IO;
using SharpCompress.Compressors.LZMA;

public class LZMAHelper
{
    /// <summary>
    /// Decodes src into the file outPath; its folder must exist. An original size of 0 gives an empty file.
    /// </summary>
    public static void DeCompress(byte[] src, string outPath)
    {
        byte[] properties = new byte[5];
        Array.Copy(src, 0, properties, 0, 5);
        long outSize = BinaryPrimitives.ReadInt64LittleEndian(src.AsSpan(5, 8));
        using (MemoryStream input = new MemoryStream(src, 13, src.Length - 13))
        using (LzmaStream lzma = new LzmaStream(properties, input, src.Length - 13, outSize))
        using (FileStream output = new FileStream(outPath, FileMode.Create))
        {
            if (outSize > 0)
            {
                lzma.CopyTo(output);
            }
        }
    }
}
