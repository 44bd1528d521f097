// Stand-in for the Daldevel.Utils library.
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Daldevel.Utils
{
    public static class UnsafeEncryptionUtils
    {
        public static string CreateSHAHash(string value)
        {
            using (var sha = SHA256.Create())
            {
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(value)).Select(b => b.ToString("x2")));
            }
        }
    }
}
