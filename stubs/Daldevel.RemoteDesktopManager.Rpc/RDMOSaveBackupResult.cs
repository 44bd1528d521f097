// Stand-in for the online backup service's client: the answer to a save.
namespace Daldevel.RemoteDesktopManager.Rpc
{
    public enum RDMOSaveBackupResult
    {
        Success,
        Error,
        Unauthorized
    }
}
