/*
 * Serializable description of one connection entry; each new instance gets a fresh random ID, and
 * VPN and Credentials start as empty objects rather than null, so callers can set their fields
 * directly.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    [Serializable]
    public class Connection
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public ConnectionType ConnectionType { get; set; }

        public string ConnectionTypeName { get; set; }

        public string ConnectionSubType { get; set; }

        public int SubMode { get; set; }

        public bool OpenEmbedded { get; set; }

        public bool Undocked { get; set; }

        public bool AutomaticWebLogin { get; set; }

        public ConnectionVPN VPN { get; set; } = new ConnectionVPN();

        public CredentialsConnection Credentials { get; set; } = new CredentialsConnection();
    }
}
