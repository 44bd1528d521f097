// Stand-in for the Daldevel.Analytics library: the applications that send.
namespace Daldevel.Analytics.EventInfos.System
{
    public enum ApplicationType
    {
        RemoteDesktopManager,
        RemoteDesktopManagerLauncher,
        RemoteDesktopManagerCommunity
    }
}
