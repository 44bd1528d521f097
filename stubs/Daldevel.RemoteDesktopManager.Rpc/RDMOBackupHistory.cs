// Stand-in for the online backup service's client.
namespace Daldevel.RemoteDesktopManager.Rpc
{
    public class RDMOBackupHistory
    {
        public int ID { get; set; }

        public string MachineName { get; set; }

        public string UserName { get; set; }

        public int EntryCount { get; set; }

        public int ItemCount { get; set; }

        public bool ManualBackup { get; set; }

        public bool Star { get; set; }

        public string Note { get; set; }
    }
}
