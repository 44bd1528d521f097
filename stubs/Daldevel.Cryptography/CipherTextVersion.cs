// Stand-in for the Daldevel.Cryptography library: the cipher text formats.
namespace Daldevel.Cryptography
{
    public enum CipherTextVersion : byte
    {
        V1 = 1,
        Latest = V1
    }
}
