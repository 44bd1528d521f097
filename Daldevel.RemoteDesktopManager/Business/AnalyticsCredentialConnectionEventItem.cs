/*
 * Holds one credential-usage analytics event as a settable string, with an empty constructor so
 * XmlSerializer can rebuild it from the saved OptionExtension.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class AnalyticsCredentialConnectionEventItem
    {
        public AnalyticsCredentialConnectionEventItem()
        {
        }

        public AnalyticsCredentialConnectionEventItem(string credentialType)
        {
            CredentialType = credentialType;
        }

        public string CredentialType { get; set; }
    }
}
