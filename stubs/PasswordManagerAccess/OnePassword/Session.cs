// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.OnePassword
{
    public class Session
    {
        internal Session(Account account)
        {
            Account = account;
        }

        internal Account Account { get; }
    }
}
