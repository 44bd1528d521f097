// Stand-in for the Daldevel.Analytics library.
namespace Daldevel.Analytics.EventInfos.System
{
    public enum PlatformType
    {
        Windows,
        MacOS,
        Linux
    }
}
