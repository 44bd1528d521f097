// Stand-in for the Daldevel.Analytics library: a kind of credential entry that was used.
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
