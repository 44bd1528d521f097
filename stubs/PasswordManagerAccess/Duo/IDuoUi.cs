// Stand-in for the PasswordManagerAccess library: what a Duo second factor asks of the caller.
namespace PasswordManagerAccess.Duo
{
    public interface IDuoUi
    {
        DuoChoice ChooseDuoFactor(DuoDevice[] devices);

        string ProvideDuoPasscode(DuoDevice device);

        void UpdateDuoStatus(DuoStatus status, string text);
    }
}
