// Stand-in for the Daldevel.Analytics library.
using Daldevel.Analytics.EventInfos.System;

namespace Daldevel.Analytics.EventInfos
{
    public static class EventInfosGlobalSettings
    {
        public static ApplicationEventInfo ApplicationEventInfo { get; set; }

        public static PlatformEventInfo PlatformEventInfo { get; set; }

        public static string InstallIDString { get; set; }

        public static DeviceEventInfo DeviceEventInfo => new DeviceEventInfo(ApplicationEventInfo, PlatformEventInfo, InstallIDString);
    }
}
