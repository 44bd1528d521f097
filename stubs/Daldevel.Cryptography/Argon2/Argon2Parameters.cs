// Stand-in for the Daldevel.Cryptography library.
using System;
using System.IO;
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

        public int Iterations { get; private set; } = 3;

        public int MemorySize { get; private set; } = 16384;

        public int DegreeOfParallelism { get; private set; } = 2;

        public byte[] ToByteArray()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(Iterations);
                writer.Write(MemorySize);
                writer.Write(DegreeOfParallelism);
                writer.Write(Salt.Length);
                writer.Write(Salt);
                return stream.ToArray();
            }
        }

        public static Argon2Parameters FromByteArray(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                var parameters = new Argon2Parameters
                {
                    Iterations = reader.ReadInt32(),
                    MemorySize = reader.ReadInt32(),
                    DegreeOfParallelism = reader.ReadInt32()
                };
                parameters.Salt = reader.ReadBytes(reader.ReadInt32());
                return parameters;
            }
        }
    }
}
