// Stand-in for the online backup service's client.
namespace Daldevel.RemoteDesktopManager.Rpc
{
    public class RDMOSaveBackupInfo
    {
        public string DataSourceName { get; set; }

        public string MachineName { get; set; }

        public string UserName { get; set; }

        public int EntryCount { get; set; }

        public int ItemCount { get; set; }

        public bool ManualBackup { get; set; }

        public bool Star { get; set; }
    }
}
