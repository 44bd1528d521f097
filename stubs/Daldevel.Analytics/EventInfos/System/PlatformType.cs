// Stand-in for the Daldevel.Analytics library: the operating systems.
namespace Daldevel.Analytics.EventInfos.System
{
    public enum PlatformType
    {
        Windows,
        MacOS,
        Linux
    }
}
