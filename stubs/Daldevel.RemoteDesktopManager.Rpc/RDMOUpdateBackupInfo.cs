// Stand-in for the online backup service's client.
namespace Daldevel.RemoteDesktopManager.Rpc
{
    public class RDMOUpdateBackupInfo
    {
        public string DataSourceName { get; set; }

        public int ID { get; set; }
    }
}
