// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.OnePassword
{
    public class VaultInfo
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
