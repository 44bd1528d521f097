/*
 * Logs in through one shared CloudWebProxy; after a success it never logs in again, while a
 * failure leaves logged false so the next EnsureLogged call retries.
 */
using Daldevel.RemoteDesktopManager.Rpc;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class CloudManager
    {
        private static bool logged;

        public static CloudWebProxy WebProxy { get; } = new CloudWebProxy();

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
