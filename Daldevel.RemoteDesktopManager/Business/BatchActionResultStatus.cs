/*
 * Whether a batch action on one connection succeeded or failed.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum BatchActionResultStatus
    {
        Success,
        Failed
    }
}
