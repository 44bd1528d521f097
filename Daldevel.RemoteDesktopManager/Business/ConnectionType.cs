/*
 * Kinds of connection entry; BatchActionAutomaticWeb acts only on WebBrowser.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum ConnectionType
    {
        RDPConfigured,
        Credential,
        RDG,
        VPN,
        Document,
        Command,
        FileTransfert,
        WebBrowser
    }
}
