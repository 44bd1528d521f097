// Stand-in for the Daldevel.Analytics library.
namespace Daldevel.Analytics.EventInfos
{
    public class GeneralEventInfo
    {
        public GeneralEventInfo(DeviceEventInfo device, GeneralEventType eventType)
        {
            Device = device;
            EventType = eventType.ToString();
        }

        public DeviceEventInfo Device { get; }

        public string EventType { get; }
    }
}
