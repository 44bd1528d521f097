// Stand-in for the PasswordManagerAccess library: an account of ONEPASSWORD_ACCOUNTS' file.
namespace PasswordManagerAccess.OnePassword
{
    internal class Account
    {
        public string Domain { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string AccountKey { get; set; }

        public string Token { get; set; }

        public string SecondFactor { get; set; }

        public string Code { get; set; }

        public VaultInfo[] Vaults { get; set; }
    }
}
