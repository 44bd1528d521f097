/*
 * The current data source's type and the name its online backups go under.
 */
namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    public class BaseConnectionDataSource
    {
        public DataSourceType DataSourceType { get; set; }

        public string OnlineBackupDataSourceName { get; set; }
    }
}
