// Stand-in for the Daldevel.Utils library.
using System.IO;
using System.IO.Compression;

namespace Daldevel.Utils
{
    public static class StreamUtils
    {
        public static MemoryStream GetCompressedGZipStream(Stream stream)
        {
            var result = new MemoryStream();
            using (var gzip = new GZipStream(result, CompressionMode.Compress, true))
            {
                stream.CopyTo(gzip);
            }

            result.Position = 0;
            return result;
        }

        public static MemoryStream GetUncompressedGZipStream(Stream stream)
        {
            var result = new MemoryStream();
            using (var gzip = new GZipStream(stream, CompressionMode.Decompress, true))
            {
                gzip.CopyTo(result);
            }

            result.Position = 0;
            return result;
        }
    }
}
