// Stand-in for the online backup service's client.
namespace Daldevel.RemoteDesktopManager.Rpc
{
    public enum SaveResult
    {
        Success,
        NotFound,
        Unauthorized,
        Forbidden,
        Error,
        Success_NotificationFailed,
        Conflict,
        NotUpdated,
        Disabled,
        TooManyRequest,
        TooBig,
        UnsupportedMediaType
    }
}
