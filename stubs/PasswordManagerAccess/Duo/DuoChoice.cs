// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.Duo
{
    public class DuoChoice
    {
        public DuoChoice(DuoDevice device, DuoFactor factor, bool rememberMe)
        {
            Device = device;
            Factor = factor;
            RememberMe = rememberMe;
        }

        public DuoDevice Device { get; }

        public DuoFactor Factor { get; }

        public bool RememberMe { get; }
    }
}
