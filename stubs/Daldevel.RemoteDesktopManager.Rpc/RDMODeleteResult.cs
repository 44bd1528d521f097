// Stand-in for the online backup service's client.
namespace Daldevel.RemoteDesktopManager.Rpc
{
    public enum RDMODeleteResult
    {
        Success,
        NotFound,
        Unauthorized,
        Forbidden,
        Conflict,
        TooManyRequest,
        TooBig,
        UnsupportedMediaType,
        Error
    }
}
