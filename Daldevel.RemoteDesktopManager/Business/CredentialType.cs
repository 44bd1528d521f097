/*
 * Credential source of a connection: default or OnePassword.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum CredentialType
    {
        Default,
        OnePassword
    }
}
