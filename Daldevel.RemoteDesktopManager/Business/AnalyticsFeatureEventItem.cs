/*
 * Stores one feature-usage analytics event as three strings; the empty constructor lets
 * XmlSerializer rebuild instances from the saved OptionExtension file.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class AnalyticsFeatureEventItem
    {
        public AnalyticsFeatureEventItem()
        {
        }

        public AnalyticsFeatureEventItem(string featureType, string featureSubtype, string featureSubtype2)
        {
            FeatureType = featureType;
            FeatureSubtype = featureSubtype;
            FeatureSubtype2 = featureSubtype2;
        }

        public string FeatureType { get; set; }

        public string FeatureSubtype { get; set; }

        public string FeatureSubtype2 { get; set; }
    }
}
