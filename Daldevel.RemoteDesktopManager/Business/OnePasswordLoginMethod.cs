/*
 * How the OnePassword sign-in is made: account credentials or a service-account token.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum OnePasswordLoginMethod
    {
        UsernamePasswordAndAccountKey,
        ServiceAccount
    }
}
