// Stand-in for the Daldevel.Analytics library.
namespace Daldevel.Analytics.EventInfos.System
{
    public enum ApplicationType
    {
        RemoteDesktopManager,
        RemoteDesktopManagerLauncher,
        RemoteDesktopManagerCommunity
    }
}
