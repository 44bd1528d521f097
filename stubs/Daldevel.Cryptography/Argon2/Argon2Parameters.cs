// Stand-in for the Daldevel.Cryptography library: the Argon2id settings; only the salt varies.
using System.Security.Cryptography;

namespace Daldevel.Cryptography.Argon2
{
    public class Argon2Parameters
    {
        public Argon2Parameters()
        {
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(Salt);
            }
        }

        public byte[] Salt { get; private set; } = new byte[16];

        public int Iterations => 3;

        public int MemorySize => 16384;

        public int DegreeOfParallelism => 2;

        public byte[] ToByteArray()
        {
            return Salt;
        }

        public static Argon2Parameters FromByteArray(byte[] data)
        {
            return new Argon2Parameters { Salt = data };
        }
    }
}
