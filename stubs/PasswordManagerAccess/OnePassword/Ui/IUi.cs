// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.OnePassword.Ui
{
    public interface IUi
    {
        Passcode ProvideGoogleAuthPasscode();

        Passcode ProvideWebAuthnRememberMe();
    }
}
