// Stand-in for the Daldevel.Analytics library.
namespace Daldevel.Analytics.EventInfos
{
    public class FeatureEventInfo
    {
        public FeatureEventInfo(string featureType, string featureSubtype, string featureSubtype2)
        {
            FeatureType = featureType;
            FeatureSubtype = featureSubtype;
            FeatureSubtype2 = featureSubtype2;
        }

        public string FeatureType { get; }

        public string FeatureSubtype { get; }

        public string FeatureSubtype2 { get; }
    }
}
