// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.OnePassword
{
    public class ServiceAccount
    {
        public string Token { get; set; }
    }
}
