// Stand-in for the Daldevel.Analytics library: the kinds of general event.
namespace Daldevel.Analytics.EventInfos
{
    public enum GeneralEventType
    {
        ApplicationStart
    }
}
