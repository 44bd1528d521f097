// Stand-in for the OnePasswordManagement library: one login of a local 1Password data folder.
namespace OnePasswordManagement
{
    public class KeychainItem
    {
        public string Uuid { get; set; }

        public string Title { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}
