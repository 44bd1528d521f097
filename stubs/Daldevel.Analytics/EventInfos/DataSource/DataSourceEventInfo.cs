// Stand-in for the Daldevel.Analytics library.
namespace Daldevel.Analytics.EventInfos.DataSource
{
    public class DataSourceEventInfo
    {
        public DataSourceEventInfo(string type, int numberOfConnections)
        {
            Type = type;
            NumberOfConnections = numberOfConnections;
        }

        public DataSourceEventInfo(string type, int numberOfConnections, SQLServerEventInfo sqlServer) : this(type, numberOfConnections)
        {
            SQLServer = sqlServer;
        }

        public DataSourceEventInfo(string type, int numberOfConnections, DPSEventInfo dps) : this(type, numberOfConnections)
        {
            DPS = dps;
        }

        public string Type { get; }

        public int NumberOfConnections { get; }

        public SQLServerEventInfo SQLServer { get; }

        public DPSEventInfo DPS { get; }

        public string LoginMode => SQLServer?.LoginMode;

        public bool IsAzure => SQLServer?.IsAzure ?? false;

        public int NumberOfRepositories => SQLServer?.NumberOfRepositories ?? DPS?.NumberOfRepositories ?? 0;
    }
}
