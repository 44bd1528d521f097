// Stand-in for the Daldevel.Analytics library.
namespace Daldevel.Analytics.EventInfos.System
{
    public class PlatformEventInfo
    {
        public PlatformEventInfo(LinuxPlatformEventInfo linux, PlatformType type, string osVersion, string osBuild)
        {
            Linux = linux;
            Type = type.ToString();
            OSVersion = osVersion;
            OSBuild = osBuild;
        }

        public LinuxPlatformEventInfo Linux { get; }

        public string Type { get; }

        public string OSVersion { get; }

        public string OSBuild { get; }
    }
}
