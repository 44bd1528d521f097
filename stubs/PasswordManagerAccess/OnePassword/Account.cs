// Stand-in for the PasswordManagerAccess library: one account of the file that
// ONEPASSWORD_ACCOUNTS names. SecondFactor is none, totp, webauthn or duo; Code is the code that
// totp and duo expect; Token is set for a service account.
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
