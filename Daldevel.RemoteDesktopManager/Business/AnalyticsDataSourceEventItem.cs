/*
 * Flattens a DataSourceEventInfo into settable properties so a data-source analytics event can sit
 * in OptionExtension and be written by XmlSerializer, which needs the empty constructor.
 */
using Daldevel.Analytics.EventInfos.DataSource;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class AnalyticsDataSourceEventItem
    {
        public AnalyticsDataSourceEventItem()
        {
        }

        /// <summary>
        /// Copies the info's current values once; info must not be null.
        /// </summary>
        public AnalyticsDataSourceEventItem(DataSourceEventInfo info)
        {
            Type = info.Type;
            NumberOfConnections = info.NumberOfConnections;
            LoginMode = info.LoginMode;
            IsAzure = info.IsAzure;
            NumberOfRepositories = info.NumberOfRepositories;
        }

        public string Type { get; set; }

        public int NumberOfConnections { get; set; }

        public string LoginMode { get; set; }

        public bool IsAzure { get; set; }

        public int NumberOfRepositories { get; set; }
    }
}
