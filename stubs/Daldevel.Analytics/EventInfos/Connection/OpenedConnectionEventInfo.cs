// Stand-in for the Daldevel.Analytics library.
namespace Daldevel.Analytics.EventInfos.Connection
{
    public class OpenedConnectionEventInfo
    {
        public OpenedConnectionEventInfo(string connectionType, string connectionSubType, string openMode)
        {
            ConnectionType = connectionType;
            ConnectionSubType = connectionSubType;
            OpenMode = openMode;
        }

        public string ConnectionType { get; }

        public string ConnectionSubType { get; }

        public string OpenMode { get; }
    }
}
