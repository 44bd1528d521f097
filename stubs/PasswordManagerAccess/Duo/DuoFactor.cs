// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.Duo
{
    public enum DuoFactor
    {
        Push,
        Passcode
    }
}
