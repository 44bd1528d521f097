/*
 * Replaces %NAME% references with environment variable values; unknown names stay as written.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class VariableManager
    {
        public static string ExpandVariables(string value)
        {
            return Environment.ExpandEnvironmentVariables(value);
        }
    }
}
