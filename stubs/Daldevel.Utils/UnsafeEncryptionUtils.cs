// Stand-in for the Daldevel.Utils library.
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Daldevel.Utils
{
    public static class UnsafeEncryptionUtils
    {
        /// <summary>
        /// The SHA-256 of the UTF-8 text, as lowercase hex.
        /// </summary>
        public static string CreateSHAHash(string value)
        {
            using (var sha = SHA256.Create())
            {
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(value)).Select(b => b.ToString("x2")));
            }
        }
    }
}
