/*
 * Serializable credential settings of a Connection: a CredentialType plus OnePassword fields
 * naming a database, its password, a prompt flag and an entry name.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    [Serializable]
    public class CredentialsConnection
    {
        public CredentialType CredentialType { get; set; }

        public string OnePasswordDatabase { get; set; }

        public string OnePasswordDatabasePassword { get; set; }

        public bool OnePasswordAlwaysPromptForPassword { get; set; }

        public string OnePasswordName { get; set; }
    }
}
