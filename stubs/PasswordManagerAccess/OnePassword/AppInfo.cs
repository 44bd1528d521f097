// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.OnePassword
{
    public class AppInfo
    {
        public string Name { get; set; }

        public string Version { get; set; }
    }
}
