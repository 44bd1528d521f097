// Stand-in for the PasswordManagerAccess library: the Duo progress states.
namespace PasswordManagerAccess.Duo
{
    public enum DuoStatus
    {
        Success,
        Error,
        Info
    }
}
