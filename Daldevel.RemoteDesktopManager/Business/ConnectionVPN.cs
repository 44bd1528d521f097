/*
 * Serializable VPN settings of a Connection: the VPN application and its subtype.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    [Serializable]
    public class ConnectionVPN
    {
        public VPNApplication Application { get; set; }

        public string ApplicationSubType { get; set; }
    }
}
