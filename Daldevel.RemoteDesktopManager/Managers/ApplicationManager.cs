/*
 * Application-wide values: a name that also names the data folder under the user's roaming
 * application data, this assembly's version, and an install ID made on first request.
 */
using System;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ApplicationManager
    {
        public const string ApplicationName = "Remote Desktop Manager";

        /// <summary>
        /// Assembly versions have four parts, so this reads like 1.2.0.0.
        /// </summary>
        public static string Version => typeof(ApplicationManager).Assembly.GetName().Version.ToString();

        /// <summary>
        /// These managers are built only into Remote Desktop Manager.
        /// </summary>
        public static bool IsRemoteDesktopManager => true;

        public static string DataFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ApplicationName);

        public static string ApplicationInstallUniqueID
        {
            get
            {
                // An empty stored ID is replaced by a new Guid and saved at once, so later reads
                // return the same ID; the first read also loads OptionExtension from disk.
                if (string.IsNullOrEmpty(OptionManager.OptionExtension.ApplicationInstallUniqueID))
                {
                    OptionManager.OptionExtension.ApplicationInstallUniqueID = Guid.NewGuid().ToString();
                    OptionManager.SaveOptionExtension();
                }

                return OptionManager.OptionExtension.ApplicationInstallUniqueID;
            }
        }
    }
}
