// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.Common
{
    public interface ISecureStorage
    {
        string LoadString(string name);

        void StoreString(string name, string value);
    }
}
