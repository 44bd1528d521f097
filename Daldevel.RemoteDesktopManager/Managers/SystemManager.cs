/*
 * IsDevelopmentComputer is true only while a debugger is attached; AllowInternetAccess mirrors the
 * in-memory option.
 */
using System.Diagnostics;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class SystemManager
    {
        public static bool IsDevelopmentComputer => Debugger.IsAttached;

        public static bool AllowInternetAccess => OptionManager.Options.AllowInternetAccess;
    }
}
