// Stand-in for the Daldevel.Analytics library.
namespace Daldevel.Analytics.EventInfos.System
{
    public class LinuxPlatformEventInfo
    {
        public LinuxPlatformEventInfo(string distributionID, string distributionRelease)
        {
            DistributionID = distributionID;
            DistributionRelease = distributionRelease;
        }

        public string DistributionID { get; }

        public string DistributionRelease { get; }
    }
}
