// Stand-in for the Daldevel.Analytics library.
using Daldevel.Analytics.EventInfos.System;

namespace Daldevel.Analytics.EventInfos
{
    public class DeviceEventInfo
    {
        public DeviceEventInfo(ApplicationEventInfo application, PlatformEventInfo platform, string installID)
        {
            Application = application;
            Platform = platform;
            InstallID = installID;
        }

        public ApplicationEventInfo Application { get; }

        public PlatformEventInfo Platform { get; }

        public string InstallID { get; }
    }
}
