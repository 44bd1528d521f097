// Stand-in for the PasswordManagerAccess library: what a second factor asks of the caller.
namespace PasswordManagerAccess.OnePassword.Ui
{
    public interface IUi
    {
        Passcode ProvideGoogleAuthPasscode();

        Passcode ProvideWebAuthnRememberMe();
    }
}
