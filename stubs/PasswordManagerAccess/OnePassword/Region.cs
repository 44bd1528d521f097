// Stand-in for the PasswordManagerAccess library: the regions of the account service.
namespace PasswordManagerAccess.OnePassword
{
    public enum Region
    {
        USA_Canada,
        EU,
        US_1
    }
}
