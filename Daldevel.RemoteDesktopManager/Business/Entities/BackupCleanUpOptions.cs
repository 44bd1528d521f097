/*
 * Choice for old backups: remove them or re-encrypt them; picked in UIService.
 */
namespace Daldevel.RemoteDesktopManager.Business.Entities
{
    public enum BackupCleanUpOptions
    {
        Remove,
        Reencypt
    }
}
