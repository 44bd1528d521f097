/*
 * Extra settings that OptionManager loads from and saves to OptionExtension.xml: the install ID,
 * the last analytics send date kept as text, queued analytics events of each kind, and OnePassword
 * remember-me entries. Every list starts empty, so a fresh instance, including the fallback
 * OptionManager creates when no file can be read, has no null collections to guard against.
 */
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class OptionExtension
    {
        public string AnalyticsLastSendDate { get; set; }

        public string ApplicationInstallUniqueID { get; set; }

        public List<AnalyticsOpenedConnectionEventItem> AnalyticsOpenedConnectionEvents { get; set; } = new List<AnalyticsOpenedConnectionEventItem>();

        public List<AnalyticsDataSourceEventItem> AnalyticsDataSourceEvents { get; set; } = new List<AnalyticsDataSourceEventItem>();

        public List<AnalyticsCredentialConnectionEventItem> AnalyticsCredentialConnectionEvents { get; set; } = new List<AnalyticsCredentialConnectionEventItem>();

        public List<AnalyticsFeatureEventItem> AnalyticsFeatureEvents { get; set; } = new List<AnalyticsFeatureEventItem>();

        public List<string> OnePasswordWebRememberMeList { get; set; } = new List<string>();
    }
}
