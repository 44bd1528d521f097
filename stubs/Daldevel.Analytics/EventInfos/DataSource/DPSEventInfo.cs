// Stand-in for the Daldevel.Analytics library: the DPS detail of a data source event.
namespace Daldevel.Analytics.EventInfos.DataSource
{
    public class DPSEventInfo
    {
        public DPSEventInfo(int numberOfRepositories)
        {
            NumberOfRepositories = numberOfRepositories;
        }

        public int NumberOfRepositories { get; }
    }
}
