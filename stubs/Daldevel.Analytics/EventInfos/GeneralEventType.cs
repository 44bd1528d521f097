// Stand-in for the Daldevel.Analytics library.
namespace Daldevel.Analytics.EventInfos
{
    public enum GeneralEventType
    {
        ApplicationStart
    }
}
