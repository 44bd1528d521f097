/*
 * Applies a keyed byte transform from a utility class and its inverse: one direction takes a
 * stream and returns a new memory stream, the other works on byte arrays.
 */
using Daldevel.Utils;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class UnsafeEncryptionManager
    {
        public static Stream Obfuscate(Stream stream, string key)
        {
            using (var buffer = new MemoryStream())
            {
                // Reads the input from its current position to the end into memory; the returned
                // stream starts at position 0 and belongs to the caller.
                stream.CopyTo(buffer);
                return new MemoryStream(ObfuscationUtils.Obfuscate(buffer.ToArray(), key));
            }
        }

        public static byte[] Deobfuscate(byte[] data, string key)
        {
            return ObfuscationUtils.Deobfuscate(data, key);
        }
    }
}
