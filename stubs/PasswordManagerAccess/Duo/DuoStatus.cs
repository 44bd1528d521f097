// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.Duo
{
    public enum DuoStatus
    {
        Success,
        Error,
        Info
    }
}
