// Stand-in for the online backup service's client.
namespace Daldevel.RemoteDesktopManager.Rpc
{
    public enum RDMOSaveBackupResult
    {
        Success,
        Error,
        Unauthorized
    }
}
