// Stand-in for the Daldevel.Utils library.
using System.IO;
using System.Text;

namespace Daldevel.Utils
{
    public static class CompressionUtils
    {
        public static byte[] CompressString(string value, CompressionUtilsMode mode)
        {
            using (var input = new MemoryStream(Encoding.UTF8.GetBytes(value)))
            using (var compressed = StreamUtils.GetCompressedGZipStream(input))
            {
                return compressed.ToArray();
            }
        }

        public static byte[] Decompress(byte[] data, CompressionUtilsMode mode)
        {
            using (var input = new MemoryStream(data))
            using (var uncompressed = StreamUtils.GetUncompressedGZipStream(input))
            {
                return uncompressed.ToArray();
            }
        }
    }
}
