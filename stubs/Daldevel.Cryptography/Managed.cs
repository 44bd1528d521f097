// Stand-in for the Daldevel.Cryptography library: Argon2id, and AES-CBC with an HMAC.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Daldevel.Cryptography.Argon2;
using Konscious.Security.Cryptography;

namespace Daldevel.Cryptography
{
    public static class Managed
    {
        private const int IVLength = 16;
        private const int TagLength = 32;

        public static byte[] DeriveKey(byte[] password, Argon2Parameters parameters)
        {
            var argon2 = new Argon2id(password)
            {
                Salt = parameters.Salt,
                Iterations = parameters.Iterations,
                MemorySize = parameters.MemorySize,
                DegreeOfParallelism = parameters.DegreeOfParallelism
            };
            return argon2.GetBytes(32);
        }

        public static byte[] Encrypt(byte[] data, byte[] key, CipherTextVersion version)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = SubKey(key, "encryption");
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    var body = new[] { (byte)version }.Concat(aes.IV).Concat(encryptor.TransformFinalBlock(data, 0, data.Length)).ToArray();
                    return body.Concat(Tag(body, key)).ToArray();
                }
            }
        }

        public static byte[] Decrypt(byte[] data, byte[] key)
        {
            if (data.Length < 1 + IVLength + TagLength || data[0] != (byte)CipherTextVersion.V1)
            {
                throw new CryptographicException("Unknown cipher text.");
            }

            var body = data.Take(data.Length - TagLength).ToArray();
            if (!Tag(body, key).SequenceEqual(data.Skip(body.Length)))
            {
                throw new CryptographicException("The key does not match the cipher text.");
            }

            using (var aes = Aes.Create())
            {
                aes.Key = SubKey(key, "encryption");
                aes.IV = body.Skip(1).Take(IVLength).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                {
                    return decryptor.TransformFinalBlock(body, 1 + IVLength, body.Length - 1 - IVLength);
                }
            }
        }

        private static byte[] Tag(byte[] body, byte[] key)
        {
            using (var hmac = new HMACSHA256(SubKey(key, "authentication")))
            {
                return hmac.ComputeHash(body);
            }
        }

        private static byte[] SubKey(byte[] key, string purpose)
        {
            using (var hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(purpose));
            }
        }
    }
}
