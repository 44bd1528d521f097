// Stand-in for the Daldevel.Utils library: obfuscation under a key, led by a short HMAC so that
// another key gives null.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Daldevel.Utils
{
    public static class ObfuscationUtils
    {
        private const int TagLength = 8;

        public static string Obfuscate(string value, string key)
        {
            return Convert.ToBase64String(Obfuscate(Encoding.UTF8.GetBytes(value), key));
        }

        public static string Deobfuscate(string value, string key)
        {
            var data = Deobfuscate(Convert.FromBase64String(value), key);
            return data == null ? null : Encoding.UTF8.GetString(data);
        }

        public static byte[] Obfuscate(byte[] data, string key)
        {
            return Tag(data, key).Concat(Mask(data, key)).ToArray();
        }

        public static byte[] Deobfuscate(byte[] data, string key)
        {
            if (data == null || data.Length < TagLength)
            {
                return null;
            }

            var clear = Mask(data.Skip(TagLength).ToArray(), key);
            return Tag(clear, key).SequenceEqual(data.Take(TagLength)) ? clear : null;
        }

        private static byte[] Tag(byte[] data, string key)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                return hmac.ComputeHash(data).Take(TagLength).ToArray();
            }
        }

        private static byte[] Mask(byte[] data, string key)
        {
            using (var sha = SHA256.Create())
            {
                var pad = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                return data.Select((b, i) => (byte)(b ^ pad[i % pad.Length])).ToArray();
            }
        }
    }
}
