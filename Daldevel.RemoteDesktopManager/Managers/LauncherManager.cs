/*
 * True when the entry assembly's name ends with Launcher; false when there is no entry assembly.
 */
using System.Reflection;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class LauncherManager
    {
        public static bool IsLauncher => Assembly.GetEntryAssembly()?.GetName().Name.EndsWith("Launcher") == true;
    }
}
