/*
 * Reads Linux distribution facts from /etc/os-release and the OS version from the runtime.
 */
using System;
using System.IO;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Services
{
    public static class SystemHelper
    {
        public static string DistributionID => ReadOSRelease("ID");

        public static string DistributionRelease => ReadOSRelease("VERSION_ID");

        public static Version OSVersion => Environment.OSVersion.Version;

        private static string ReadOSRelease(string key)
        {
            const string path = "/etc/os-release";
            if (!File.Exists(path))
            {
                return string.Empty;
            }

            // Takes the first line starting with KEY=, so ID= never matches a VERSION_ID= line;
            // ID="abc" gives abc after the quotes are trimmed, and a missing file or key gives an
            // empty string.
            var line = File.ReadAllLines(path).FirstOrDefault(l => l.StartsWith(key + "="));
            return line?.Substring(key.Length + 1).Trim('"') ?? string.Empty;
        }
    }
}
