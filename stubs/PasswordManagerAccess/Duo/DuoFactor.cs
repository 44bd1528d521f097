// Stand-in for the PasswordManagerAccess library: the ways a Duo device confirms a sign-in.
namespace PasswordManagerAccess.Duo
{
    public enum DuoFactor
    {
        Push,
        Passcode
    }
}
