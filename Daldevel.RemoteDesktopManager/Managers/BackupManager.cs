/*
 * Returns the backup password held in the in-memory OptionManager.Options.
 */
namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class BackupManager
    {
        public static string GetBackupPassword()
        {
            return OptionManager.Options.BackupPassword;
        }
    }
}
