// Stand-in for the Daldevel.Cryptography library.
namespace Daldevel.Cryptography
{
    public enum CipherTextVersion : byte
    {
        V1 = 1,
        Latest = V1
    }
}
