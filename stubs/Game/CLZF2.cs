// Stand-in for CLZF2 (LZF compressor): compresses and decompresses byte arrays, here with
// System.IO.Compression's Deflate; Decompress(Compress(x)) gives x back.
using System.IO;
using System.IO.Compression;

public static class CLZF2
{
    public static byte[] Compress(byte[] inputBytes)
    {
        using (var output = new MemoryStream())
        {
            using (var deflate = new DeflateStream(output, CompressionLevel.Optimal))
            {
                deflate.Write(inputBytes, 0, inputBytes.Length);
            }
            return output.ToArray();
        }
    }

    public static byte[] Decompress(byte[] inputBytes)
    {
        using (var input = new DeflateStream(new MemoryStream(inputBytes), CompressionMode.Decompress))
        using (var output = new MemoryStream())
        {
            input.CopyTo(output);
            return output.ToArray();
        }
    }
}
