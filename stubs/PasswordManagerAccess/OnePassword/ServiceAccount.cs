// Stand-in for the PasswordManagerAccess library: a service account's sign-in.
namespace PasswordManagerAccess.OnePassword
{
    public class ServiceAccount
    {
        public string Token { get; set; }
    }
}
