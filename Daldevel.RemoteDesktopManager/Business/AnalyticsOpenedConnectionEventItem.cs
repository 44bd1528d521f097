/*
 * Stores one opened-connection analytics event as type, subtype and open-mode strings, kept in
 * OptionExtension and rebuilt by XmlSerializer through the parameterless constructor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class AnalyticsOpenedConnectionEventItem
    {
        public AnalyticsOpenedConnectionEventItem()
        {
        }

        public AnalyticsOpenedConnectionEventItem(string connectionType, string connectionSubType, string openMode)
        {
            ConnectionType = connectionType;
            ConnectionSubType = connectionSubType;
            OpenMode = openMode;
        }

        public string ConnectionType { get; set; }

        public string ConnectionSubType { get; set; }

        public string OpenMode { get; set; }
    }
}
