/*
 * Second-factor kind; UIService picks the code field's label by it.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum PasswordManagerAccessTwoFactorMode
    {
        OnePassword,
        DuoSecurity
    }
}
