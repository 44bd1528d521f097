// Stand-in for the OnePasswordManagement library.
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
