/*
 * VPN client choices stored in ConnectionVPN.Application.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum VPNApplication
    {
        OpenVPN,
        VPNScript
    }
}
