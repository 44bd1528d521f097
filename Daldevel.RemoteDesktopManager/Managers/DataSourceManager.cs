/*
 * Holds the current data source; it counts as enterprise only for SQlServer or DPS, and a null
 * CurrentDataSource gives false.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class DataSourceManager
    {
        public static BaseConnectionDataSource CurrentDataSource { get; set; }

        public static bool IsEnterpriseDataSource => CurrentDataSource?.DataSourceType == DataSourceType.SQlServer || CurrentDataSource?.DataSourceType == DataSourceType.DPS;
    }
}
