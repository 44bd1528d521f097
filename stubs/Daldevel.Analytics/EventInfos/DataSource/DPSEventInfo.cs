// Stand-in for the Daldevel.Analytics library.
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
