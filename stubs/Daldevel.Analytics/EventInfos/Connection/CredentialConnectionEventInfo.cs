// Stand-in for the Daldevel.Analytics library.
namespace Daldevel.Analytics.EventInfos.Connection
{
    public class CredentialConnectionEventInfo
    {
        public CredentialConnectionEventInfo(string credentialType)
        {
            CredentialType = credentialType;
        }

        public string CredentialType { get; }
    }
}
