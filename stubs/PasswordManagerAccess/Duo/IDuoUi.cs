// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.Duo
{
    public interface IDuoUi
    {
        DuoChoice ChooseDuoFactor(DuoDevice[] devices);

        string ProvideDuoPasscode(DuoDevice device);

        void UpdateDuoStatus(DuoStatus status, string text);
    }
}
