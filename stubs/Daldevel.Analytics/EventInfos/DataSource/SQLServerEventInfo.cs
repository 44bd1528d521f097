// Stand-in for the Daldevel.Analytics library.
namespace Daldevel.Analytics.EventInfos.DataSource
{
    public class SQLServerEventInfo
    {
        public SQLServerEventInfo(string loginMode, bool isAzure, int numberOfRepositories)
        {
            LoginMode = loginMode;
            IsAzure = isAzure;
            NumberOfRepositories = numberOfRepositories;
        }

        public string LoginMode { get; }

        public bool IsAzure { get; }

        public int NumberOfRepositories { get; }
    }
}
