using Daldevel.RemoteDesktopManager.Rpc;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class CloudManager
    {
        private static bool logged;

        public static CloudWebProxy WebProxy { get; } = new CloudWebProxy();

        /// <summary>
        /// Signs in on first use; false when the service refuses.
        /// </summary>
        public static bool EnsureLogged()
        {
            if (!logged)
            {
                logged = WebProxy.Login();
            }

            return logged;
        }
    }
}
