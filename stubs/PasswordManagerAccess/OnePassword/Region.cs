// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.OnePassword
{
    public enum Region
    {
        USA_Canada,
        EU,
        US_1
    }
}
