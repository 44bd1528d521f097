// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.OnePassword.Ui
{
    public class Passcode
    {
        public static readonly Passcode Cancel = new Passcode(null, false);

        public Passcode(string code, bool rememberMe)
        {
            Code = code;
            RememberMe = rememberMe;
        }

        public string Code { get; }

        public bool RememberMe { get; }
    }
}
