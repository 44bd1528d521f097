// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.OnePassword
{
    public static class RegionExtensions
    {
        public static string ToDomain(this Region region)
        {
            switch (region)
            {
                case Region.EU:
                    return "my.1password.eu";
                case Region.US_1:
                    return "us1.1password.com";
                default:
                    return "my.1password.com";
            }
        }
    }
}
