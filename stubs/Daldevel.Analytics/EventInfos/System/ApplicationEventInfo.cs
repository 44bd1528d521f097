// Stand-in for the Daldevel.Analytics library.
namespace Daldevel.Analytics.EventInfos.System
{
    public class ApplicationEventInfo
    {
        public ApplicationEventInfo(ApplicationType type, string version, string architecture)
        {
            Name = type.ToString();
            Version = version;
            Architecture = architecture;
        }

        public string Name { get; set; }

        public string Version { get; }

        public string Architecture { get; }
    }
}
