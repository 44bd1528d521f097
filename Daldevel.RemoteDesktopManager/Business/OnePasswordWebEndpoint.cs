/*
 * Regions selectable as the OnePassword web sign-in endpoint.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum OnePasswordWebEndpoint
    {
        Canada,
        UnitedStates,
        Europe,
        SanFrancisco
    }
}
