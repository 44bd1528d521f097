// Stand-in for the PasswordManagerAccess library: where the caller keeps what a sign-in remembers.
namespace PasswordManagerAccess.Common
{
    public interface ISecureStorage
    {
        string LoadString(string name);

        void StoreString(string name, string value);
    }
}
