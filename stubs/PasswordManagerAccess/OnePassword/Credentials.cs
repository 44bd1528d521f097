// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.OnePassword
{
    public class Credentials
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string AccountKey { get; set; }

        public string DeviceUuid { get; set; }

        public string Domain { get; set; }
    }
}
