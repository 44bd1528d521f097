// Stand-in for the online backup service's client: the answer to a delete.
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
        UnsupportedMediaType
    }
}
