// Stand-in for the PasswordManagerAccess library: the application that signs in.
namespace PasswordManagerAccess.OnePassword
{
    public class AppInfo
    {
        public string Name { get; set; }

        public string Version { get; set; }
    }
}
